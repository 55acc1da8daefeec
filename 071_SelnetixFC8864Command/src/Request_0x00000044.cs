/*
 * Request 0x44 (MsgID 68) has a single-byte payload holding the door number from the first
 * parameter.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000044 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 68; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The first parameter must be a boxed byte; unboxing a boxed int here throws
            // InvalidCastException.
            var doorNum = (byte)paramDatas[0];
            stream.WriteByte(doorNum);
        }

        #endregion
    }
}
