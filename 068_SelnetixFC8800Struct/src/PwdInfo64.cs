/*
 * Pairs a password with an authorization byte list, serialized as the list followed by the
 * password in BCD.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 触发密码信息
    /// </summary>
    public class PwdInfo64 : IStructSerializable 
    {
        /// <summary>
        /// 主机授权
        /// </summary>
        public List<byte> Authority { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Authority is written at whatever length it has and must be non-null, while Read
            // always takes 9 bytes, so a round trip needs exactly 9 entries.
            BaseParseUtility.WriteByteArrayV2(stream, Authority.ToArray());
            FormatConvertHelper.PasswordToBCD(stream, this.Password);
            return stream.ToArray();
        }
        /// <summary>
        /// 读
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            Authority = BaseParseUtility.ReadByteArray(buffer, ref offSet, 9).ToList();
            // The password is read with "F" passed to BCDToPassword, the same call form
            // AuthorizeCardInfo64 uses for its password field.
            Password = FormatConvertHelper.BCDToPassword(buffer, ref offSet, 4, "F");
        }
    }
}
