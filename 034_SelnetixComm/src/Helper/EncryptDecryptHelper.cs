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
            if (string.IsNullOrEmpty(text)) return text;
            return Convert.ToBase64String(new AESEncrypt().Encrypt(Encoding.UTF8.GetBytes(text), Key));
        }

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return Encoding.UTF8.GetString(new AESEncrypt().Decrypt(Convert.FromBase64String(text), Key));
        }
    }
}
