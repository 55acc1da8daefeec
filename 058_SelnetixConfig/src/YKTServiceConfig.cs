/*
 * Keeps the service and database settings from Service/YKTServiceConfig.xml under the executing
 * path, and can also move the same settings through a byte buffer. The Single getter creates the
 * instance and calls the parameterless Init, which passes the path and root name "Config" to the
 * base Init. ReadConfig takes every value from a single Service element and passes the Pwd
 * attribute through EncryptDecryptHelper.Decrypt. WriteConfig replaces the root's content with a
 * new Service element and saves the file. Read and Write form a binary pair whose field order and
 * types must match each other.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
namespace Selnetix.Config
{
    /// <summary>
    /// Two enum properties are kept: CurrentDBType goes to the XML, while DataBaseType travels only
    /// through the binary Read and Write.
    /// </summary>
    public class YKTServiceConfig : BaseXmlConfig, IStructSerializable
    {
        #region 属性
        /// <summary>
        /// Config路径
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "Service", "YKTServiceConfig.xml");

        private static YKTServiceConfig m_Single;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static YKTServiceConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new YKTServiceConfig();
                    // The parameterless Init works through m_Single rather than this, so the field
                    // has to be assigned before this call.
                    m_Single.Init();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 一卡通服务监听端口
        /// </summary>
        public int DHListenPort { get; set; }
        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 中间件服务名
        /// </summary>
        public string ServiceName { get; set; }
        /// <summary>
        /// 一卡通服务名
        /// </summary>
        public string DBServiceName { get; set; }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public DataBaseType CurrentDBType { get; set; }
        /// <summary>
        /// 是否启用用户登陆认证
        /// </summary>
        public bool IsUseUserName { get; set; }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public DataBaseType DataBaseType { get; set; }
        /// <summary>
        /// 数据库版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DBName { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; set; }
        /// <summary>
        /// 加密验证类型
        /// </summary>
        public SqlValidType ValidType { get; set; }
        #endregion
        #region 方法
        /// <summary>
        /// 对XML配置进行反序列化
        /// </summary>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // CurrentDBType is reset before reading so that a missing or unparsable DBType
                // attribute leaves it as Unknown rather than a value from an earlier load.
                this.CurrentDBType = DataBaseType.Unknown;
                // Only the first Service child is read. Without one, the method returns with every
                // property except CurrentDBType left as it was.
                XElement xDbElement = xRoot.Element("Service");

                if (xDbElement == null)
                {
                    return;
                }
                if (xDbElement.Attribute("Name") != null && xDbElement.Attribute("Name").Value != null)
                {
                    this.ServiceName = xDbElement.Attribute("Name").Value;
                }
                if (xDbElement.Attribute("DBServiceName") != null && xDbElement.Attribute("DBServiceName").Value != null)
                {
                    this.DBServiceName = xDbElement.Attribute("DBServiceName").Value;
                }
                int iSet;
                // A port that is not an integer keeps the previous DHListenPort.
                if (xDbElement.Attribute("DHListenPort") != null && xDbElement.Attribute("DHListenPort").Value != null && int.TryParse(xDbElement.Attribute("DHListenPort").Value, out iSet))
                {
                    this.DHListenPort = iSet;
                }
                if (xDbElement.Attribute("IP") != null && xDbElement.Attribute("IP").Value != null)
                {
                    this.IP = xDbElement.Attribute("IP").Value;
                }
                if (xDbElement.Attribute("DBName") != null && xDbElement.Attribute("DBName").Value != null)
                {
                    this.DBName = xDbElement.Attribute("DBName").Value;
                }
                if (xDbElement.Attribute("Version") != null && xDbElement.Attribute("Version").Value != null)
                {
                    this.Version = xDbElement.Attribute("Version").Value;
                }
                if (xDbElement.Attribute("DBType") != null && xDbElement.Attribute("DBType").Value != null && int.TryParse(xDbElement.Attribute("DBType").Value, out iSet))
                {
                    this.CurrentDBType = (DataBaseType)iSet;
                }
                // IsUseUserName is updated only when ValidType parses. The value of
                // SqlValidType.SqlServer sets it true, any other integer sets it false, and an
                // absent or non-numeric attribute leaves both unchanged.
                if (xDbElement.Attribute("ValidType") != null && xDbElement.Attribute("ValidType").Value != null && int.TryParse(xDbElement.Attribute("ValidType").Value, out iSet))
                {
                    this.ValidType = (SqlValidType)iSet;
                    this.IsUseUserName = this.ValidType == SqlValidType.SqlServer;
                }
                if (xDbElement.Attribute("UserName") != null && xDbElement.Attribute("UserName").Value != null)
                {
                    this.UserName = xDbElement.Attribute("UserName").Value;
                }
                // A blank or whitespace Pwd keeps the previous Pwd and skips Decrypt. Pwd is read
                // last, so if Decrypt throws, every other field has already been set before the
                // catch logs the error.
                if (xDbElement.Attribute("Pwd") != null && xDbElement.Attribute("Pwd").Value != null && !string.IsNullOrWhiteSpace(xDbElement.Attribute("Pwd").Value))
                {
                    this.Pwd = EncryptDecryptHelper.Decrypt(xDbElement.Attribute("Pwd").Value);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("读取服务配置失败 原因：{0}", e.Message));
            }
        }
        /// <summary>
        /// 序列化对象并将其写入XML节点内容
        /// </summary>
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll clears the root's attributes and children, so after this only the
                // Service element remains.
                xRoot.RemoveAll();
                // The XAttribute constructor rejects null values, so null strings are written as
                // empty ones. Enums are written as integers, which match the int.TryParse and
                // casts in ReadConfig.
                XElement xDbElement = new XElement("Service", new XAttribute("Name", this.ServiceName ?? string.Empty), new XAttribute("DBServiceName", this.DBServiceName ?? string.Empty), new XAttribute("DHListenPort", this.DHListenPort), new XAttribute("IP", this.IP ?? string.Empty), new XAttribute("DBName", this.DBName ?? string.Empty), new XAttribute("Version", this.Version ?? string.Empty), new XAttribute("DBType", (int)this.CurrentDBType), new XAttribute("ValidType", (int)this.ValidType), new XAttribute("UserName", this.UserName ?? string.Empty), new XAttribute("Pwd", this.Pwd ?? string.Empty));
                xRoot.Add(xDbElement);

                xRoot.Save(ConfigPath);
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("写入服务配置异常 原因:{0}", e.Message));
            }
        }
        #endregion

        public void Init()
        {
            m_Single.Init(ConfigPath, "Config");
        }


        /// <summary>
        /// Consumes fields in exactly the order Write produces them. offSet is passed by ref and
        /// moved past each value, so the caller can keep reading after this object.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.DHListenPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.IP = BaseParseUtility.ReadString(buffer, ref offSet);
            this.ServiceName = BaseParseUtility.ReadString(buffer, ref offSet);
            this.DBServiceName = BaseParseUtility.ReadString(buffer, ref offSet);
            this.CurrentDBType = (DataBaseType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.IsUseUserName = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // This is the binary-only enum. It sits between IsUseUserName and Version, and Write
            // must keep the same position.
            this.DataBaseType = (DataBaseType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Version = BaseParseUtility.ReadString(buffer, ref offSet);
            this.DBName = BaseParseUtility.ReadString(buffer, ref offSet);
            this.UserName = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Pwd = BaseParseUtility.ReadString(buffer, ref offSet);
            this.ValidType = (SqlValidType)BaseParseUtility.ReadInt32(buffer, ref offSet);
        }


        public byte[] Write()
        {
            // Fields are appended in the order Read consumes them. The enums are cast to int so
            // that Read can recover them with ReadInt32. ToArray returns all bytes written,
            // whatever the stream position is.
            MemoryStream objMS = new MemoryStream();
            BaseParseUtility.WriteObject(objMS, this.DHListenPort);
            BaseParseUtility.WriteObject(objMS, this.IP);
            BaseParseUtility.WriteObject(objMS, this.ServiceName);
            BaseParseUtility.WriteObject(objMS, this.DBServiceName);
            BaseParseUtility.WriteObject(objMS, (int)this.CurrentDBType);
            BaseParseUtility.WriteObject(objMS, this.IsUseUserName);
            BaseParseUtility.WriteObject(objMS, (int)this.DataBaseType);
            BaseParseUtility.WriteObject(objMS, this.Version);
            BaseParseUtility.WriteObject(objMS, this.DBName);
            BaseParseUtility.WriteObject(objMS, this.UserName);
            BaseParseUtility.WriteObject(objMS, this.Pwd);
            BaseParseUtility.WriteObject(objMS, (int)this.ValidType);
            return objMS.ToArray();
        }
    }
}
