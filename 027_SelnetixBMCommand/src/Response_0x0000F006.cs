/*
 * Parses response 0xF006 into one RecordSystemFormatInfo object and adds it to paramDatas. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 系统拆除报警记录领取报文 0x0000F006
    /// <summary>门禁临时开门记录格式 0x0000F006 </summary>
    class Response_0x0000F006 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID is exactly 0xF006.
            get { return 0xF006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The parsed object is appended, not inserted, so it follows any items already in
            // paramDatas. offSet is handed back to the caller by reference.
            RecordSystemFormatInfo info = BaseParseUtility.ReadClassV2<RecordSystemFormatInfo>(bodyByteArray, ref offSet);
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
