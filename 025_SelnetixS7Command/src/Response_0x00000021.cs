using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// 发送卡号信息
    /// </summary>
    internal class Response_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get { return 0x21; }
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
            // Field order and widths must match the terminal's layout: 10-byte number, 10-byte
            // name, one byte holiday flag, one byte door rights, then the expiry; each read
            // advances offSet past its field.
            CardInfo userInfo = new CardInfo();
            // This reply always reports a User card type; the body carries no type byte of its
            // own.
            userInfo.CardType = UserCardTypeS7.User;
            userInfo.CardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);       //用户编号.
            userInfo.Name = BaseParseUtility.ReadASCIIV2(bodyByteArray, ref offSet, 10);       //用户持卡人姓名.
            // The raw byte is cast to UseType without a range check, so an unknown value passes
            // through as an unnamed enum value.
            userInfo.UseHolidayLimit = (UseType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            userInfo.PassAuthority = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);                          //通门权限
            // Expiry is read last, so offSet ends after it and the caller continues from there.
            userInfo.ValidityTime = FormatConvertHelper.ConvertToDateV2(bodyByteArray, DateTimeType.YMDHMS, ref offSet);   //有效期至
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
