/*
 * Parses response 0xF007 into a DoorSensorAlarmInfo object and appends it to paramDatas. ToBytes
 * is empty.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 门禁系统记录领取报文 0x0000F007
    /// <summary>门禁系统门禁读头回路短路报警信号 0x0000F007 </summary>
    class Response_0x0000F007 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID is 0xF007. Response_0x0000F008 reads the same DoorSensorAlarmInfo type, so the
            // two bodies parse the same way and differ only in ID.
            get { return 0xF007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Each call consumes one DoorSensorAlarmInfo, starting at the caller's offSet.
            DoorSensorAlarmInfo info = BaseParseUtility.ReadClassV2<DoorSensorAlarmInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(info);
        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
    #endregion
}
