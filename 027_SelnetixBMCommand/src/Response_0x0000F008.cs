/*
 * Parses response 0xF008 into a DoorSensorAlarmInfo object and appends it to paramDatas. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 门禁系统记录领取报文 0x0000F008
    /// <summary>门禁系统门禁读头回路报警信号 0x0000F008 </summary>
    class Response_0x0000F008 : IMsgAnalyze
    {
        public int MsgID
        {
            // This class shares its body type with 0xF007, so anything reading paramDatas can tell
            // the two apart only by this ID.
            get { return 0xF008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The ref offSet lets the caller see where ReadClassV2 stopped after reading the
            // record.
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
