/*
 * Turns strings into Base64 AES ciphertext and back through AESEncrypt with one fixed key string,
 * and computes MD5 hex digests. Decrypt is lenient. Text that is not Base64, or that AESEncrypt
 * returns null for, comes back unchanged, so values stored as plain text are still returned as
 * they are.
 */
namespace Selnetix.Comm.Helper
{
    using System;
    using System.Text;

    /// <summary>
    /// 字符串加解密(密码、加密的配置文件): AES 加密后以 Base64 文本保存
    /// </summary>
    public static class EncryptDecryptHelper
    {
        private const string Key = "Selnetix.Comm.EncryptDecryptHelper";

        public static string Encrypt(string text)
        {
            // Null and empty strings pass through both Encrypt and Decrypt unchanged.
            if (string.IsNullOrEmpty(text)) return text;
            return Convert.ToBase64String(new AESEncrypt().Encrypt(Encoding.UTF8.GetBytes(text), Key));
        }

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            byte[] data;
            try { data = Convert.FromBase64String(text); } catch (FormatException) { return text; }
            var plain = new AESEncrypt().Decrypt(data, Key);
            return plain == null ? text : Encoding.UTF8.GetString(plain);
        }

        /// <summary>
        /// 32位MD5: 文本按UTF-8编码后的MD5, 以32个小写十六进制字符返回
        /// </summary>
        public static string MD5Encrypt32(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var builder = new StringBuilder(32);
                // "x2" writes each byte as two lowercase hex digits, so the 16-byte MD5 hash
                // becomes 32 characters.
                foreach (var b in hash) builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
