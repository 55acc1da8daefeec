/*
 * Parses one MutilCardOpenDoorInfoByABCardBM record from the response body into paramDatas. There
 * is no serialization.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 读取多卡验证刷卡记录 0x0000008D
    /// <summary>读取多卡验证刷卡记录 0x0000008D </summary>
    class Response_0x0000008D_1 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID is 0x188D, which differs from the 0x8D in the class name by 0x1800. Most
            // response classes here use a difference of 0x1000.
            get { return 0x188D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The reader starts at the caller's offSet and hands its final position back through
            // the ref parameter.
            MutilCardOpenDoorInfoByABCardBM info = BaseParseUtility.ReadClassV2<MutilCardOpenDoorInfoByABCardBM>(bodyByteArray, ref offSet);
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
