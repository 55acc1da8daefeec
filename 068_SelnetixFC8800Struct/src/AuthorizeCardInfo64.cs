/*
 * Represents one card's authorization record and converts it to and from the device's byte layout.
 * The constructor pre-fills the authorization and door-time byte lists to the sizes Read uses.
 * Write emits the card fields in a fixed order, and Read parses them back, treating a 101-byte
 * buffer of all 0xFF as an empty slot. Two static helpers pack flag lists into bytes and unpack
 * them, lowest bit first. Other structures reuse these helpers, and ConvertToByteArray64 uses them
 * to turn the authorization bytes into 1-based door numbers.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 卡授权信息64(原6501C)
    /// </summary>
    public class AuthorizeCardInfo64 : IStructSerializable 
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public AuthorizeCardInfo64()
        {
            // Filling the lists with 9 and 64 zero bytes means a new object already writes fields
            // of the widths Read expects, with no permissions and no open-door periods set.
            AuthorizeList = new List<byte>();
            OpenDoorTimeInterval = new List<byte>();

            for (int i = 0; i < 9; i++)
            {
                AuthorizeList.Add(0x00);
            }


            for(int i =0;i<64;i++)
            {
                OpenDoorTimeInterval.Add(0x00);
            }

            IsRead = true;
        }

        /// <summary>
        /// 卡号
        /// </summary>
        private string m_CardNo;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set 
            { 
                ulong cardTempNo;
                // Any text that parses as a ulong is normalized, so "00123" is stored as "123".
                // Null, blank or non-numeric input leaves an empty string, which Write then sends
                // as five zero bytes.
                if ( ulong.TryParse(value,out cardTempNo))
                {
                    m_CardNo = cardTempNo.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
            }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime TermOfValidity { get; set; }
        /// <summary>
        /// 开门时段,0-无效;1-有效
        /// </summary>
        public List<byte> OpenDoorTimeInterval { get; set; }
        /// <summary>
        /// 开门频率限制
        /// </summary>
        public ushort Frequency { get; set; }
        /// <summary>
        /// 二进制：[0-7]二进制格式，用0，1表示无权限，有权限，直接存储为字符串格式；[8]
        /// </summary>
        public List<byte> AuthorizeList { get; set; }
        /// <summary>
        /// 特权  0表示没有特权，1表示解除报警 2 表示巡更卡 4表示管理员卡  5. 解除报警
        /// </summary>
        public AuthorizePrivilege Privilege { get; set; }
        /// <summary>
        /// 卡状态 0没激活卡状态，1正常，2挂失 3 删除
        /// </summary>
        public AuthorizeStatus Status { get; set; }
        /// <summary>
        /// 节假日是否有效 0无效，1 -1有效
        /// </summary>
        public bool HolidayLimit { get; set; }
        /// <summary>
        /// 节假日是否有效 0无效，1 -1有效
        /// </summary>
        public uint Holday { get; set; }
        /// <summary>
        /// 最近刷卡时间
        /// </summary>
        public DateTime LastReadCardTime { get; set; }
        /// <summary>
        /// 卡授权信息是否已读
        /// </summary>
        public bool IsRead { get; set; }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            //卡号5个字节,可写入FFFFFFFFFF长度的数组.
            if (!string.IsNullOrWhiteSpace(CardNo))
            {
                FormatConvertHelper.CardNoToByteArray(stream, CardNo);
            }
            else
            {
                BaseParseUtility.WriteByteArrayV2(stream, new byte[5]);
            }
            //密码
            if (Password == 0)
            {
                FormatConvertHelper.PasswordToBCD(stream, "FFFFFFFF");
            }
            else
            {
                FormatConvertHelper.PasswordToBCD(stream, Password);
            }

            byte[] termOfValid = FormatConvertHelper.ConvertToByteArrayV2(TermOfValidity, DateTimeType.YMDHM);

            BaseParseUtility.WriteByteArrayV2(stream, termOfValid);
            // Both lists are written as they are, with no length check, so they must keep the
            // 64-byte and 9-byte sizes that Read consumes, or every later field shifts.
            BaseParseUtility.WriteByteArrayV2(stream, OpenDoorTimeInterval.ToArray());
            BaseParseUtility.WriteObjectRev(stream, Frequency);
            BaseParseUtility.WriteByteArrayV2(stream, AuthorizeList.ToArray());
            // Privilege is written as a plain byte, without the 0x08 holiday bit that Read looks
            // for; the holiday setting is carried by the Holday field instead.
            stream.WriteByte((byte)Privilege);
            stream.WriteByte((byte)Status);

            // Holday is overwritten from HolidayLimit here, so a value assigned to Holday directly
            // is not sent: true gives 0xFFFFFFFF and false gives 0.
            Holday = HolidayLimit? 0xFFFFFFFF : 0;
            BaseParseUtility.WriteObjectRev(stream, Holday);

            // Six 0xFF bytes fill the slot that Read parses as LastReadCardTime, so this object
            // never sends a last read time of its own.
            BaseParseUtility.WriteByteArrayV2(stream,new byte[]{ 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });

            return stream.ToArray();
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The blank-slot check applies only when the whole buffer is exactly 101 bytes and
            // every byte is 0xFF. In that case IsRead becomes false, offSet is left unchanged and
            // no other property is touched.
            if (buffer.Length == 101)
            {
                var ls = buffer.ToList();
                if (ls.Count(c => c == 0xFF) == 101)
                {// 当读取到的是101个字节都是0xFF的时候,代表读取到了空白卡.
                    this.IsRead = false;
                    return;
                }
            }

            CardNo = FormatConvertHelper.ByteArrayToCardNo(buffer, ref offSet, 5);

            Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");

            TermOfValidity = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHM, ref offSet);
            OpenDoorTimeInterval = BaseParseUtility.ReadByteArray(buffer, ref offSet, 64).ToList();
            Frequency = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            AuthorizeList = BaseParseUtility.ReadByteArray(buffer, ref offSet, 9).ToList();

            // Only the low nibble of this byte is used: bit 0x08 is the holiday flag and the
            // remaining three bits are the privilege, while the high nibble is discarded. For
            // example, 0x0C gives HolidayLimit true and privilege 4.
            byte tempBy = BaseParseUtility.ReadByte(buffer, ref offSet);
            int lowNibble = Convert.ToInt32(tempBy & 0x0F);

            this.HolidayLimit = ((byte)lowNibble & 0x08) == 0x08;
            lowNibble &= ~0x08;
            Privilege = (AuthorizePrivilege)(lowNibble);
            Status = (AuthorizeStatus)BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Holday = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);

            LastReadCardTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHMS, ref offSet);
        }

        /// <summary>
        /// 将几个二进制转换成字节
        /// </summary>
        /// <param name="tmpStateList">几个二进制</param>
        /// <returns>字节</returns>
        public static List<byte> ConvertStateToByte(List<bool> tmpStateList, int length=9)
        {
            // Flags are gathered into eight-character strings, and each string is reversed before
            // parsing, so the first flag becomes the lowest bit. For ten flags T,F,F,F,F,F,F,F,T,T
            // the result is 0x01 then 0x03, with the last two flags padded by zeros. The list is
            // then filled with zero bytes up to length but never shortened.
            List<byte> tempList = new List<byte>();
            string tempSF = string.Empty;
            // The loop runs one step past the end so that a final partial group is flushed; when
            // the count is a multiple of 8 that group is already empty. An empty list yields only
            // the zero padding.
            for (int i = 0; i <= tmpStateList.Count; i++)
            {
                //过了0，然后每过8个
                if (i != 0 && i % 8 == 0)
                {
                    tempList.Add(Convert.ToByte(new string(tempSF.Reverse().ToArray()), 2));
                    tempSF = "";
                }

                if (i != tmpStateList.Count)
                {
                    //添加0，1字符到字符串中
                    tempSF += tmpStateList[i] ? "1" : "0";
                }

                //到最后n个，不够8个字符的补0
                if (i == tmpStateList.Count)
                {
                    if (tempSF != "")
                    {
                        //补0
                        tempSF = tempSF.PadRight(8, '0');
                        tempList.Add(Convert.ToByte(new string(tempSF.Reverse().ToArray()), 2));
                    }
                }
            }
            int temCount = tempList.Count;
            for (int i = temCount; i < length; i++)
            {
                tempList.Add(0);
            }
            return tempList;
        }

        /// <summary>
        /// 将字节转换为几个二进制
        /// </summary>
        /// <param name="tmpArrayList">字节</param>
        /// <param name="count">几个</param>
        /// <returns>几个二进制</returns>
        public static List<bool> ConvertByteToState(List<byte> tmpArrayList, int count)
        {
            List<bool> tempList = new List<bool>();
            foreach (byte tempByte in tmpArrayList)
            {
                //转换成2进制字符串
                var tempArray = Convert.ToString(tempByte, 2).PadLeft(8, '0').Reverse();
                foreach (var tempItemString in tempArray)
                {
                    if (tempList.Count < count)
                    {
                        tempList.Add(tempItemString == '1');
                    }
                    else
                    {
                        return tempList;
                    }
                }
            }
            return tempList;
        }

        /// <summary>
        /// 将卡授权字节转换为门列表
        /// </summary>
        /// <returns></returns>
        public HashSet<int> ConvertToByteArray64()
        {
            HashSet<int> tempArrayList = new HashSet<int>();

            // Only the first 64 bits are unpacked, so the ninth authorization byte never yields a
            // door number. For an AuthorizeList starting with 0x05 the set holds 1 and 3, and a
            // null or empty list gives an empty set.
            if (AuthorizeList != null && AuthorizeList.Count > 0)
            {
                var temAuthorList = AuthorizeCardInfo64.ConvertByteToState(AuthorizeList, 64);

                // The result holds the 1-based position of each granted bit.
                for (int j = 1; j <= temAuthorList.Count; j++)
                {
                    if (temAuthorList[j - 1])
                        tempArrayList.Add(j);
                }
            }

            return tempArrayList;
        }
    }
}
