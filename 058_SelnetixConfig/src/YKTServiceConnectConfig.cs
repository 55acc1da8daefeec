/*
 * Holds the cloud connection and service identity settings kept in YKTServiceConnectConfig.xml
 * under the startup path. The Single getter creates the instance on first use and passes the path
 * and root name "Config" to the base Init. ReadConfig takes the IP, the ports and ParentID from a
 * Connect element and the identity strings from an Info element. WriteConfig rebuilds the root
 * with just those two elements and saves it to the same path, so the two methods agree on where
 * each attribute lives.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.IO;
using System.Xml.Linq;
using Selnetix.DataBase;

namespace Selnetix.Config
{
    /// <summary>
    /// 一卡通服务连接配置管理
    /// </summary>
    public class YKTServiceConnectConfig : BaseXmlConfig
    {
        #region 提供属性外部赋值
        #region 静态字段、属性

        /// <summary>
        /// Stays null until the first read of Single creates and initialises the instance.
        /// </summary>
        private static YKTServiceConnectConfig m_Single;
        /// <summary>
        /// 单例一卡通服务连接配置管理对象
        /// </summary>
        /// <remarks>
        /// YKTServiceConnectConfig.Single.CloudIP;
        /// YKTServiceConnectConfig.Single.CloudPort; 
        /// </remarks>
        public static YKTServiceConnectConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new YKTServiceConnectConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.ExecutingPath), "YKTServiceConnectConfig.xml");

        /// <summary>
        /// 云中间件IP
        /// </summary>
        public string CloudIP { get; set; }
        /// <summary>
        /// 云中间件端口
        /// </summary>
        public int CloudPort { get; set; }

        /// <summary>
        /// 一卡通监听端口
        /// </summary>
        public int ListenPort { get; set; }

        /// <summary>
        /// 一卡通服务号
        /// </summary>
        public string ServiceGuid { get; set; }

        /// <summary>
        /// 一卡通服务名
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// 个体名称
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 地址编码
        /// </summary>
        public string AddressCode { get; set; }

        /// <summary>
        /// 父一卡通服务系统ID
        /// </summary>
        public int ParentID { get; set; }
        #endregion
        #endregion

        #region 内置实现功能块
        /// <summary>
        /// 读取配置XML节点内容并将其反序列化为相应的属性值
        /// </summary>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                XElement xCloudConnect = xRoot.Element("Connect");
                XElement xInfo = xRoot.Element("Info");

                // Without a Connect element, nothing is read at all, including the Info values.
                if (xCloudConnect == null)
                {
                    return;
                }
                // Each attribute is applied only when present, so an absent attribute keeps the
                // value loaded earlier or the property default.
                if (xCloudConnect.Attribute("CloudIP") != null && xCloudConnect.Attribute("CloudIP").Value != null)
                {
                    this.CloudIP = xCloudConnect.Attribute("CloudIP").Value;
                }

                int iSet;

                // A port that is absent or not an integer keeps its previous value. For example,
                // "80a" leaves CloudPort unchanged.
                if (xCloudConnect.Attribute("CloudPort") != null && xCloudConnect.Attribute("CloudPort").Value != null && int.TryParse(xCloudConnect.Attribute("CloudPort").Value, out iSet))
                {
                    this.CloudPort = iSet;
                }
                if (xCloudConnect.Attribute("ListenPort") != null && xCloudConnect.Attribute("ListenPort").Value != null && int.TryParse(xCloudConnect.Attribute("ListenPort").Value, out iSet))
                {
                    this.ListenPort = iSet;
                }


                if (xInfo.Attribute("ServiceGuid") != null && xInfo.Attribute("ServiceGuid").Value != null)
                {
                    this.ServiceGuid = xInfo.Attribute("ServiceGuid").Value;
                }
                if (xInfo.Attribute("ServiceName") != null && xInfo.Attribute("ServiceName").Value != null)
                {
                    this.ServiceName = xInfo.Attribute("ServiceName").Value;
                }
                if (xInfo.Attribute("PersonName") != null && xInfo.Attribute("PersonName").Value != null)
                {
                    this.PersonName = xInfo.Attribute("PersonName").Value;
                }
                if (xInfo.Attribute("Phone") != null && xInfo.Attribute("Phone").Value != null)
                {
                    this.Phone = xInfo.Attribute("Phone").Value;
                }
                if (xInfo.Attribute("Address") != null && xInfo.Attribute("Address").Value != null)
                {
                    this.Address = xInfo.Attribute("Address").Value;
                }

                if (xInfo.Attribute("AddressCode") != null && xInfo.Attribute("AddressCode").Value != null)
                {
                    this.AddressCode = xInfo.Attribute("AddressCode").Value;
                }

                // ParentID is read from Connect, not Info, matching where WriteConfig puts it.
                if (xCloudConnect.Attribute("ParentID") != null && xCloudConnect.Attribute("ParentID").Value != null && int.TryParse(xCloudConnect.Attribute("ParentID").Value, out iSet))
                {
                    this.ParentID = iSet;
                }
            }
            catch (Exception e)
            {
                // Any values assigned before the exception stay applied, so a failed read can
                // leave the object partly updated.
                Log.WriteLog(string.Format("读取一卡通服务连接配置失败 原因：{0}", e.Message));

            }

        }

        /// <summary>
        /// 序列化配置对象并将其写入XML节点内容
        /// </summary>
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll discards every other element and attribute of the root, so content
                // added to the file by hand does not survive a save.
                xRoot.RemoveAll();

                // A null string property is written as an empty string, so the XAttribute
                // constructor does not throw after the root has been cleared.
                XElement xCloudConnect = new XElement("Connect",
                    new XAttribute("CloudIP", this.CloudIP ?? string.Empty),
                    new XAttribute("CloudPort", this.CloudPort),
                    new XAttribute("ListenPort", this.ListenPort),
                    new XAttribute("ParentID", this.ParentID));

                // Every identity string goes into Info. The numeric values all sit on Connect.
                XElement xInfo = new XElement("Info",
                    new XAttribute("ServiceGuid", this.ServiceGuid ?? string.Empty),
                    new XAttribute("ServiceName", this.ServiceName ?? string.Empty),
                    new XAttribute("PersonName", this.PersonName ?? string.Empty),
                    new XAttribute("Phone", this.Phone ?? string.Empty),
                    new XAttribute("Address", this.Address ?? string.Empty),
                    new XAttribute("AddressCode", this.AddressCode ?? string.Empty));


                xRoot.Add(xCloudConnect);
                xRoot.Add(xInfo);

                // The document is saved to the same ConfigPath it was read from. A failure is
                // logged and the in-memory values stay unchanged.
                xRoot.Save(ConfigPath);
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("写入一卡通服务连接配置异常 原因:{0}", e.Message));
            }
        }
        #endregion
    }
}
