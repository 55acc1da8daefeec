namespace Selnetix.Comm.Helper
{
    using System.Security.Cryptography;

    /// <summary>
    /// 配置文件加密用的 RSA 算法
    /// </summary>
    public static class XmlCryptHelper
    {
        /// <summary>
        /// 创建 RSA 算法: keyXml 为 RSA 密钥的 XML 文本(ToXmlString 的格式), 为空时使用新生成的密钥
        /// </summary>
        public static RSA CreateRSAAlgorithm(string keyXml)
        {
            var rsa = new RSACryptoServiceProvider();
            if (!string.IsNullOrEmpty(keyXml))
            {
                rsa.FromXmlString(keyXml);
            }
            return rsa;
        }
    }
}
