/*
 * Loads service and database settings once, from an XML file under the application's
 * Config\Service folder, into a lazily created shared instance. The first read of Single creates
 * the instance and parses the attributes of the root's Service element. Numeric attributes become
 * ports and enum values, and the stored password is decrypted. Missing or unparsable attributes
 * leave properties at their defaults, and a failed load is swallowed, so callers get a partly or
 * wholly unset object instead of an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using Selnetix.DataBase;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace UpdateApp
{
    /// <summary>
    /// 室内机配置
    /// </summary>
    public class YKTServiceConfig
    {
        /// <summary>
        /// Removing \Update\App lets the program, when started from that subfolder, find the parent
        /// application's config: D:\Prog\Update\App gives
        /// D:\Prog\Config\Service\YKTServiceConfig.xml.
        /// </summary>
        private static string ConfigPath = Path.Combine(Application.StartupPath.Replace("\\Update\\App", ""), "Config", "Service", "YKTServiceConfig.xml");
        private static YKTServiceConfig m_Single;

        public static YKTServiceConfig Single
        {
            get
            {
                // The instance is cached even when ReadConfig fails, so a bad or missing file is
                // not read again for the life of the process.
                if (m_Single == null)
                {
                    m_Single = new YKTServiceConfig();
                    m_Single.ReadConfig(YKTServiceConfig.ConfigPath);
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Set from the ListenPort attribute only when it parses as an int; otherwise it stays 0.
        /// </summary>
        public int ListenPort { get; set; }

        /// <summary>
        /// Follows the same parsing rule as ListenPort, from the DHListenPort attribute.
        /// </summary>
        public int DHListenPort { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 服务名称
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// 数据库服务名称
        /// </summary>
        public string DBServiceName { get; set; }

        /// <summary>
        /// SQLServer数据库类型
        /// </summary>
        public DataBaseType CurrentDBType { get; set; }

        /// <summary>
        /// 是否可用用户名和密码
        /// </summary>
        public bool IsUseUserName { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public DataBaseType DataBaseType { get; set; }

        /// <summary>
        /// Holds the raw text of the Version attribute, unparsed.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DBName { set; get; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 连接类型
        /// </summary>
        public SqlValidType ValidType { get; set; }
        /// <summary>
        /// 读取并获取配置信息
        /// </summary>
        /// <param name="path"></param>
        public void ReadConfig(string path)
        {
            try
            {
                //读取文件
                XElement EntireNode = XElement.Load(path);
                //计算
                CurrentDBType = DataBaseType.Unknown;
                // CurrentDBType has just been reset to Unknown, so a file without a Service
                // element leaves it Unknown and leaves every other property untouched.
                XElement eleService = EntireNode.Element("Service");
                if (eleService == null)
                {
                    return;
                }
                if (eleService.Attribute("Name") != null && eleService.Attribute("Name").Value != null)
                {
                    this.ServiceName = eleService.Attribute("Name").Value;
                }

                if (eleService.Attribute("DBServiceName") != null && eleService.Attribute("DBServiceName").Value != null)
                {
                    this.DBServiceName = eleService.Attribute("DBServiceName").Value;
                }

                if (eleService.Attribute("ListenPort") != null &&
                    eleService.Attribute("ListenPort").Value != null)
                {
                    int Port = 0;
                    if (int.TryParse(eleService.Attribute("ListenPort").Value, out Port))
                    {
                        ListenPort = Port;
                    }
                }
                if (eleService.Attribute("DHListenPort") != null &&
                   eleService.Attribute("DHListenPort").Value != null)
                {
                    int Port = 0;
                    if (int.TryParse(eleService.Attribute("DHListenPort").Value, out Port))
                    {
                        DHListenPort = Port;
                    }
                }
                if (eleService.Attribute("IP") != null &&
                    eleService.Attribute("IP").Value != null)
                {
                    this.IP = eleService.Attribute("IP").Value;
                }

                if (eleService.Attribute("DBName") != null && eleService.Attribute("DBName").Value != null)
                {
                    this.DBName = eleService.Attribute("DBName").Value;
                }

                if (eleService.Attribute("Version") != null && eleService.Attribute("Version").Value != null)
                {
                    this.Version = eleService.Attribute("Version").Value;
                }

                int tempDBType = -1;
                // Any parsed int is cast straight to the enum, so a number outside the defined
                // members is stored as it is.
                if (eleService.Attribute("DBType") != null && eleService.Attribute("DBType").Value != null && int.TryParse(eleService.Attribute("DBType").Value, out tempDBType))
                {
                    CurrentDBType = (DataBaseType)tempDBType;
                }

                // Reuses the same temporary for ValidType. IsUseUserName becomes true only for
                // SqlServer and false for any other value, and both keep their earlier values when
                // the attribute is missing or non-numeric.
                if (eleService.Attribute("ValidType") != null && eleService.Attribute("ValidType").Value != null && int.TryParse(eleService.Attribute("ValidType").Value, out tempDBType))
                {
                    ValidType = (SqlValidType)tempDBType;
                    IsUseUserName = ValidType == SqlValidType.SqlServer ? true : false;
                }

                // UserName is copied even when empty, while Pwd is decrypted only when it holds
                // non-whitespace text.
                if (eleService.Attribute("UserName") != null)
                {
                    this.UserName = eleService.Attribute("UserName").Value;
                }
                if (eleService.Attribute("Pwd") != null && eleService.Attribute("Pwd").Value != null && !string.IsNullOrWhiteSpace(eleService.Attribute("Pwd").Value))
                {
                    this.Pwd = Decrypt(eleService.Attribute("Pwd").Value);
                }
            }
            catch (Exception ex)
            {
                // A missing file, malformed XML or any other error ends reading silently and keeps
                // whatever was assigned before the failure.
                return;
            }
        }

        /// <summary>
        /// Decodes the Base64 text and DES-decrypts it, using the same bytes as key and IV with the
        /// default CBC mode and PKCS7 padding, then reads the result as UTF-16 text. Invalid Base64
        /// or bad padding returns the input unchanged, so a value that is not ciphertext passes
        /// through.
        /// </summary>
        public static string Decrypt(string str)
        {
            try
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                byte[] key = System.Text.Encoding.Unicode.GetBytes("XXXX");
                byte[] by = Convert.FromBase64String(str);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(key, key), CryptoStreamMode.Write);
                cs.Write(by, 0, by.Length);
                cs.FlushFinalBlock();
                return System.Text.Encoding.Unicode.GetString(ms.ToArray());
            }
            catch
            {
                return str;
            }
        }
    }
}
