/*
 * Maps one card's access record to and from the controller's byte layout. Write packs these fields
 * in order: card number, password, validity date, four time-interval bytes, use count, a combined
 * door/holiday/privilege byte, status, holiday number, and a closing run of 0xFF bytes. Read walks
 * the same leading fields through the caller's shared offset, then decodes a packed in/out byte
 * and a last-read time. A 33-byte buffer that is all 0xFF counts as an empty slot and changes
 * nothing but IsRead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    public class AuthorizeCardInfo : IStructSerializable
    {
        private string m_CardNo;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get
            {
                return m_CardNo;
            }
            // The value goes through ulong parsing, so "000123" is stored as "123". Null,
            // non-digit text or a value above ulong.MaxValue stores an empty string, which Write
            // turns into five zero bytes.
            set
            {
                ulong cardNo;
                if (ulong.TryParse(value, out cardNo))
                {
                    m_CardNo = cardNo.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
            }
        }

        /// <summary>
        /// 开门密码密码,4位,如果设定为0，则写入FFFFFFFF(无密码)
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 卡有效日期，年月日时分秒，输入0x00000000 0000表示永久有效, 如果一直处于此状态，那么代表卡上无数据, 1970年为起始
        /// </summary>
        public DateTime TermOfValidity { get; set; }

        /// <summary>
        /// 开门时间段号码，从1－255，00为无效，用BCD码表示
        /// </summary>
        public List<byte> OpenDoorTimeInterval { get; set; }

        /// <summary>
        /// 控制器开门次数,用0～65535表示,其中0表示卡腰部含的权限次数为无限次
        /// </summary>
        public ushort Frequency { get; set; }

        /// <summary>
        /// 授权门-权限号码
        /// </summary>
        public OpenDoorAuthorize Authorize { get; set; }

        /// <summary>
        /// 设置卡门道权限
        /// </summary>
        public AuthorizePrivilege Privilege { get; set; }

        /// <summary>
        /// 卡状态
        /// </summary>
        public AuthorizeStatus Status { get; set; }

        /// <summary>
        /// 开通节假日限制
        /// </summary>
        public bool HolidayLimit { get; set; }

        /// <summary>
        /// 节假日开门所属序号--0xff表示禁止(所管理的门禁有相对应的节假日开门的序号)
        /// </summary>
        public uint Holday { get; set; }

        /// <summary>
        /// 门X进出规则,最多4组
        /// </summary>
        public List<InOutSignType> InOutSignList { get; set; }

        /// <summary>
        /// 最后一次的刷卡时间
        /// </summary>
        public DateTime LastReadCardTime { get; set; }

        /// <summary>
        /// 当前是否为读取模式
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// SDID扇区（索引），用于读写卡
        /// </summary>
        public int SDID { get; set; }

        /// <summary>
        /// A new instance starts with four zero time-interval bytes, so it writes a full four-byte
        /// interval field. IsRead starts true, and Read only ever sets it false.
        /// </summary>
        public AuthorizeCardInfo() {
            OpenDoorTimeInterval = new List<byte>()
            {
                0,0,0,0
            };
            InOutSignList = new List<InOutSignType>();
            IsRead = true;
        }

        /// <summary>
        /// 写入结构
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            if (!string.IsNullOrWhiteSpace(CardNo))
            {
                FormatConvertHelper.CardNoToByteArray(stream, CardNo);
            }
            else
            {
                stream.WriteByteArrayV2(new byte[5]);
            }
            // A zero password is written as the BCD string FFFFFFFF, not as the number zero.
            if (Password == 0)
                FormatConvertHelper.PasswordToBCD(stream, "FFFFFFFF");
            else
                FormatConvertHelper.PasswordToBCD(stream, Password);
            byte[] dateBuffer = FormatConvertHelper.ConvertToByteArrayV2(TermOfValidity, DateTimeType.YMDHM);
            stream.WriteByteArrayV2(dateBuffer);
            stream.WriteByteArrayV2(OpenDoorTimeInterval.ToArray());
            stream.WriteObjectRev(Frequency);
            // Packs one byte: door flags in the high nibble, holiday limit in bit 3, privilege in
            // bits 0–2. Example: Door1|Door3 (5) gives 0x50, the holiday limit adds 0x08 and
            // Manager (5) adds 0x05, so 0x5D is written.
            int tempValue = 0;
            tempValue = (int)Authorize << 4;
            if (HolidayLimit)
                tempValue = tempValue | 0x008;
            tempValue = tempValue | (int)Privilege;
            stream.WriteByte((byte)tempValue);
            stream.WriteByte((byte)Status);
            // Every Write overwrites the Holday property, whatever was set before: HolidayLimit
            // true writes 0xFFFFFFFF and false writes 0.
            Holday = (uint)(HolidayLimit ? (-1) : 0);
            stream.WriteObjectRev(Holday);
            // Seven 0xFF bytes close the record, the first marked as a random key. Nothing from
            // InOutSignList or LastReadCardTime is written.
            stream.WriteByte(0XFF);//随机密钥
            stream.WriteByteArrayV2(new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff });

            return stream.ToArray();
        }

        /// <summary>
        /// 读取流
        /// </summary>
        /// <param name="buffer">数据流</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Only a buffer of exactly 33 bytes, all 0xFF, counts as an empty slot. It returns
            // with offSet unchanged, and every other property keeps its previous value.
            if (buffer.Length == 33)
            {
                List<byte> byteBuffers = buffer.ToList();
                if (byteBuffers.Count(c => c == 0XFF) == 33)
                {
                    IsRead = false;
                    return;
                }
            }
            this.InOutSignList = new List<InOutSignType>();

            this.CardNo = FormatConvertHelper.ByteArrayToCardNo(buffer, ref offSet, 5, "");

            this.Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");

            this.TermOfValidity = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHM, ref offSet);
            this.OpenDoorTimeInterval = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4).ToList();
            this.Frequency = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);

            // Reverses the packing in Write. 0x5D splits into high nibble 5 (Door1|Door3) and low
            // nibble 13. Bit 3 of 13 sets HolidayLimit, and the remaining 5 becomes Manager.
            byte tempValue = BaseParseUtility.ReadByte(buffer, ref offSet);
            int highNibble = Convert.ToInt32(((tempValue) & 0xf0) >> 4);
            int lowNibble = Convert.ToInt32(tempValue & 0x0f);
            this.Authorize = ((OpenDoorAuthorize)highNibble);
            this.HolidayLimit = ((((byte)lowNibble) & 0x8) == 0x8) ? true : false;

            lowNibble = lowNibble & (~0x8);
            this.Privilege = (AuthorizePrivilege)lowNibble;
            this.Status = (AuthorizeStatus)BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Holday = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            // One byte holds four 2-bit in/out values, highest bits first. Example: 0x6C (01 10 11
            // 00) adds IN, Out, INOut and None in that order.
            byte vlaue = BaseParseUtility.ReadByte(buffer, ref offSet);
            InOutSignList.Add((InOutSignType)((vlaue & 0xf0) >> 6));

            InOutSignList.Add((InOutSignType)((((vlaue & 0xf0) >> 4) & (~0X0C))));

            InOutSignList.Add((InOutSignType)((((vlaue & 0x0F) & (~0X03)) >> 2)));

            InOutSignList.Add((InOutSignType)(((vlaue & 0x0F) & (~0X0C))));

            // The last-read time uses the longer YMDHMS form, while the validity date uses YMDHM.
            this.LastReadCardTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHMS, ref offSet);
        }
    }
}
