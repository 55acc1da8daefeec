/*
 * Holds the path to the personal insurance data package and a set of lower-layer service ids, read
 * once from PersonelInsuranceConfig.xml under the config directory and written back by SaveConfig.
 * SingleInstance builds the object and runs InitConfig on first access only, so later edits to the
 * file are not picked up by reading the properties. SaveConfig writes the same Configure layout
 * that InitConfig parses, replaces the file through a temporary copy, and then raises
 * ConfigChanged, so subscribers hear of a change only after a successful write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace WelneTro.MAXInfoManageService.Config
{
    public class PersonelInsuranceConfig
    {
        /// <summary>
        /// On first access the instance is created and stored, and then loaded through InitConfig.
        /// Every later access returns that stored instance without reloading.
        /// </summary>
        public static PersonelInsuranceConfig SingleInstance
        {
            get
            {
                if (s_serviceConfig == null)
                {
                    s_serviceConfig = new PersonelInsuranceConfig();
                    s_serviceConfig.InitConfig();
                }
                return s_serviceConfig;
            }
        }

        //默认配置文件名
        private readonly string m_configFileName = "PersonelInsuranceConfig.xml";
        private PersonelInsuranceConfig()
        {
        }


        public string PersonelInsurancePath { get; set; }
        /// <summary>
        /// Holds each id once. InitConfig replaces it with a fresh set, and SaveConfig writes the
        /// ids in the set's enumeration order, which need not match their order in the file.
        /// </summary>
        public HashSet<string> LowlayerServiceGuidSet { get; set;}

        private void InitConfig()
        {
            // The set is created before any check, so it is empty rather than null when the
            // directory or file is missing or cannot be parsed.
            LowlayerServiceGuidSet = new HashSet<string>();
            //得到服务的配置目录
            string serviceConfigPath = PathHelper.GetPath(PathType.Config);
            if (!string.IsNullOrEmpty(serviceConfigPath) && Directory.Exists(serviceConfigPath))
            {
                //加载配置文件
                string configPath = Path.Combine(serviceConfigPath, m_configFileName);
                if (File.Exists(configPath))
                {
                    try
                    {
                        // Load and parse failures land in the catch below and are only logged. Any
                        // value read before the failure, such as PersonelInsurancePath, stays set.
                        XDocument xDoc = XDocument.Load(configPath);
                        XElement xRoot = xDoc.Element("Configure");

                        if (xRoot != null)
                        {
                            if (xRoot.Element("PersonelInsurancePath") != null)
                            {
                                this.PersonelInsurancePath = xRoot.Element("PersonelInsurancePath").Value;
                            }                       
                            //底层服务的组件Id集合
                            if(xRoot.Element("LowlayerServiceGuidSet") != null)
                            {
                                // Only direct Guid children are read. Each one's text becomes an
                                // id, and an id that appears twice in the file is kept once.
                                var guidEles = xRoot.Element("LowlayerServiceGuidSet").Elements("Guid").Select(guid => guid.Value);
                                foreach(var guid in guidEles)
                                {
                                    if(!this.LowlayerServiceGuidSet.Contains(guid))
                                    {
                                        this.LowlayerServiceGuidSet.Add(guid);
                                    }
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Log.WriteLog(string.Format("初始服务配置信息失败, 原因:{0}", ex.Message), LogLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// 将配置保存至配置文件
        /// </summary>
        public void SaveConfig()
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                //申明xml文件的版本和编码信息
                xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlElement xRoot = xmlDocument.CreateElement("Configure");
                xmlDocument.AppendChild(xRoot);
                //个人医疗证数据文件包路径节点
                XmlElement xPersonelInsurancePath = xmlDocument.CreateElement("PersonelInsurancePath");
                xPersonelInsurancePath.InnerText = this.PersonelInsurancePath;
                xRoot.AppendChild(xPersonelInsurancePath);
                //底层服务GuidSet
                 XmlElement xLowlayerServiceGuidSet = xmlDocument.CreateElement("LowlayerServiceGuidSet");
                 // The LowlayerServiceGuidSet element is appended even when the set is null, so a
                 // null set is saved as an empty element and reads back as an empty set.
                 if(this.LowlayerServiceGuidSet != null)
                 {
                     foreach(var guid in this.LowlayerServiceGuidSet)
                     {
                         XmlElement xGuid = xmlDocument.CreateElement("Guid");
                         xGuid.InnerText = guid;
                         xLowlayerServiceGuidSet.AppendChild(xGuid);
                     }
                 }
                 xRoot.AppendChild(xLowlayerServiceGuidSet);

                 string serviceConfigFilePath = PathHelper.GetPath(PathType.Config);
                 if (!Directory.Exists(serviceConfigFilePath))
                 {
                     Directory.CreateDirectory(serviceConfigFilePath);
                 }
                 // The file name matches the one InitConfig reads, so a save followed by a fresh
                 // load round-trips both values.
                 string configFilePath = Path.Combine(serviceConfigFilePath, m_configFileName);
                 // The new file is written completely before it replaces the old one, so if Save
                 // fails, the old file stays on disk.
                 string tempFilePath = configFilePath + ".tmp";
                 xmlDocument.Save(tempFilePath);
                 FileHelper.ReplaceFile(tempFilePath, configFilePath);
                 //每次更新配置之后激发配置更新事件
                 this.OnConfigChanged(EventArgs.Empty);
            }
            catch (System.Exception ex)
            {
                // Any exception is only logged, including one thrown by a ConfigChanged handler
                // after the file was already replaced, so callers get no failure signal.
                Log.WriteLog(string.Format("保存服务配置失败, 原因{0}", ex.Message), LogLevel.Error);
            }
        }


        private static PersonelInsuranceConfig s_serviceConfig = null;
        /// <summary>
        /// Raised on the saving thread after each successful SaveConfig, with this config as the
        /// sender and empty event args.
        /// </summary>
        public event EventHandler<EventArgs> ConfigChanged;

        private void OnConfigChanged(EventArgs e)
        {
            if (this.ConfigChanged != null)
            {
                this.ConfigChanged(this, e);
            }
        }
    }
}
