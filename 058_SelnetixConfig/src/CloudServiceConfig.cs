/*
 * Holds the cloud service's listen ports, address, names and database connection settings in one
 * lazily created shared instance backed by the XML file at ConfigPath. The Single getter builds
 * the instance on first access and calls Init with that path and the root name "Config".
 * ReadConfig fills the properties from the root's "Service" element. WriteConfig replaces the
 * root's content with one "Service" element and saves it to ConfigPath. Numbers and enums are
 * written as integers, so the int.TryParse calls in ReadConfig accept what WriteConfig produced.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.IO;
using System.Xml.Linq;

namespace Selnetix.Config
{
    public class CloudServiceConfig : BaseXmlConfig
    {

        public int ListenPort { get; set; }
        public int ListenLKPort { get; set; }
        public string IP { get; set; }
        public string ServiceName { get; set; }
        public string DBServiceName { get; set; }
        public DataBaseType CurrentDBType { get; set; }
        public bool IsUseUserName { get; set; }
        /// <summary>
        /// Joins the directory returned by PathHelper.GetStartUpPath for PathType.CurrentPath with
        /// the file name. As a static initializer, it is set before Single first uses it.
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "CloudServiceConfig.xml");

        public DataBaseType DataBaseType { get; set; }
        public string Version { get; set; }
        public string DBName { get; set; }
        public string UserName { get; set; }
        public string Pwd { get; set; }
        public SqlValidType ValidType { get; set; }

        static CloudServiceConfig m_Single = null;
        /// <summary>
        /// 单例
        /// </summary>
        public static CloudServiceConfig Single
        {
            get
            {
                // The instance is created and initialised only on the first read of Single. Later
                // reads return the same object, so every caller shares one set of property values.
                if (m_Single == null)
                {
                    m_Single = new CloudServiceConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // This is reset on every read, so a file without DBType, or without a Service
                // element, yields DataBaseType.Unknown.
                CurrentDBType = DataBaseType.Unknown;
                XElement xService = xRoot.Element("Service");

                // Without a Service element nothing else is read, and every property except
                // CurrentDBType keeps its earlier value.
                if (xService == null)
                {
                    return;
                }
                if (xService.Attribute("Name") != null && xService.Attribute("Name").Value != null)
                {

                    ServiceName = xService.Attribute("Name").Value;
                }
                if (xService.Attribute("DBServiceName") != null && xService.Attribute("DBServiceName").Value != null)
                {

                    DBServiceName = xService.Attribute("DBServiceName").Value;
                }
                int p;
                // A value that does not parse as an int, such as "80a", leaves ListenPort
                // unchanged rather than setting it to zero. p is reused by every later numeric
                // attribute.
                if (xService.Attribute("ListenPort") != null && xService.Attribute("ListenPort").Value != null && int.TryParse(xService.Attribute("ListenPort").Value, out p))
                {
                    ListenPort = p;
                }
                if (xService.Attribute("ListenLKPort") != null && xService.Attribute("ListenLKPort").Value != null && int.TryParse(xService.Attribute("ListenLKPort").Value, out p))
                {
                    ListenLKPort = p;
                }
                if (xService.Attribute("IP") != null && xService.Attribute("IP").Value != null)
                {

                    IP = xService.Attribute("IP").Value;
                }
                if (xService.Attribute("DBName") != null && xService.Attribute("DBName").Value != null)
                {
                    DBName = xService.Attribute("DBName").Value;
                }
                if (xService.Attribute("Version") != null && xService.Attribute("Version").Value != null)
                {
                    Version = xService.Attribute("Version").Value;
                }
                if (xService.Attribute("DBType") != null && xService.Attribute("DBType").Value != null && int.TryParse(xService.Attribute("DBType").Value, out p))
                {
                    // Any parsed integer is cast, including values that match no named
                    // DataBaseType member, because an enum cast does not check its range.
                    CurrentDBType = (DataBaseType)p;
                }
                if (xService.Attribute("ValidType") != null && xService.Attribute("ValidType").Value != null && int.TryParse(xService.Attribute("ValidType").Value, out p))
                {
                   
                    ValidType = (SqlValidType)p;
                    // IsUseUserName is recomputed only when ValidType parses, and it becomes true
                    // only for SqlValidType.SqlServer. With no usable ValidType attribute it keeps
                    // its earlier value.
                    IsUseUserName = ValidType == SqlValidType.SqlServer;
                }
                if (xService.Attribute("UserName") != null && xService.Attribute("UserName").Value != null)
                {
                    UserName = xService.Attribute("UserName").Value;
                }
                // An empty or whitespace-only Pwd attribute is skipped, so Decrypt is called only
                // on non-blank text, and Pwd otherwise keeps its earlier value.
                if (xService.Attribute("Pwd") != null && xService.Attribute("Pwd").Value != null && !string.IsNullOrWhiteSpace(xService.Attribute("Pwd").Value))
                {
                    Pwd = EncryptDecryptHelper.Decrypt(xService.Attribute("Pwd").Value);
                }
            }
            catch (Exception ex)
            {
                // An exception stops reading at the attribute where it happened. Properties read
                // before it keep their new values and the rest keep their earlier ones.
                Log.WriteLog(string.Format("读取云服务配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // Clearing the root first means the saved file holds exactly one Service element
                // built from the current properties.
                xRoot.RemoveAll();
                // Null strings are written as empty attributes, so after a write and a reread a
                // null ServiceName comes back as "" rather than null. CurrentDBType and ValidType
                // are written as their integer values to match the int.TryParse reads.
                var xNew = new XElement("Service",
                    new XAttribute("Name", ServiceName ?? string.Empty),
                    new XAttribute("DBServiceName", DBServiceName ?? string.Empty),
                    new XAttribute("ListenPort", ListenPort),
                    new XAttribute("ListenLKPort", ListenLKPort),
                    new XAttribute("IP", IP ?? string.Empty),
                    new XAttribute("DBName", DBName ?? string.Empty),
                    new XAttribute("Version", Version ?? string.Empty),
                    new XAttribute("DBType", (int)CurrentDBType),
                    new XAttribute("ValidType", (int)ValidType),
                    new XAttribute("UserName", UserName ?? string.Empty),
                    new XAttribute("Pwd", Pwd ?? string.Empty));

                xRoot.Add(xNew);
                xRoot.Save(ConfigPath);
            }
            catch (Exception ex)
            {
                // If building the element throws, the root has already been cleared but Save is
                // never reached, so the file on disk keeps its earlier contents.
                Log.WriteLog(string.Format("写入云服务配置异常 原因:{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
