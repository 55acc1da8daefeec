/*
 * Converts one card's authorization record to and from its byte layout: card number, password,
 * validity date, open-door periods, frequency, a packed authority byte, status, holiday mask,
 * in/out flags and a last-read time. Write and Read walk the fields in the same order, but Write
 * always fills the in/out and last-read slots with 0xFF, and Read treats a 33-byte buffer of all
 * 0xFF as an empty slot. Two Copy methods and two static list converters move every property
 * between this type and AuthorizeCardInfo, so records can pass between the two forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 授权验证信息
    /// </summary>
    public class AuthorizeCardInfoBM : IStructSerializable
    {
        /// <summary>
        /// 初始化一个<see cref="AuthorizeCardInfoBM"/>类型的实例
        /// </summary>
        public AuthorizeCardInfoBM()
        {
            // Write emits OpenDoorTimeInterval as it stands, so these four zero bytes keep the
            // record at its expected length when no periods are set.
            OpenDoorTimeInterval = new List<byte>() { 0, 0, 0, 0 };
            InOutSignList = new List<InOutSignType>();
            // IsRead starts true; only the all-0xFF check in Read sets it to false.
            IsRead = true;
        }

        private string m_CardNo;

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set { m_CardNo = value; }
        }

        /// <summary>
        /// 读写卡密码
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime TermOfValidity { get; set; }

        /// <summary>
        /// 开门时段
        /// 每位0为允许1为不允许计算方式为19-1
        /// </summary>
        public List<byte> OpenDoorTimeInterval { get; set; }

        /// <summary>
        /// 门到碰撞检测频次-SD卡-最大65535
        /// 单位：秒
        /// </summary>
        public ushort Frequency { get; set; }

        /// <summary>
        /// 控制方式
        /// </summary>
        public OpenDoorAuthorize Authorize { get; set; }

        /// <summary>
        /// 刷卡权限
        /// </summary>
        public AuthorizePrivilege Privilege { get; set; }

        /// <summary>
        /// 使用状态
        /// </summary>
        public AuthorizeStatus Status { get; set; }

        /// <summary>
        /// 控制器节假日限制
        /// </summary>
        public bool HolidayLimit { get; set; }

        /// <summary>
        /// 红外线设备节假日限制
        /// SDID1-28
        /// </summary>
        public uint Holday { get; set; }

        /// <summary>
        /// 进出标志
        /// </summary>
        public List<InOutSignType> InOutSignList { get; set; }

        /// <summary>
        /// 最后读卡时间
        /// </summary>
        public DateTime LastReadCardTime { get; set; }

        /// <summary>
        /// 是否读到此卡
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// SD卡时设备Id
        /// </summary>
        public int SDID { get; set; }

        /// <summary>
        /// 将结构转换为字节
        /// </summary>
        /// <returns>字节</returns>
        public byte[] Write()
        {
            var ms = new MemoryStream();

            // A null or blank card number is written as nine zero bytes, so the fields after it
            // still start at the same offsets.
            if (!string.IsNullOrWhiteSpace(CardNo))
            {
                //卡号
                FormatConvertHelper.CardNoToByteArrayBM(ms, CardNo);
            }
            else
            {
                ms.WriteByteArrayV2(new byte[9]);
            }

            // A password of 0 is sent as the all-F pattern instead of its digits; Read parses the
            // password with "F" as its filler.
            if (Password == 0)
            {
                //密码
                FormatConvertHelper.PasswordToBCD(ms, "FFFFFFFF");
            }
            else
            {
                //密码
                FormatConvertHelper.PasswordToBCD(ms, Password);
            }

            //卡有效期
            byte[] termOfValidity = FormatConvertHelper.ConvertToByteArrayV2(TermOfValidity, DateTimeType.Y);
            // Only the date part of TermOfValidity is written (DateTimeType.Y).
            ms.WriteByteArrayV2(termOfValidity);

            //开门时段
            ms.WriteByteArrayV2(OpenDoorTimeInterval.ToArray());

            //门到碰撞检测频次-SD卡-最大65535
            ms.WriteObjectRev(Frequency);

            //控制方式、节假日限制、刷卡权限
            int authority = 0;
            // Authority byte layout: high nibble is Authorize, bit 3 is HolidayLimit, low bits are
            // Privilege. Example: Authorize 2, HolidayLimit true, Privilege 1 gives 0x20 | 0x08 |
            // 0x01 = 0x29.
            authority = (int)Authorize << 4;
            if (this.HolidayLimit)
            {
                authority = authority | 1 << 3;
            }
            authority = authority | (int)Privilege;

            ms.WriteByte((byte)authority);

            //状态
            ms.WriteByte((byte)Status);

            //红外线设备节假日限制
            this.Holday = this.HolidayLimit ? unchecked((uint)-1) : 0;
            // Holday was just reset from HolidayLimit, to 0xFFFFFFFF when true and 0 when false,
            // so any value the caller put in Holday is replaced before it is written in reversed
            // byte order.
            ms.WriteObjectRev(Holday);

            //进出标志
            ms.WriteByte(0xff);
            // The 0xFF in/out byte and these six 0xFF bytes fill the slots that Read parses as
            // InOutSignList and LastReadCardTime.
            ms.WriteByteArrayV2(new byte[6]{ 0xff, 0xff, 0xff, 0xff, 0xff, 0xff });

            return ms.ToArray();
        }

        /// <summary>
        /// 读取字节转成此结构
        /// </summary>
        /// <param name="buffer">字节</param>
        /// <param name="offSet">偏移量</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The empty-slot test looks at the whole buffer length, not at what lies after offSet.
            // On a match, offSet is not advanced and every property except IsRead keeps its
            // previous value.
            if (buffer.Length==33)
            {
                var bufferList = buffer.ToList();
                if (bufferList.Count(cc => cc == 0xff) == 33)
                {
                    IsRead = false;
                    return;
                }
            }

            // A new list is made so that a second Read does not add to entries from an earlier
            // one.
            InOutSignList = new List<InOutSignType>();

            //卡号
            CardNo = FormatConvertHelper.ByteArrayToCardNoBM(buffer, ref offSet, 9);

            //密码
            Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");

            //有效期
            TermOfValidity = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.Y, ref offSet);

            //开门时段
            OpenDoorTimeInterval = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4).ToList();

            //门到碰撞检测频次-SD卡-最大65535
            Frequency = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
           
            //控制方式、节假日、刷卡权限
            var authority = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Decoding example: 0x29 gives authorizeMode 2 and lowNibble 9. Bit 3 is set, so
            // HolidayLimit is true, and 9 & ~8 gives Privilege 1.
            var authorizeMode = Convert.ToInt32((authority & 0xF0) >> 4);
            var lowNibble = Convert.ToInt32(authority & 0x0F);
            this.Authorize = (OpenDoorAuthorize)authorizeMode;
            this.HolidayLimit = (lowNibble & 1 << 3) == 8;
            this.Privilege = (AuthorizePrivilege)(lowNibble & ~(1 << 3));

            //状态
            Status = (AuthorizeStatus)BaseParseUtility.ReadByte(buffer, ref offSet);

            //红外线设备节假日限制
            this.Holday = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);

            //进出标志
            var InOutSign = BaseParseUtility.ReadByte(buffer, ref offSet);
            // The byte is split into four 2-bit entries in this order: bits 7–6, bits 5–4, bits
            // 1–0, bits 3–2. Example 0xE4 gives 3, 2, 0, 1.
            InOutSignList.Add((InOutSignType)((InOutSign & 0xF0) >> 6));
            InOutSignList.Add((InOutSignType)((InOutSign & 0xF0) >> 4 & ~(3 << 2)));
            InOutSignList.Add((InOutSignType)((InOutSign & 0x0F) & ~(3 << 2)));
            InOutSignList.Add((InOutSignType)((InOutSign & 0x0F) >> 2));

            // A record from Write holds 0xFF bytes here, so what this parse returns for such a
            // record depends on how ConvertToDate handles them.
            LastReadCardTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHMS, ref offSet);
        }

        /// <summary>
        /// 读入外界值
        /// </summary>
        /// <param name="m_AuthorizeCardInfo">AuthorizeCardInfo</param>
        public void Copy(AuthorizeCardInfo m_AuthorizeCardInfo)
        {
            // The two lists are assigned by reference, so after this call both objects share the
            // same OpenDoorTimeInterval and InOutSignList instances.
            this.CardNo = m_AuthorizeCardInfo.CardNo;
            this.Password = m_AuthorizeCardInfo.Password;
            this.TermOfValidity = m_AuthorizeCardInfo.TermOfValidity;
            this.OpenDoorTimeInterval = m_AuthorizeCardInfo.OpenDoorTimeInterval;
            this.Frequency = m_AuthorizeCardInfo.Frequency;
            this.Authorize = m_AuthorizeCardInfo.Authorize;
            this.Privilege = m_AuthorizeCardInfo.Privilege;
            this.Status = m_AuthorizeCardInfo.Status;
            this.HolidayLimit = m_AuthorizeCardInfo.HolidayLimit;
            this.Holday = m_AuthorizeCardInfo.Holday;
            this.InOutSignList = m_AuthorizeCardInfo.InOutSignList;
            this.LastReadCardTime = m_AuthorizeCardInfo.LastReadCardTime;
            this.IsRead = m_AuthorizeCardInfo.IsRead;
            this.SDID = m_AuthorizeCardInfo.SDID;
        }

        /// <summary>
        /// 引用到无符号
        /// </summary>
        /// <returns>无符号授权验证信息</returns>
        public AuthorizeCardInfo Copy()
        {
            // As in the other Copy, both lists are shared by reference with the new
            // AuthorizeCardInfo, not duplicated.
            var authorizeCard = new AuthorizeCardInfo();
            authorizeCard.CardNo = this.CardNo;
            authorizeCard.Password = this.Password;
            authorizeCard.TermOfValidity = this.TermOfValidity;
            authorizeCard.OpenDoorTimeInterval = this.OpenDoorTimeInterval;
            authorizeCard.Frequency = this.Frequency;
            authorizeCard.Authorize = this.Authorize;
            authorizeCard.Privilege = this.Privilege;
            authorizeCard.Status = this.Status;
            authorizeCard.HolidayLimit = this.HolidayLimit;
            authorizeCard.Holday = this.Holday;
            authorizeCard.InOutSignList = this.InOutSignList;
            authorizeCard.LastReadCardTime = this.LastReadCardTime;
            authorizeCard.IsRead = this.IsRead;
            authorizeCard.SDID = this.SDID;
            return authorizeCard;
        }

        /// <summary>
        /// 卡BM转BH
        /// </summary>
        /// <param name="bmAuthorizeList">BM授权卡</param>
        /// <returns>BH授权卡</returns>
        public static List<AuthorizeCardInfo> ConvertBHAuthorize(List<AuthorizeCardInfoBM> bmAuthorizeList)
        {
            // A null input gives null, not an empty list; otherwise each element is converted by
            // Copy() in the same order.
            List<AuthorizeCardInfo> authorizeList = null;

            if(bmAuthorizeList != null)
            {
                authorizeList = new List<AuthorizeCardInfo>();
                bmAuthorizeList.ForEach(cc => authorizeList.Add(cc.Copy()));
                return authorizeList;
            }
            return null;
        }

        /// <summary>
        /// 卡BH转BM
        /// </summary>
        /// <param name="authorizeList">BH授权卡</param>
        /// <returns>BM授权卡</returns>
        public static List<AuthorizeCardInfoBM> ConvertBMAuthorize(List<AuthorizeCardInfo> authorizeList)
        {
            // A null input gives null; otherwise each AuthorizeCardInfo is copied into a new
            // AuthorizeCardInfoBM in the same order.
            List<AuthorizeCardInfoBM> authorizeListBM = null;

            if (authorizeList != null)
            {
                authorizeListBM = new List<AuthorizeCardInfoBM>();
                authorizeList.ForEach(cc => {
                    var model = new AuthorizeCardInfoBM();
                    model.Copy(cc);
                    authorizeListBM.Add(model);
                });
                return authorizeListBM;
            }
            return null;
        }
    }
}
