/*
 * Converts a door password entry to and from bytes: one authority byte, then the password in BCD
 * form, read back as four bytes with "F" as the filler.
 */
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门禁密码
    /// </summary>
    public class PwdInfo : IStructSerializable
    {
        /// <summary>
        /// 权限
        /// </summary>
        public byte Authority { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }

        public byte[] Write()
        {
            var ms = new MemoryStream();

            ms.WriteByte(Authority);

            // Unlike AuthorizeCardInfoBM, a password of 0 is not swapped for the all-F pattern
            // here.
            FormatConvertHelper.PasswordToBCD(ms, Password);         
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            Authority = BaseParseUtility.ReadByte(buffer, ref offSet);

            //密码
            Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");
        }
    }
}
