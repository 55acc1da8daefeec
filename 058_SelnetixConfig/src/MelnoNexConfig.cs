/*
 * Keeps this service's listen port, an on/off switch and a cache of user password records in one
 * shared instance backed by MelnoNexConfig.xml. Single creates the instance on first access and
 * calls Init with that path and the root name "Config". ReadConfig rebuilds UserInfoDic from the
 * Item children of the Service element, keyed by each Item's MD5 value. WriteConfig writes the
 * port, the switch and every cached record back under a single Service element and then saves the
 * file.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Selnetix.Config
{
    /// <summary>
    /// 大华设备接入配置
    /// </summary>
    public class MelnoNexConfig : BaseXmlConfig
    {
        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "MelnoNexConfig.xml");

        static MelnoNexConfig m_Single = null;

        public MelnoNexConfig()
            : base()
        {
            // The dictionary exists from construction, so callers can add entries before any read.
            UserInfoDic = new Dictionary<string, DHPasswordInfo>();
        }
        /// <summary>
        /// 单例
        /// </summary>
        public static MelnoNexConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MelnoNexConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
  
        /// <summary>
        /// 侦听端口
        /// </summary>
        public int ListenPort { get; set; }

        /// <summary>
        /// 是否使用大华服务接入
        /// </summary>
        public bool UseMelnoNexAbutment { get; set; }

        /// <summary>
        /// 用户密码缓存字典
        /// </summary>
        public Dictionary<string, DHPasswordInfo> UserInfoDic { get; set; }


        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // The dictionary is replaced before the Service check, so reading a file without a
                // Service element still clears the cache left by any earlier read.
                UserInfoDic = new Dictionary<string, DHPasswordInfo>();
                int p;
                bool useAbutment;
                XElement xService = xRoot.Element("Service");

                if (xService == null)
                {
                    return;
                }
                if (xService.Attribute("ListenPort") != null && xService.Attribute("ListenPort").Value != null && int.TryParse(xService.Attribute("ListenPort").Value, out p))
                {
                    ListenPort = p;
                }
                // bool.TryParse ignores case, so "True" and "true" are both accepted. Any other
                // text leaves UseMelnoNexAbutment unchanged.
                if (xService.Attribute("UseMelnoNexAbutment") != null && xService.Attribute("UseMelnoNexAbutment").Value != null && bool.TryParse(xService.Attribute("UseMelnoNexAbutment").Value, out useAbutment))
                {
                    UseMelnoNexAbutment = useAbutment;
                }

                // Only Items that carry all three of Name, Password and MD5 pass the filter. An
                // Item missing any one of them is skipped.
                var xItems = xService.Elements("Item").Where(itemRecord => itemRecord.Attribute("Name") != null && itemRecord.Attribute("Name").Value != null && itemRecord.Attribute("Password") != null && itemRecord.Attribute("Password").Value != null && itemRecord.Attribute("MD5") != null && itemRecord.Attribute("MD5").Value != null);
                // If no Item qualifies, the method returns with the dictionary empty.
                if (xItems== null || xItems.ToList().Count == 0)
                {
                    return;
                }
                string name, password, md5;
                DHPasswordInfo passwordInfo;
                foreach (var item in xItems)
                {
                    name = item.Attribute("Name").Value;
                    password = item.Attribute("Password").Value;
                    md5 = item.Attribute("MD5").Value;

                    // MD5 is the key, so among duplicates the first Item wins. Two Items with MD5
                    // "x" and names A then B leave only A cached.
                    if (!UserInfoDic.ContainsKey(md5))
                    {
                        passwordInfo = new DHPasswordInfo();
                        passwordInfo.Name = name;
                        passwordInfo.Password = password;
                        passwordInfo.MD5 = md5;
                        UserInfoDic.Add(md5, passwordInfo);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("读取大华配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                xRoot.RemoveAll();
                // The bool is written as "true" or "false", which the bool.TryParse call in
                // ReadConfig reads back.
                var xNew = new XElement("Service",
                    new XAttribute("ListenPort", ListenPort),
                    new XAttribute("UseMelnoNexAbutment", UseMelnoNexAbutment)
                    );
                // A null or empty dictionary produces a Service element with no Item children.
                if (UserInfoDic != null && UserInfoDic.Count > 0)
                {                   
                    XElement xItem;
                    foreach (var item in UserInfoDic)
                    {
                        // The attributes come from each record's own fields, not from the
                        // dictionary key. A record is therefore written, and later read back,
                        // under its MD5 property.
                        xItem = new XElement("Item",                     
                        new XAttribute("Name", item.Value.Name),
                        new XAttribute("Password", item.Value.Password),
                        new XAttribute("MD5", item.Value.MD5));

                        xNew.Add(xItem);
                    }
                }
                xRoot.Add(xNew);
                xRoot.Save(ConfigPath);
            }
            catch (Exception ex)
            {
                // A null Name, Password or MD5 makes the XAttribute constructor throw. That
                // exception arrives here after the root was cleared and before Save, so the file
                // keeps its earlier contents.
                Log.WriteLog(string.Format("写入大华配置异常 原因:{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
