/*
 * Keeps the persisted IsInit flag in a lazily created singleton backed by InitConfig.xml in the
 * config directory, and loads and saves it through the BaseXmlConfig overrides. ReadConfig takes
 * the flag from the IsInit attribute of an Init element, and WriteConfig replaces the content of
 * the root with that one element; both log and swallow exceptions.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// 首次运行标记：首次启动按系统语言选定界面语言后置 IsInit，此后启动沿用已保存的语言
    /// </summary>
    public class InitConfig : BaseXmlConfig
    {
        static readonly string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.Config), "InitConfig.xml");

        static InitConfig m_Single = null;

        /// <summary>
        /// 单例实例
        /// </summary>
        public static InitConfig Single
        {
            get
            {
                // The instance is created and initialised from ConfigPath, with root name
                // "Config", on first access.
                if (m_Single == null)
                {
                    m_Single = new InitConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 是否已完成首次初始化
        /// </summary>
        public bool IsInit { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                XElement xInit = xRoot.Element("Init");
                bool isInit;
                // A missing element or attribute, or a value that bool.TryParse rejects, leaves
                // IsInit unchanged, which is false on a new instance.
                if (xInit != null && xInit.Attribute("IsInit") != null && bool.TryParse(xInit.Attribute("IsInit").Value, out isInit))
                {
                    IsInit = isInit;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("读取初始化配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // Clearing the root first means the saved file holds only the single Init element,
                // with IsInit written as "true" or "false".
                xRoot.RemoveAll();
                xRoot.Add(new XElement("Init", new XAttribute("IsInit", IsInit)));
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入初始化配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
