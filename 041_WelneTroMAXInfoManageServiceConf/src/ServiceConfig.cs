/*
 * Holds the service's runtime settings (listening port, station id, database connection values and
 * the address of the management-side scheduling service) and writes them to ServiceConfig.xml in
 * the config directory. GetServiceConfig hands out one shared instance: it creates the instance
 * with defaults on the first call and calls InitConfig on every call. SaveServiceConfig builds the
 * whole XML tree from the current properties, writes it to a temporary file, swaps that file in
 * with FileHelper.ReplaceFile, and then raises ConfigUpdated. ListeningConfig and DataBaseConfig
 * are plain value holders whose parameterless constructors supply the defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace WelneTro.MAXInfoManageService.Config
{
    /// <summary>
    /// 服务相关配置
    /// </summary>
    public class ServiceConfig
    {
        /// <summary>
        /// Raised synchronously after each successful save. The null-conditional call skips it when
        /// there are no subscribers.
        /// </summary>
        public event EventHandler<EventArgs> ConfigUpdated;
        private void OnConfigUpdated(EventArgs e)
        {
            this.ConfigUpdated?.Invoke(this, e);
        }

        //默认配置文件名
        private readonly string m_configFileName = "ServiceConfig.xml";
        /// <summary>
        /// The constructor is private, so instances come only from GetServiceConfig.
        /// SaveServiceConfig dereferences DataBaseConfig and ListeningConfig directly, so both are
        /// created here.
        /// </summary>
        private ServiceConfig()
        {
            this.HasInited = false;
            this.DataBaseConfig = new DataBaseConfig();
            this.ListeningConfig = new ListeningConfig();
            this.MCServiceIP = "127.0.0.1";
            this.MCServicePort = 21580;
        }

        /// <summary>
        /// 返回数据库的连接配置
        /// </summary>
        public DataBaseConfig DataBaseConfig { get; private set; }

        /// <summary>
        /// 返回监听端口配置
        /// </summary>
        public ListeningConfig ListeningConfig { get; private set; }

        /// <summary>
        /// Saved under the element name WorkStationID, directly beneath the Configure root.
        /// </summary>
        public int WorkStaionID { get; set; }

        /// <summary>
        /// 是否已加载配置文件
        /// </summary>
        public bool HasInited { get; private set; }

        /// <summary>
        /// 管理端调度服务的域名
        /// </summary>
        public string MCServiceIP { get; set; }

        /// <summary>
        /// 管理端调度服务的端口
        /// </summary>
        public int MCServicePort { get; set; }

        private void InitConfig()
        {
        }

        public void SaveServiceConfig()
        {
            //保存配置到文件
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                //申明xml文件的版本和编码信息
                xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
                // In the saved layout, Configure holds Listen/Port, WorkStationID, DataBase with
                // its connection children, and MCService with its address and port. The variables
                // child and subChild are reused for the current group and for the element being
                // filled.
                XmlElement config = xmlDocument.CreateElement("Configure");
                xmlDocument.AppendChild(config);
                XmlElement child = null;
                XmlElement subChild = null;
                //监听服务端口配置
                child = xmlDocument.CreateElement("Listen");
                config.AppendChild(child);
                subChild = xmlDocument.CreateElement("Port");
                subChild.InnerText = this.ListeningConfig.Port.ToString();
                child.AppendChild(subChild);

                //记录站别ID
                subChild = xmlDocument.CreateElement("WorkStationID");
                subChild.InnerText = this.WorkStaionID.ToString();
                config.AppendChild(subChild);




                //数据服务器配置节点
                subChild = xmlDocument.CreateElement("DataBase");
                config.AppendChild(subChild);
                child = subChild;
                subChild = xmlDocument.CreateElement("Server");
                subChild.InnerText = this.DataBaseConfig.Server;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("DataBaseName");
                subChild.InnerText = this.DataBaseConfig.DataBaseName;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("DataBaseName2");
                subChild.InnerText = this.DataBaseConfig.DataBaseName2;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("DataBaseName3");
                subChild.InnerText = this.DataBaseConfig.DataBaseName3;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("LOGDBName");
                subChild.InnerText = this.DataBaseConfig.LOGDBName;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("CustomerServiceDBName");
                subChild.InnerText = this.DataBaseConfig.CustomerServiceDBName;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("IsSQLLoginMethod");
                // bool.ToString writes "True" or "False", and TrustedConnection below is stored
                // the same way.
                subChild.InnerText = this.DataBaseConfig.IsSQLLoginMethod.ToString();
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("UserName");
                subChild.InnerText = this.DataBaseConfig.UserName;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("Password");
                // Only the database password is encrypted; every other value in the file is stored
                // as plain text.
                subChild.InnerText = EncryptDecryptHelper.Encrypt(this.DataBaseConfig.Password);
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("TrustedConnection");
                subChild.InnerText = this.DataBaseConfig.TrustedConnection.ToString();
                child.AppendChild(subChild);

                //管理端调度服务 
                subChild = xmlDocument.CreateElement("MCService");
                config.AppendChild(subChild);
                child = subChild;
                subChild = xmlDocument.CreateElement("MCServiceIP");
                subChild.InnerText = this.MCServiceIP;
                child.AppendChild(subChild);
                subChild = xmlDocument.CreateElement("MCServicePort");
                subChild.InnerText = this.MCServicePort.ToString();
                child.AppendChild(subChild);

                // The directory is created if it is absent, so the first save on a fresh install
                // can succeed.
                string serviceConfigFilePath = PathHelper.GetPath(PathType.Config);
                if (!Directory.Exists(serviceConfigFilePath))
                 {
                     Directory.CreateDirectory(serviceConfigFilePath);
                 }

                string configFilePath = Path.Combine(serviceConfigFilePath, m_configFileName);
                // The new file is written completely before it replaces the old one, so if Save
                // fails, the old file stays on disk.
                string tempFilePath = configFilePath + ".tmp";
                // The using block closes the stream before ReplaceFile runs, so the temporary file
                // is complete and no longer held open when it is moved into place.
                using (FileStream configStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
                {
                    xmlDocument.Save(configStream);
                }
                FileHelper.ReplaceFile(tempFilePath, configFilePath);
                //每次更新配置之后激发配置更新事件
                this.OnConfigUpdated(EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Debug.WriteLine has an effect only in builds with DEBUG defined. In other builds
                // a failed save passes silently and the caller cannot tell, and this includes a
                // failure thrown by a ConfigUpdated handler.
                Debug.WriteLine(string.Format("保存服务配置失败, 原因{0}", ex.Message));
            }
        }

        private static ServiceConfig m_serviceConfig = null;
        /// <summary>
        /// A new instance is published to m_serviceConfig only after its InitConfig returns. Each
        /// later call runs InitConfig again on the existing instance before returning it.
        /// </summary>
        public static ServiceConfig GetServiceConfig()
        {
            if (m_serviceConfig == null)
            {
                ServiceConfig newOne = new ServiceConfig();
                newOne.InitConfig();
                m_serviceConfig = newOne;
            }
            else
            {
                m_serviceConfig.InitConfig();
            }
            return m_serviceConfig;
        }
    }

    /// <summary>
    /// 服务监听相关的配置
    /// </summary>
    public class ListeningConfig
    {
        /// <summary>
        /// Chains to the parameterless constructor, so the default port is set first and then
        /// overwritten by the given port.
        /// </summary>
        public ListeningConfig(int port)
            : this()
        {
            this.Port = port;
        }
        public ListeningConfig()
        {
            this.Port = 12528;
        }
        public int Port { get; set; }
    }

    /// <summary>
    /// 数据库相关的配置
    /// </summary>
    public class DataBaseConfig
    {
        /// <summary>
        /// Runs the parameterless constructor first and then overwrites the eight given values.
        /// LOGDBName and CustomerServiceDBName are not parameters, so they stay as that constructor
        /// left them.
        /// </summary>
        public DataBaseConfig(string server, string dataBaseName, string dataBaseName2, string dataBaseName3,
            bool sqlLoginMethod, string userName, string password, bool trustedConnection)
            : this()
        {
            this.Server = server;
            this.DataBaseName = dataBaseName;
            this.DataBaseName2 = dataBaseName2;
            this.DataBaseName3 = dataBaseName3;
            this.IsSQLLoginMethod = sqlLoginMethod;
            this.UserName = userName;
            this.Password = password;
            this.TrustedConnection = trustedConnection;
        }
        /// <summary>
        /// The defaults are TrustedConnection true and IsSQLLoginMethod false. DataBaseName3,
        /// LOGDBName and CustomerServiceDBName are not assigned here, so they start as null.
        /// </summary>
        public DataBaseConfig()
        {
            this.Server = "";
            this.DataBaseName = "";
            this.DataBaseName2 = "";
            this.IsSQLLoginMethod = false;
            this.UserName = "sa";
            this.Password = "";
            this.TrustedConnection = true;
        }

        public string Server { get; set; }

        public string DataBaseName { get; set; }

        public string DataBaseName2 { get; set; }

        public string DataBaseName3 { get; set; }

        public string LOGDBName { get; set; }

        public string CustomerServiceDBName { get; set; }

        public bool IsSQLLoginMethod { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public bool TrustedConnection { get; set; }
    }
}
