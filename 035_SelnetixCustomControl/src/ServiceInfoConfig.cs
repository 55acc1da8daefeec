/*
 * Keeps the list of login servers (name, address, port) and the name last used, backed by
 * ServiceInfoConfig.xml in the start-up folder. One shared instance is created on first use of
 * Single, which passes the file path and the root element name to BaseXmlConfig.Init. ReadConfig
 * fills ServiceInfoList and LastServiceName from the root element, and WriteConfig rebuilds the
 * root from them. RemoveServiceInfo changes the list and then calls SaveConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 服务器地址记录
    /// </summary>
    public class ServiceInfoRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 服务名称（唯一）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 服务IP地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 服务端口
        /// </summary>
        public int Port { get; set; }
    }

    /// <summary>
    /// 登录服务器地址配置 (ServiceInfoConfig.xml: &lt;Config LastServiceName=""&gt;&lt;Service Name="" Address="" Port="" /&gt;&lt;/Config&gt;)
    /// </summary>
    public class ServiceInfoConfig : BaseXmlConfig
    {
        /// <summary>
        /// Stays null until Single is first read.
        /// </summary>
        private static ServiceInfoConfig m_Single;

        /// <summary>
        /// 单例服务器地址配置
        /// </summary>
        public static ServiceInfoConfig Single
        {
            get
            {
                // The first read creates the instance and calls Init with root "Config"; every
                // later read returns that same object.
                if (m_Single == null)
                {
                    m_Single = new ServiceInfoConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Static initializers finish before the Single getter can run, so this path is set when
        /// Init receives it.
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "ServiceInfoConfig.xml");

        /// <summary>
        /// 服务器地址列表
        /// </summary>
        public List<ServiceInfoRecord> ServiceInfoList { get; set; }

        /// <summary>
        /// 上次登录的服务名称
        /// </summary>
        public string LastServiceName { get; set; }

        /// <summary>
        /// 按名称删除服务器地址并保存
        /// </summary>
        /// <param name="name">服务名称</param>
        public void RemoveServiceInfo(string name)
        {
            // RemoveAll drops every record with that exact name, duplicates included, and the file
            // is written only if at least one was removed; a null list or no match writes nothing.
            if (ServiceInfoList != null && ServiceInfoList.RemoveAll(c => c.Name == name) > 0)
            {
                SaveConfig();
            }
        }

        protected override void ReadConfig(XElement xRoot)
        {
            // The list is created before the try, so after a parse error it still exists and holds
            // the records read before the failure.
            ServiceInfoList = new List<ServiceInfoRecord>();
            try
            {
                // A missing attribute gives an empty name rather than null.
                LastServiceName = xRoot.Attribute("LastServiceName") != null ? xRoot.Attribute("LastServiceName").Value : string.Empty;
                foreach (XElement xService in xRoot.Elements("Service"))
                {
                    int port;
                    // A missing or non-numeric Port leaves port at 0 and the record is still
                    // added, e.g. Port="abc" gives Port 0.
                    int.TryParse(xService.Attribute("Port") != null ? xService.Attribute("Port").Value : null, out port);
                    ServiceInfoList.Add(new ServiceInfoRecord
                    {
                        Name = xService.Attribute("Name") != null ? xService.Attribute("Name").Value : string.Empty,
                        Address = xService.Attribute("Address") != null ? xService.Attribute("Address").Value : string.Empty,
                        Port = port
                    });
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a bad file yields a partial or empty list instead of
                // an exception.
                Log.WriteLog(string.Format("读取服务器地址配置失败 原因：{0}", e.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            // RemoveAll clears both attributes and child elements, so old Service entries are not
            // kept beside the new ones.
            xRoot.RemoveAll();
            // Null is written as an empty attribute, which ReadConfig reads back as an empty
            // string.
            xRoot.SetAttributeValue("LastServiceName", LastServiceName ?? string.Empty);
            if (ServiceInfoList != null)
            {
                foreach (ServiceInfoRecord record in ServiceInfoList)
                {
                    // One Service element per record in list order; null name or address is
                    // written as empty and Port as its decimal text.
                    xRoot.Add(new XElement("Service",
                        new XAttribute("Name", record.Name ?? string.Empty),
                        new XAttribute("Address", record.Address ?? string.Empty),
                        new XAttribute("Port", record.Port)));
                }
            }
        }
    }
}
