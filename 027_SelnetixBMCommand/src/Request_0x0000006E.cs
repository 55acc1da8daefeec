/*
 * Writes request 0x6E as one byte taken from the first parameter; any value from 0 to 255 passes
 * through without a range check.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x0000006E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x6E; }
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
            // The unboxing cast needs a boxed byte exactly and throws InvalidCastException for
            // other types.
            byte Week = (byte)paramDatas[0];
            

            stream.WriteByte(Week);
        }

        #endregion
    }
}
