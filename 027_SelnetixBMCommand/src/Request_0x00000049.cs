/*
 * Writes request 0x49 as one door-number byte read from the first parameter; any value from 0 to
 * 255 passes through unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000049 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x49; }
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
            // The unboxing cast throws InvalidCastException unless the boxed value is a byte.
            byte doorNO = (byte)paramDatas[0];

            stream.WriteByte(doorNO);
        }

        #endregion
    }
}
