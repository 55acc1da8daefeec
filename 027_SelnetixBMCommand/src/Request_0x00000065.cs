/*
 * Writes request 0x65 as one byte holding the door number from the first parameter, with nothing
 * after it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000065 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x65; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            // The first parameter must be a boxed byte, because unboxing fails for any other boxed
            // numeric type.
            byte Door_NO = (byte)paramDatas[0];
          
            stream.WriteByte(Door_NO);
        }

        #endregion
    }
}
