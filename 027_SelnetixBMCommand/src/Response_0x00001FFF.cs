/*
 * Parses response 0x1FFF into one IPInfo object through BaseParseUtility.ReadClassV2 and appends
 * it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 银行自编码方式获取卡信息并开门 0x00001FFF
    /// <summary>银行自编码方式获取卡信息并开门 0x00001FFF </summary>
    class Response_0x00001FFF : IMsgAnalyze
    {
        public int MsgID
        {
            // Unlike most responses here, MsgID matches the class-name number exactly: 0x1FFF.
            get { return 0x1FFF; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // IPInfo is the same type that Request_0x00000004 writes with WriteClassV2, so a
            // change to IPInfo affects both messages.
            IPInfo ipInfo = BaseParseUtility.ReadClassV2<IPInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(ipInfo);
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
