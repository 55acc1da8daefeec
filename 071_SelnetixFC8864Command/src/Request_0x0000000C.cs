/*
 * Request 0xC (12) with a one-byte body: ToBytes writes the FireFightingAlarmType64 value from the
 * first parameter, truncated to a byte, and ToBody reads nothing.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000000C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0xC; }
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
            // Unboxing needs the enum or its underlying type; an empty list throws
            // ArgumentOutOfRangeException and a null element throws NullReferenceException.
            FireFightingAlarmType64 alarmType64 = (FireFightingAlarmType64)paramDatas[0];
            stream.WriteByte((byte)alarmType64);
        }
    }
}
