/*
 * Stores the name of an application to be monitored and a monitoring interval in a shared instance
 * backed by WatchDogConfig.xml. Single creates the instance on first access and calls Init with
 * that path and the root name "Config". ReadConfig reads both values from the root's WatchDog
 * element. WriteConfig rewrites that element and saves the file.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.IO;
using System.Xml.Linq;

namespace Selnetix.Config
{
    public class WatchDogConfig : BaseXmlConfig
    {
        public string MonitoredApplicationName { get; set; }
        public int MonitoringInterval { get; set; }

        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "WatchDogConfig.xml");

        static WatchDogConfig m_Single = null;

        public static WatchDogConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new WatchDogConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                XElement xWatchDog = xRoot.Element("WatchDog");

                // Without a WatchDog element both properties keep their earlier values, which are
                // a null name and an interval of 0 on a fresh instance.
                if (xWatchDog == null)
                {
                    return;
                }
                if (xWatchDog.Attribute("MonitoredApplicationName") != null && xWatchDog.Attribute("MonitoredApplicationName").Value != null)
                {

                    MonitoredApplicationName = xWatchDog.Attribute("MonitoredApplicationName").Value;
                }
                int interval;
                // The interval must be a plain integer. A value such as "5s" fails int.TryParse
                // and leaves MonitoringInterval unchanged.
                if (xWatchDog.Attribute("MonitoringInterval") != null && xWatchDog.Attribute("MonitoringInterval").Value != null && int.TryParse(xWatchDog.Attribute("MonitoringInterval").Value, out interval))
                {
                      
                    MonitoringInterval = interval;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("读取看门狗配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                xRoot.RemoveAll();

                // The name is passed without a null fallback, so a null MonitoredApplicationName
                // makes XAttribute throw. That exception is logged after the root was cleared, and
                // Save is skipped.
                XElement xNew = new XElement("WatchDog",
                    new XAttribute("MonitoredApplicationName", MonitoredApplicationName),
                    new XAttribute("MonitoringInterval", MonitoringInterval));

                xRoot.Add(xNew);
                xRoot.Save(ConfigPath);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入看门狗配置异常 原因:{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
