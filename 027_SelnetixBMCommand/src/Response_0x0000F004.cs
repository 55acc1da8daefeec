/*
 * Parses response 0xF004 into one RecordRemoteOpenDoorFormatInfo record and adds it to paramDatas,
 * in the same way as the other F00x record readers. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 远程开门记录领取 0x0000F004 银行专用
    /// <summary>远程开门记录领取 0x0000F004 </summary>
    class Response_0x0000F004 : IMsgAnalyze
    {
        public int MsgID
        {
            // The reported ID is exactly 0xF004, matching the class name.
            get { return 0xF004; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Reading starts at the caller's offSet, and the ref parameter passes the reader's
            // final position back.
            RecordRemoteOpenDoorFormatInfo info = BaseParseUtility.ReadClassV2<RecordRemoteOpenDoorFormatInfo>(bodyByteArray, ref offSet);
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
