/*
 * Parses response 0xF002 into a RecordOutSwitchFormatInfo record and adds it to paramDatas.
 * ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 出门开关触发记录领取报文 0x0000F002
    /// <summary>出门开关触发记录领取报文 0x0000F002 </summary>
    class Response_0x0000F002 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID is exactly 0xF002, with no added offset, as in the rest of the F00x classes.
            get { return 0xF002; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // One call appends exactly one object, so paramDatas grows by one item each time
            // ToBody runs.
            RecordOutSwitchFormatInfo info = BaseParseUtility.ReadClassV2<RecordOutSwitchFormatInfo>(bodyByteArray, ref offSet);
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
