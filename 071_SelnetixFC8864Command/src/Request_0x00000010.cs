/*
 * Request 0x10 (16) whose body has three fields in fixed order: a flag byte, then unitSN through
 * BaseParseUtility.WriteObjectRev, then one CheckMode byte.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000010 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x10; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas is positional (0 bool, 1 ushort, 2 CheckMode); a number boxed as int
            // rather than ushort fails the unboxing with InvalidCastException.
            bool mode = (bool)paramDatas[0];
            ushort unitSN = (ushort)paramDatas[1];
            CheckMode checkMode = (CheckMode)paramDatas[2];
            // true is sent as 1, false as 0.
            stream.WriteByte(mode ? (byte)1 : (byte)0);
            BaseParseUtility.WriteObjectRev(stream, unitSN);
            stream.WriteByte((byte)checkMode);
        }
    }
}
