/*
 * Parses response 0xF003 into one RecordDoorSensorFormatInfo record and appends it to paramDatas.
 * Serialization is empty.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 门磁信息记录领取 0x0000F003 银行专用
    /// <summary>门磁信息记录领取 0x0000F003 </summary>
    class Response_0x0000F003 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID 0xF003 is returned as is, the same number as in the class name.
            get { return 0xF003; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Field order and sizes come entirely from how ReadClassV2 handles
            // RecordDoorSensorFormatInfo. This method adds no checks of its own.
            RecordDoorSensorFormatInfo info = BaseParseUtility.ReadClassV2<RecordDoorSensorFormatInfo>(bodyByteArray, ref offSet);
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
