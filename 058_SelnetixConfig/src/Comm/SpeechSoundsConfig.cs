/*
 * Loads a list of speech announcement entries from SpeechSoundsConfig.xml in the executing path
 * and shares it through one lazily created instance. The Single getter builds the object and
 * passes the path and the root name "Config" to the base Init. ReadConfig receives the root
 * element, rebuilds SoundsInfoList from its Item children, runs each text through LanguageManager
 * and parses the numeric flags. Writing is passed straight to the base class.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.Linq;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Language;

namespace Selnetix.Config.Comm
{
    ///<summary>
    ///语音播报配置类
    ///</summary>
    public class SpeechSoundsConfig : BaseXmlConfig
    {
        /// <summary>
        /// Stays null until the first read of Single creates and initialises the instance.
        /// </summary>
        private static SpeechSoundsConfig m_Single;

        /// <summary>
        /// 单例语音播报配置管理对象
        /// </summary>
        public static SpeechSoundsConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SpeechSoundsConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "SpeechSoundsConfig.xml");

        /// <summary>
        /// 语音播报列表信息
        /// </summary>
        public List<SpeechSoundsInfo> SoundsInfoList { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                //语音播报列表信息
                SoundsInfoList = new List<SpeechSoundsInfo>();

                SpeechSoundsInfo info;

                // An Item missing any one of the four attributes is dropped whole rather than
                // producing a partial entry.
                IEnumerable<XElement> allItem = from item in xRoot.Elements("Item")
                                      where item.Attribute("Content") != null && item.Attribute("Content").Value != null &&
                                            item.Attribute("Description") != null && item.Attribute("Description").Value != null &&
                                            item.Attribute("Open") != null && item.Attribute("Open").Value != null &&
                                            item.Attribute("Mode") != null && item.Attribute("Mode").Value != null
                                      select item;
                // An empty result leaves SoundsInfoList as an empty list, not null.
                if (allItem != null && allItem.ToList().Count > 0)
                {
                    int i;
                    foreach (XElement item in allItem)
                    {
                        info = new SpeechSoundsInfo();
                        info.Content = LanguageManager.GetString(item.Attribute("Content").Value);
                        info.Description = LanguageManager.GetString(item.Attribute("Description").Value);
                        // Text that is not an integer leaves IsOpen false. Any non-zero integer,
                        // for example "2", counts as enabled.
                        if (int.TryParse(item.Attribute("Open").Value, out i))
                            info.IsOpen = i != 0;
                        // The cast does no range check, so "7" becomes (SpeechSoundsMode)7 whether
                        // or not such a member is declared. Unparsable text leaves the enum
                        // default.
                        if (int.TryParse(item.Attribute("Mode").Value, out i))
                            info.Mode = (SpeechSoundsMode)i;

                        SoundsInfoList.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception, SoundsInfoList keeps the entries added before the failure.
                Log.WriteLog(string.Format("读取服务配置失败 原因：{0}", ex.Message));
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            base.WriteConfig(xRoot);
        }
    }
}
