// Stand-in for Synergy.Common.DESCrypto, from the HCC (住建委) server vendor's Synergy.Common.dll,
// which encrypts the login name and password before they are sent to the HCC web service. That
// library is not to be had, and neither is the key it uses: this one encrypts for real (DES, CBC,
// PKCS7, Base64 text) but with a key of its own, so a live HCC server needs the vendor's dll.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Synergy.Common
{
    /// <summary>
    /// DES 加密（替身）：字符串加密后以 Base64 文本返回
    /// </summary>
    public class DESCrypto
    {
        private static readonly byte[] s_Key = Encoding.ASCII.GetBytes("SYNERGY!");
        private static readonly byte[] s_IV = Encoding.ASCII.GetBytes("SYNERGY!");

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="source">明文</param>
        /// <returns>密文（Base64）</returns>
        public string EncryptString(string source)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(stream, des.CreateEncryptor(s_Key, s_IV), CryptoStreamMode.Write))
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(source ?? string.Empty);
                    crypto.Write(buffer, 0, buffer.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
