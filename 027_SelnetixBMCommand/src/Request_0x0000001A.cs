/*
 * Encodes request 0x1A with a one-byte payload holding the numeric value of the SmogAlarmType
 * passed as the first parameter. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x1A
    /// 功能描述     烟雾报警检测开关设置
    /// </summary>
    class Request_0x0000001A : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000001A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
             // The entry is unboxed, not converted, so a null first parameter throws
             // NullReferenceException before anything is written.
             SmogAlarmType smogAlarmType = (SmogAlarmType)paramDatas[0];
             stream.WriteByte((byte)smogAlarmType);
        }
        #endregion
    }
}
