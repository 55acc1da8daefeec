using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// 发送卡号信息
    /// </summary>
    internal class Response_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get { return 0x20; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        /// <summary>
        /// 将消息数据内容解析成各种数据类型.
        ///     解析消息体(Body)
        /// </summary>
        /// <param name="paramDatas">消息结构类型数组</param>
        /// <param name="bodyByteArray">第1参数所消息的原始完整数据(完整的Byte数组)</param>
        /// <param name="offSet">偏移量</param>
        /// <remarks>
        ///  此方法,处理消息体的解析相关工作.
        /// </remarks>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Only number and name are read, 20 bytes in all, so offSet moves by exactly 20; the
            // card type is fixed to Main rather than read.
            CardInfo userInfo = new CardInfo();
            userInfo.CardType = UserCardTypeS7.Main;
            // Number and name use different readers, ReadASCII and ReadASCIIV2, which may trim
            // padding differently; keep each as is when changing field widths.
            userInfo.CardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);       //用户编号.
            userInfo.Name = BaseParseUtility.ReadASCIIV2(bodyByteArray, ref offSet, 10);       //用户持卡人姓名.
            paramDatas.Add(userInfo);
        }
        /// <summary>
        /// 将消息数据内容传换成对应的字节流数据类型的方法
        ///     生成消息体(Body)
        /// </summary>
        /// <param name="paramDatas">消息结构类型数组</param>
        /// <remarks>
        ///  此方法,处理消息体的生成相关工作.
        /// </remarks>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
           
        }
        #endregion
    }
}
