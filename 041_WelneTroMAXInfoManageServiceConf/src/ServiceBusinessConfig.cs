/*
 * Holds the service's business settings and payment parameters in one lazily created shared
 * object, loaded from an XML file in the config directory and written back to that same file. The
 * first read of SingleInstance builds the object with built-in defaults, then calls InitConfig.
 * InitConfig overwrites each property whose element is present and parses. SaveConfig writes every
 * property under the same element names to a temporary file, swaps it in, and then raises
 * ConfigChanged. The file is read only on that first access, so in-memory changes reach disk only
 * through SaveConfig.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Selnetix.Comm;
using System.Collections.Generic;
using Selnetix.Comm.Helper;

namespace WelneTro.MAXInfoManageService.Config
{
    /// <summary>
    ///    服务系统配置管理类
    /// </summary>
    public class ServiceBusinessConfig
    {
        /// <summary>
        /// These defaults remain whenever the file, its root, or an element is missing or fails to
        /// parse, because InitConfig assigns a property only after a successful read;
        /// ServiceGuidSet and the payment strings have no default and stay null in that case.
        /// </summary>
        private ServiceBusinessConfig()
        {
            this.MaintenanceFee = 10.0;
            this.OrderCharger = "示例出票方";
            this.GenerateOrderDay = 1;
            this.EndPayLimit = 10;
        }
        #region Instance Members
        private static ServiceBusinessConfig s_serviceConfig = null;
        /// <summary>
        /// 服务系统配置类对象
        /// </summary>
        public static ServiceBusinessConfig SingleInstance
        {
            get
            {
                // The field is assigned before InitConfig runs, so if loading fails, later calls
                // still return this same instance with its defaults and never retry the load.
                if (s_serviceConfig == null)
                {
                    s_serviceConfig = new ServiceBusinessConfig();
                    s_serviceConfig.InitConfig();
                }
                return s_serviceConfig;

            }
        }
        #endregion
        #region Members

        /// <summary>
        /// Both InitConfig and SaveConfig join this name to PathHelper.GetPath(PathType.Config), so
        /// loading and saving address the same file.
        /// </summary>
        private readonly string m_configFileName = "ServiceBusinessConfig.xml";

        /// <summary>
        /// 维护费
        /// </summary>
        public double MaintenanceFee { get; set; }

        /// <summary>
        /// 最后期限
        /// </summary>
        public int EndPayLimit { get; set; }

        //出票人
        public string OrderCharger { get; set; }

        /// <summary>
        /// 提前多少天生成订单
        /// </summary>
        public int GenerateOrderDay { get; set; }

        /// <summary>
        /// 服务类型编号的集合
        /// </summary>
        public HashSet<Guid> ServiceGuidSet { get; set; }

        //微信支付参数

        /// <summary>
        /// 公众账号id
        /// </summary>
        public string WxAPPID { get; set; }

        /// <summary>
        /// 商户号
        /// </summary>
        public string WxMCHID { get; set; }

        /// <summary>
        /// KEY 商户后台设置的密钥
        /// </summary>
        public string WxKEY { get; set; }

        /// <summary>
        /// 公众账号id
        /// </summary>
        public string APPID { get; set; }

        /// <summary>
        /// 商户号
        /// </summary>
        public string MCHID { get; set; }

        /// <summary>
        /// KEY 商户后台设置的密钥
        /// </summary>
        public string KEY { get; set; }

        /// <summary>
        /// 应用密匙
        /// </summary>
        public string APPSeceret { get; set; }

        /// <summary>
        /// 微信支付接收结果回调服务器IP地址，改为本机的IP
        /// </summary>
        public string WxPayNotifyIP { get; set; }

        #endregion
        #region Config

        /// <summary>
        /// Each element under the Configure root is optional and read on its own, so a file holding
        /// only some settings works. The parameterless TryParse overloads follow the current
        /// culture, as do the ToString calls in SaveConfig.
        /// </summary>
        private void InitConfig()
        {
            // 服务配置文件路径
            var serviceConfigPath = PathHelper.GetPath(PathType.Config);

            // A missing directory or file is not treated as an error; the method returns and the
            // constructor defaults stay.
            if (!string.IsNullOrEmpty(serviceConfigPath) && Directory.Exists(serviceConfigPath))
            {
                //服务配置文件全路径
                var configFile = Path.Combine(serviceConfigPath, m_configFileName);

                if (File.Exists(configFile))
                {
                    // Exceptions such as malformed XML are logged, not thrown, so the singleton is
                    // still returned; any property assigned before an exception keeps its new
                    // value.
                    try
                    {
                        var xDoc = XDocument.Load(configFile);
                        var xRoot = xDoc.Element("Configure");
                        if (xRoot != null)
                        {
                            // TryParse puts zero in the out variable on failure, but the property
                            // is set only on success; a value of "abc" leaves MaintenanceFee at
                            // 10.0, not 0.
                            double maintenanceFee = 0;
                            if (xRoot.Element("MaintenanceFee") != null &&
                                    double.TryParse(xRoot.Element("MaintenanceFee").Value, out maintenanceFee))
                            {
                                MaintenanceFee = maintenanceFee;
                            }

                            var endPayLimit = 0;
                            if (xRoot.Element("EndPayLimit") != null &&
                                 int.TryParse(xRoot.Element("EndPayLimit").Value, out endPayLimit))
                            {
                                EndPayLimit = endPayLimit;
                            }

                            // String settings are copied verbatim, so an empty element yields an
                            // empty string rather than the default.
                            if (xRoot.Element("OrderCharger") != null)
                            {
                                OrderCharger = xRoot.Element("OrderCharger").Value;
                            }

                            var generateOrderDay = 0;
                            if (xRoot.Element("GenerateOrderDay") != null && int.TryParse(xRoot.Element("GenerateOrderDay").Value, out generateOrderDay))
                            {
                                GenerateOrderDay = generateOrderDay;
                            }

                            // The set is replaced only when this element exists: an absent element
                            // leaves ServiceGuidSet null, while an empty one yields an empty set.
                            if (xRoot.Element("ServiceGuidSet") != null)
                            {
                                var serviceGuidSetValue = xRoot.Element("ServiceGuidSet").Elements("ServiceGuid").Select(item => item.Value);
                                ServiceGuidSet = new HashSet<Guid>();
                                Guid value;
                                foreach (var item in serviceGuidSetValue)
                                {
                                    // Invalid GUID text is skipped silently and repeats collapse
                                    // in the HashSet; entries A, A and "x" give a set with one
                                    // member.
                                    if (Guid.TryParse(item, out value))
                                    {
                                        ServiceGuidSet.Add(value);
                                    }
                                }
                            }

                            if (xRoot.Element("WxAPPID") != null)
                            {
                                WxAPPID = xRoot.Element("WxAPPID").Value;
                            }

                            if (xRoot.Element("WxMCHID") != null)
                            {
                                WxMCHID = xRoot.Element("WxMCHID").Value;
                            }

                            if (xRoot.Element("WxKEY") != null)
                            {
                                WxKEY = xRoot.Element("WxKEY").Value;
                            }

                            if (xRoot.Element("APPID") != null)
                            {
                                APPID = xRoot.Element("APPID").Value;
                            }



                            if (xRoot.Element("MCHID") != null)
                            {
                                MCHID = xRoot.Element("MCHID").Value;
                            }

                            if (xRoot.Element("KEY") != null)
                            {
                                KEY = xRoot.Element("KEY").Value;
                            }

                            if (xRoot.Element("APPSeceret") != null)
                            {
                                APPSeceret = xRoot.Element("APPSeceret").Value;
                            }

                            if (xRoot.Element("WxPayNotifyIP") != null)
                            {
                                WxPayNotifyIP = xRoot.Element("WxPayNotifyIP").Value;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("初始配置信息失败, 原因:{0}", ex.Message), LogLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig()
        {
            // A fresh document is built from the current properties instead of editing the
            // existing file, so any element this class does not know is dropped on save.
            var doc = new System.Xml.XmlDocument();
            try
            {
                //创建XML头声明
                doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                //创建根节点
                System.Xml.XmlElement root = doc.CreateElement("Configure");
                // The root name and every child name below must match what InitConfig looks up, or
                // the value is ignored on the next load.
                doc.AppendChild(root);


                System.Xml.XmlElement node = doc.CreateElement("MaintenanceFee");
                node.InnerText = MaintenanceFee.ToString();
                root.AppendChild(node);


                node = doc.CreateElement("EndPayLimit");
                node.InnerText = EndPayLimit.ToString();
                root.AppendChild(node);

                node = doc.CreateElement("OrderCharger");
                node.InnerText = OrderCharger;
                root.AppendChild(node);

                node = doc.CreateElement("GenerateOrderDay");
                node.InnerText = GenerateOrderDay.ToString();
                root.AppendChild(node);

                // ServiceGuidSet is written even when the set is null, so after a save and reload
                // the property becomes an empty set rather than null.
                node = doc.CreateElement("ServiceGuidSet");
                if (ServiceGuidSet != null)
                {
                    foreach (Guid item in ServiceGuidSet)
                    {
                        XmlNode itemNode = doc.CreateElement("ServiceGuid");
                        itemNode.InnerText = item.ToString();
                        node.AppendChild(itemNode);
                    }

                }
                root.AppendChild(node);



                node = doc.CreateElement("WxAPPID");
                node.InnerText = WxAPPID;
                root.AppendChild(node);
                node = doc.CreateElement("WxMCHID");
                node.InnerText = WxMCHID;
                root.AppendChild(node);
                node = doc.CreateElement("WxKEY");
                node.InnerText = WxKEY;
                root.AppendChild(node);

                node = doc.CreateElement("APPID");
                node.InnerText = APPID;
                root.AppendChild(node);
                node = doc.CreateElement("MCHID");
                node.InnerText = MCHID;
                root.AppendChild(node);
                node = doc.CreateElement("KEY");
                node.InnerText = KEY;
                root.AppendChild(node);
                node = doc.CreateElement("APPSeceret");
                node.InnerText = APPSeceret;
                root.AppendChild(node);
                node = doc.CreateElement("WxPayNotifyIP");
                node.InnerText = WxPayNotifyIP;
                root.AppendChild(node);

                // Creating the directory lets a first save succeed where InitConfig found no
                // directory and loaded nothing.
                var serviceConfigPath = PathHelper.GetPath(PathType.Config);
                if (!Directory.Exists(serviceConfigPath))
                {
                    Directory.CreateDirectory(serviceConfigPath);
                }
                var fileName = Path.Combine(serviceConfigPath, m_configFileName);
                // Appending ".tmp" keeps the temporary file in the target's directory, for example
                // ServiceBusinessConfig.xml.tmp.
                var tempFileName = fileName + ".tmp";
                doc.Save(tempFileName);
                // The new file is written completely before it replaces the old one, so if
                // Save fails, the old file stays on disk.
                FileHelper.ReplaceFile(tempFileName, fileName);
                // Raised only after the replace, never during the initial load. Handlers run
                // synchronously inside this try, so a handler exception is logged as a save
                // failure even though the file was written.
                OnConfigChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                // The caller gets no signal of failure, and ConfigChanged is not raised when the
                // failure comes before the replace.
                Log.WriteLog(string.Format("保存配置失败, 原因{0}", ex.Message), LogLevel.Error);
            }
        }
        #endregion
        #region Event

        /// <summary>
        /// 配置文件改变事件
        /// </summary>
        public event EventHandler<EventArgs> ConfigChanged;

        /// <summary>
        /// 配置文件改变事件处理
        /// </summary>
        /// <param name="e"></param>
        private void OnConfigChanged(EventArgs e)
        {
            // Handlers run in subscription order on the thread that called SaveConfig, with the
            // singleton as sender.
            if (ConfigChanged != null)
            {
                ConfigChanged(this, e);
            }
        }
        #endregion
    }
}
