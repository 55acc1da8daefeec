/*
 * Serializes device card structs with BaseParseUtility.WriteClass into a MemoryStream and reads
 * them back with ReadClass. Each test checks that the read position ends exactly at the end of the
 * buffer and that every field survives the trip. The FC8800 test also pins the record size. The
 * last test cuts one byte off a record to trigger the check of the length prefix.
 */
using System;
using System.IO;
using Selnetix.Comm;
using Xunit;
using FcStruct = Selnetix.FC8800.Struct;
using S7Struct = Selnetix.S7.Struct;

namespace Selnetix.Tests
{
    /// <summary>Device structs (068, 001) through BaseParseUtility's WriteClass / ReadClass.</summary>
    public class StructTests
    {
        /// <summary>
        /// Returns every written byte, the length prefix included, which is what ReadClass expects
        /// to read.
        /// </summary>
        private static byte[] WriteClass<T>(T data) where T : IStructSerializable
        {
            var ms = new MemoryStream();
            BaseParseUtility.WriteClass(ms, data);
            return ms.ToArray();
        }

        [Fact]
        public void FC8800AuthorizeCard_Is33ByteRecord_AndReadsBackFieldByField()
        {
            var card = new FcStruct.AuthorizeCardInfo
            {
                CardNo = "1234567890",
                Password = 123456,
                TermOfValidity = new DateTime(2030, 12, 31, 23, 59, 0),
                Frequency = 500,
                Authorize = FcStruct.OpenDoorAuthorize.Door1 | FcStruct.OpenDoorAuthorize.Door3,
                HolidayLimit = true,
                Privilege = FcStruct.AuthorizePrivilege.Manager,
                Status = FcStruct.AuthorizeStatus.LossOf,
            };
            // The list keeps a zero in the middle, so a shorter or reordered read-back would fail
            // the comparison.
            card.OpenDoorTimeInterval = new System.Collections.Generic.List<byte> { 1, 2, 0, 4 };
            byte[] buf = WriteClass(card);
            Assert.Equal(4 + 33, buf.Length); // int32 length, then the device's 33-byte record

            int pos = 0;
            var back = BaseParseUtility.ReadClass<FcStruct.AuthorizeCardInfo>(buf, ref pos);
            // ReadClass advances pos; landing on buf.Length means the prefix and the whole record
            // were consumed.
            Assert.Equal(buf.Length, pos);
            // The write side never sets IsRead, so it being true shows the value was filled in by
            // ReadClass.
            Assert.True(back.IsRead);
            Assert.Equal("1234567890", back.CardNo);
            Assert.Equal(123456u, back.Password);
            Assert.Equal(card.TermOfValidity, back.TermOfValidity);
            Assert.Equal(new byte[] { 1, 2, 0, 4 }, back.OpenDoorTimeInterval.ToArray());
            Assert.Equal((ushort)500, back.Frequency);
            Assert.Equal(card.Authorize, back.Authorize);
            Assert.True(back.HolidayLimit);
            Assert.Equal(FcStruct.AuthorizePrivilege.Manager, back.Privilege);
            Assert.Equal(FcStruct.AuthorizeStatus.LossOf, back.Status);
            // The test never sets this field, yet it must read back as this value.
            Assert.Equal(0xFFFFFFFFu, back.Holday);
        }

        [Fact]
        public void S7CardInfo_ReadsBackFieldByField()
        {
            // The name uses non-ASCII characters, so the check also covers the string encoding
            // used by Write and Read.
            var card = new S7Struct.CardInfo
            {
                CardType = S7Struct.UserCardTypeS7.NumOfTime,
                CardNo = "0012345678",
                Name = "张三",
                UseHolidayLimit = S7Struct.UseType.Yes,
                PassAuthority = 0x05,
                ValidityTime = new DateTime(2031, 6, 15, 8, 30, 45),
                NumOfTime = 12,
            };
            byte[] buf = WriteClass(card);

            int pos = 0;
            var back = BaseParseUtility.ReadClass<S7Struct.CardInfo>(buf, ref pos);
            Assert.Equal(buf.Length, pos);
            Assert.Equal(S7Struct.UserCardTypeS7.NumOfTime, back.CardType);
            Assert.Equal("0012345678", back.CardNo);
            Assert.Equal("张三", back.Name);
            Assert.Equal(S7Struct.UseType.Yes, back.UseHolidayLimit);
            Assert.Equal((byte)0x05, back.PassAuthority);
            // The seconds are part of the value, so the check covers the full time down to the
            // second.
            Assert.Equal(card.ValidityTime, back.ValidityTime);
            Assert.Equal((byte)12, back.NumOfTime);
        }

        [Fact]
        public void MellatroCardInfo_ReadBackFromTheDevice_WritesAndReadsBackFieldByField()
        {
            // The setter keeps "000123" as "123" and a password read as "0007" is 7; Read takes 6 and 4 characters.
            var card = new Selnetix.Mellatro.Struct.CardInfo { CardNo = "000123", Password = 7, UseHolidayLimit = Selnetix.Mellatro.Struct.UseType.Yes, PassAuthority = 0x05 };
            byte[] buf = WriteClass(card);

            int pos = 0;
            var back = BaseParseUtility.ReadClass<Selnetix.Mellatro.Struct.CardInfo>(buf, ref pos);
            Assert.Equal(buf.Length, pos);
            // The leading zeros dropped by the setter stay dropped after the read.
            Assert.Equal("123", back.CardNo);
            Assert.Equal(7u, back.Password);
            Assert.Equal(Selnetix.Mellatro.Struct.UseType.Yes, back.UseHolidayLimit);
            Assert.Equal((byte)0x05, back.PassAuthority);
        }

        [Fact]
        public void ReadClass_RecordShorterThanItsLengthPrefix_ThrowsOutOfRange()
        {
            byte[] buf = WriteClass(new S7Struct.CardInfo { CardNo = "0000000001", Name = "A" });
            // Removing the last byte leaves the prefix claiming one byte more than is left.
            Array.Resize(ref buf, buf.Length - 1);

            int pos = 0;
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => BaseParseUtility.ReadClass<S7Struct.CardInfo>(buf, ref pos));
            // The parameter name ties the exception to the length check and not to some other
            // out-of-range read.
            Assert.Equal("arrayLength", ex.ParamName);
        }
    }
}
