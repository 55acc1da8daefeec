using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 刷卡信息类型命令
    /// </summary>
    class Response_0x00000030 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x30 is 48, which matches the class name.
                return 48;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        /// <remarks>默认为响应消息，后续扩充</remarks>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }
        #region 未实现接口

        #region 报文体解析

        /// <summary>
        /// 报文反序列化  Bytes到Struct
        /// </summary>
        /// <param name="paramDatas">映射结果存储位置</param>
        /// <param name="bodyByteArray">待映射内容</param>
        /// <param name="offSet">待映射内容起始BYTE位置</param>
        public void ToBody(List<Object> paramDatas, Byte[] bodyByteArray, ref Int32 offSet)
        {
            // The two leading year digits are built up in this string, which starts empty.
            string yearStr = string.Empty;
            // If the date bytes are missing or not five long, the current local time is returned
            // as the swipe time.
            DateTime ret = DateTime.Now;
            string cardNo = string.Empty;
            // 按照协议文档描述取出相关字段内容
            // 中间对应关系见 报文组成1-对象转换.Excel
            // 设备编号
            SDIDType sd = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // 状态
            StateType st = (StateType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // 写卡卡号
            byte[] cardNoByte = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 3);
            // 刷卡日期时间
            byte[] dateByte = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 5);

            if (cardNoByte != null)
            {
                // The card number is packed BCD, two digits a byte, like the date below, so
                // {0x01, 0x23, 0x45} gives "012345", the six digits the card was written with.
                cardNoByte.ToList().ForEach(c => cardNo = cardNo + c.ToString("X2"));
            }

            if (dateByte != null && dateByte.Length == 5)
            {
                // Each byte is formatted as hex, so packed BCD such as 0x25 reads back as the
                // digits "25". A nibble above 9 produces letters, and the parse below then throws.
                List<string> dateItem = dateByte.ToList().Select(c => c.ToString("X")).ToList();

                DateTime now = DateTime.Now;

                // The device does not send the century. It is taken from the local clock, so in
                // 2024 the prefix is 20.
                int y = now.Year;
                string strY = y.ToString();
                //SDK402年缺千和百，所以在此取当前时间的千位和百位，组合成四位的年传给应用服务显示
                for (int i = 0; i < strY.Length - 2; i++)
                {
                    yearStr = yearStr + strY[i];
                }

                // This makes a four-digit year: 20*100 + 24 = 2024. A swipe stored before a
                // century rollover gets the new century.
                dateItem[0] = (int.Parse(yearStr) * 100 + int.Parse(dateItem[0])).ToString();
                // The format is year-month-day hour:minute, and seconds are always 00.
                // DateTime.Parse uses the current culture and throws if the month or day is out of
                // range.
                ret = DateTime.Parse(string.Format("{0}-{1}-{2} {3}:{4}:00", dateItem[0], dateItem[1], dateItem[2], dateItem[3], dateItem[4]));
            }
            // Order is fixed: device, state, card number, time. Callers index by position.
            paramDatas.Add(sd);
            paramDatas.Add(st);
            paramDatas.Add(cardNo);
            paramDatas.Add(ret);
        }

        #endregion

        #region 报文体映射



        /// <summary>
        /// 报文序列化  Struct到Bytes
        /// </summary>
        /// <param name="stream">序列化流</param>
        /// <param name="paramDatas">Struct数据（编码前数据）</param>
        public void ToBytes(Stream stream, List<Object> paramDatas)
        {
            // END通信部分
        }

        #endregion

        #endregion
    }
}
