/*
 * Request 0x49 (MsgID 73) writes two bytes: the first parameter as a byte, then the AlarmType64
 * value from the second parameter narrowed to a byte.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 设置报警开关
    /// </summary>
    class Request_0x00000049 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 73; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Both entries are required, in this order; a boxed int in the first slot throws
            // InvalidCastException on unboxing.
            var doorCount = (byte)paramDatas[0];
            var alarmType = (AlarmType64)paramDatas[1];
            stream.WriteByte(doorCount);
            // The enum goes out as one byte after the door byte, which gives a two-byte payload.
            stream.WriteByte((byte)alarmType);
        }

        #endregion
    }
}
