/*
 * Converts a door password entry to and from bytes: authority, BCD password, a reversed two-byte
 * frequency, then a date-only validity. Read takes the fields in the same order that Write writes
 * them.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门禁密码
    /// </summary>
    public class PwdInfoBM : IStructSerializable
    {
        public PwdInfoBM()
        {
            // These defaults, 65535 and 31 December 2088, matter only for instances built in code;
            // Read replaces both.
            Frequency = 65535;
            TermOfValidity = new DateTime(2088, 12, 31);
        }

        /// <summary>
        /// 权限
        /// </summary>
        public byte Authority { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 门到碰撞检测频次-SD卡-最大65535
        /// 单位：秒
        /// </summary>
        public ushort Frequency { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime TermOfValidity { get; set; }

        public byte[] Write()
        {
            var ms = new MemoryStream();

            ms.WriteByte(Authority);

            // A password of 0 is written as its digits here, with no all-F replacement.
            FormatConvertHelper.PasswordToBCD(ms, Password);

            //门到碰撞检测频次-SD卡-最大65535
            ms.WriteObjectRev(Frequency);

            //卡有效期
            byte[] termOfValidity = FormatConvertHelper.ConvertToByteArrayV2(TermOfValidity, DateTimeType.Y);
            // Only the date part of TermOfValidity is written (DateTimeType.Y), so any time of day
            // is lost.
            ms.WriteByteArrayV2(termOfValidity);
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            Authority = BaseParseUtility.ReadByte(buffer, ref offSet);

            //密码
            Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");

            // The frequency is in reversed byte order, matching WriteObjectRev in Write.
            Frequency = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);

            //有效期
            this.TermOfValidity = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.Y, ref offSet);
        }
    }
}
