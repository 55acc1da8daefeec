/*
 * Checks the byte-level helpers the protocol layers share, each against a hand-worked byte
 * sequence or value: integer byte order, length-prefixed UTF-16 strings, OLE Automation dates,
 * reads past the end of a short buffer, 8421 BCD numbers, passwords and dates, and the XOR and SUM
 * check codes. Readers take the position by ref and advance it only by what they consume, so the
 * tests also check where it ends.
 */
using System;
using System.IO;
using System.Text;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>034 helpers the protocol layers rest on: byte order, strings, BCD, check codes.</summary>
    public class CommHelperTests
    {
        [Fact]
        public void Int32_WriteObjectIsLittleEndian_RevIsBigEndian_BothReadBack()
        {
            var ms = new MemoryStream();
            ms.WriteObject(0x12345678);
            ms.WriteObjectRev(0x12345678);
            byte[] buf = ms.ToArray();
            // 0x12345678 comes out lowest byte first (78 56 34 12) from WriteObject and highest
            // byte first from WriteObjectRev.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12, 0x12, 0x34, 0x56, 0x78 }, buf);

            int pos = 0;
            Assert.Equal(0x12345678, buf.ReadInt32(ref pos));
            Assert.Equal(0x12345678, buf.ReadInt32Rev(ref pos));
            Assert.Equal(8, pos);
        }

        [Fact]
        public void String_IsCharCountPlusOne_ThenUtf16_ThenNul_AndReadsBack()
        {
            var ms = new MemoryStream();
            ms.WriteObject("AB");
            byte[] buf = ms.ToArray();
            // "AB" gives a four-byte little-endian count of 2 + 1 = 3, then 41 00 and 42 00, then
            // a two-byte NUL.
            Assert.Equal(new byte[] { 3, 0, 0, 0, 0x41, 0, 0x42, 0, 0, 0 }, buf);

            int pos = 0;
            Assert.Equal("AB", buf.ReadString(ref pos));
            Assert.Equal(buf.Length, pos);
        }

        [Fact]
        public void DateTime_IsWrittenAsOADate_AndReadsBack()
        {
            var dt = new DateTime(2024, 3, 5, 14, 7, 9);
            var ms = new MemoryStream();
            ms.WriteObject(dt);
            byte[] buf = ms.ToArray();
            // The date is written as the eight bytes of the double that ToOADate returns.
            Assert.Equal(BitConverter.GetBytes(dt.ToOADate()), buf);

            int pos = 0;
            Assert.Equal(dt, buf.ReadDateTime(ref pos));
        }

        [Fact]
        public void ShortBuffer_ReadsGiveSentinelOrThrow_WithoutAdvancing()
        {
            var buf = new byte[] { 1, 2, 3 };
            int pos = 0;
            // Three bytes are fewer than an Int32 needs, so -1 comes back; the eight-byte date
            // gives DateTime.MinValue and ReadByteArray throws, while pos stays 0 throughout.
            Assert.Equal(-1, buf.ReadInt32(ref pos));
            Assert.Equal(DateTime.MinValue, buf.ReadDateTime(ref pos));
            Assert.Throws<ArgumentOutOfRangeException>(() => buf.ReadByteArray(ref pos, 4));
            Assert.Equal(0, pos);
        }

        [Fact]
        public void Bcd8421_EncodesEachDigitAsFourBits_AndDecodesBack()
        {
            // 25 splits into the digits 2 = 0010 and 5 = 0101.
            Assert.Equal("00100101", BCDHelper.GetBcdEncode(25, BCDType.码8421));
            Assert.Equal(25UL, BCDHelper.GetBcdDecode("00100101", BCDType.码8421));
        }

        [Fact]
        public void Bcd8421_InvalidGroupDecodesToZero()
        {
            // The second group, 1010, is ten, which is not a decimal digit, so the whole decode
            // gives zero.
            Assert.Equal(0UL, BCDHelper.GetBcdDecode("00011010", BCDType.码8421));
        }

        [Fact]
        public void PasswordBcd_PadsWithF_AndReadsBackDroppingF()
        {
            var ms = new MemoryStream();
            ms.PasswordToBCD(1234u);
            byte[] buf = ms.ToArray();
            // 1234 fills two bytes as 12 34, and the other two of the four are padded with F
            // nibbles.
            Assert.Equal(new byte[] { 0x12, 0x34, 0xFF, 0xFF }, buf);

            int offset = 0;
            Assert.Equal(1234u, buf.BCDToPassword(ref offset, 4, "f"));
        }

        [Fact]
        public void BcdDateBytes_DecodeToDateTime()
        {
            var buf = new byte[] { 0x24, 0x03, 0x05, 0x14, 0x07, 0x09 };
            int offset = 0;
            // Each byte holds two BCD digits, in the order year, month, day, hour, minute, second,
            // and all six bytes are consumed.
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), buf.ConvertToDate(DateTimeType.YMDHMS, ref offset));
            Assert.Equal(6, offset);
        }

        [Fact]
        public void Xor_MatchesPublishedNmeaChecksum()
        {
            // NMEA 0183 sample "$GPGGA,...*47": the checksum is the XOR of the text between $ and *.
            var body = Encoding.ASCII.GetBytes("GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,");
            Assert.Equal((byte)0x47, CheckCodeHelper.XOR(body));
        }

        [Fact]
        public void Sum_IsModbusLrc()
        {
            // Modbus ASCII frame ":1103006B00037E": LRC 0x7E over 11 03 00 6B 00 03.
            Assert.Equal((byte)0x7E, CheckCodeHelper.SUM(new byte[] { 0x11, 0x03, 0x00, 0x6B, 0x00, 0x03 }));
            // 11 + 03 + 00 + 6B + 00 + 03 = 0x82, and 0x100 − 0x82 = 0x7E; a null input gives
            // zero.
            Assert.Equal((byte)0, CheckCodeHelper.SUM(null));
        }
    }
}
