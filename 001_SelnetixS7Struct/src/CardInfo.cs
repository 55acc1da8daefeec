/*
 * Holds one access card record and converts it to and from bytes. Write appends the fields to a
 * MemoryStream in a fixed order, and Read takes them back from a buffer in the same order,
 * advancing an offset the caller owns. The enums supply the card-type and Wiegand codes.
 */
using System;
using System.ComponentModel;
using System.IO;
using Selnetix.Comm;
namespace Selnetix.S7.Struct
{
    public class CardInfo : IStructSerializable
    {
        private string m_CardNo;

        public UserCardTypeS7 CardType { get; set; }

        public string CardNo
        {
            get { return m_CardNo; }
            set { m_CardNo = value; }
        }

        public string Name { get; set; }

        public byte PassAuthority { get; set; }

        public UseType UseHolidayLimit { get; set; }

        public DateTime ValidityTime { get; set; }

        public byte NumOfTime { get; set; }

        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteObject((byte)CardType);
            ms.WriteObjectASCII(CardNo);
            ms.WriteObject(Name);
            ms.WriteObject((byte)UseHolidayLimit);
            ms.WriteObject(PassAuthority);
            ms.WriteObject(ValidityTime);
            ms.WriteObject(NumOfTime);
            return ms.ToArray();
        }

        /// <summary>
        /// Leaves offSet just past the record, so callers can parse records back to back. The field
        /// order must match Write, and CardNo is always read as exactly 10 ASCII characters.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Any byte casts without error, so a value outside 48–50 gives an unnamed
            // UserCardTypeS7.
            CardType = (UserCardTypeS7)buffer.ReadByte(ref offSet);
            CardNo = buffer.ReadASCII(ref offSet, 10);
            Name = buffer.ReadString(ref offSet);
            UseHolidayLimit = (UseType)buffer.ReadByte(ref offSet);
            PassAuthority = buffer.ReadByte(ref offSet);
            ValidityTime = buffer.ReadDateTime(ref offSet);
            NumOfTime = buffer.ReadByte(ref offSet);
        }
    }
    /// <summary>
    /// 卡编码类型
    /// </summary>
    public enum WiegandType
    {
        [Description("韦根34（4字节）")]
        Wiegand34Byte4 = 48,
        [Description("韦根26（3字节）")]
        Wiegand26Byte3 = 49

    }
    public enum UserCardTypeS7
    {
        [Description("主用户卡")]
        Main = 48,
        [Description("用户卡")]
        User = 49,
        [Description("次数卡")]
        NumOfTime = 50
    }
}
