/*
 * Loads and saves the application's language settings from LanguageConfig.xml in the config
 * directory through a lazily created singleton. The Single getter creates the instance and its
 * empty LanguageList, then hands the path to the inherited Init. ReadConfig fills LanguageList
 * from the Language elements under LanguageList and picks as CurrentRecord the first record whose
 * key equals the CurrentLanguage attribute. WriteConfig rebuilds the root from the list and saves
 * it to the same path. Both methods log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
namespace Selnetix.Language
{
    public class LanguageConfig:BaseXmlConfig
    {
        /// <summary>
        /// Resolved once per instance when it is constructed, and WriteConfig saves to this same
        /// path.
        /// </summary>
        readonly string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.Config),"LanguageConfig.xml");

        /// <summary>
        /// 获取当前所在的多语言实例
        /// </summary>
        public LanguageRecord CurrentRecord { get; internal set; }

        /// <summary>
        /// 配置文件的集合
        /// </summary>
        public List<LanguageRecord> LanguageList { get; private set; }

        /// <summary>
        /// 默认多语言信息
        /// </summary>
        public LanguageType CurrentLanguage { get; set; }

        static LanguageConfig m_Single = null;
        /// <summary>
        /// 单例实例
        /// </summary>
        public static LanguageConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LanguageConfig();
                    // The list must exist before Init, because ReadConfig adds to it without
                    // creating it.
                    m_Single.LanguageList = new List<LanguageRecord>();
                    m_Single.Init(m_Single.ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                //读取多语言配置
                XElement xLanguageList = xRoot.Element("LanguageList");
                if (xLanguageList == null)
                {
                    return;
                }

                int intTemp;
                // Both the keys and CurrentLanguage are stored as integers, with ZH_CN as 0 and
                // EN_US as 1. A missing or non-numeric attribute throws here, so the catch below
                // logs it and the list stays empty. An integer outside the enum is cast without a
                // check.
                LanguageType currentLanguage = (LanguageType)int.Parse(xLanguageList.Attribute("CurrentLanguage").Value.Trim());
                this.CurrentLanguage = currentLanguage;

                //读取子节点
                var xLanguages = xLanguageList.Elements("Language").Where(language => language.Attribute("key") != null &&
                                                                                      language.Attribute("key").Value !=
                                                                                      null &&
                                                                                      language.Attribute("value") != null &&
                                                                                      language.Attribute("value").Value != null
                                                                         );
                // Returning here leaves CurrentRecord unset even though CurrentLanguage is already
                // assigned.
                if (xLanguages == null || xLanguages.ToList().Count <= 0)
                {
                    return;
                }

                foreach (var xLanguage in xLanguages)
                {
                    // Entries whose key is not an integer are skipped, and duplicate keys are all
                    // added.
                    if (int.TryParse(xLanguage.Attribute("key").Value.Trim(), out intTemp))
                    {
                        LanguageRecord tmpLR = new LanguageRecord(((LanguageType)intTemp),
                            xLanguage.Attribute("value").Value);
                        this.LanguageList.Add(tmpLR);
                    }
                }

                //设置当前默认多语言
                if (this.LanguageList.Count > 0)
                {
                    // Find returns the first record with that key. When there is none,
                    // CurrentRecord keeps its earlier value, which is null on first load.
                    var tmpCurrentRecord = this.LanguageList.Find(c => c.Key == currentLanguage);
                    if (tmpCurrentRecord != null)
                    {
                        this.CurrentRecord = tmpCurrentRecord;
                    }
                }
                
                

            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载多语言配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 赋值给配置文件
        /// </summary>
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll drops the root's attributes and children, so the saved file holds only
                // what is rebuilt below.
                xRoot.RemoveAll();
                // With an empty list the root is cleared in memory, but nothing is saved.
                if (this.LanguageList != null && this.LanguageList.Count > 0)
                {
                    XElement xLanguageList = new XElement("LanguageList", new XAttribute("CurrentLanguage",
                        ((int)CurrentLanguage)));

                    foreach (var tmpLR in LanguageList)
                    {
                        // For example, a record (EN_US, "English") becomes a Language element with
                        // key 1 and value English.
                        XElement xLanguage = new XElement("Language", 
                            new XAttribute ("key",(int)tmpLR.Key),
                            new XAttribute("value",tmpLR.Value)
                            );
                        xLanguageList.Add(xLanguage);
                    }
                    xRoot.Add(xLanguageList);
                    xRoot.Save(ConfigPath);
                }

            }
            catch (Exception ex)
            {
                // As in ReadConfig, the error is logged and not rethrown, so callers cannot tell
                // that a save failed.
                Log.WriteLog(string.Format("保存多语言配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

    }
}
