/*
 * Stores remembered login accounts in LoginInfoConfig.xml beside the application. The root Config
 * element holds the last login id and the remember-password flag as attributes, with one Login
 * child per account. A lazily created single instance is initialised on first access. ReadConfig
 * rebuilds the account list from the root element, and WriteConfig rewrites the root from the
 * current values.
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
    /// 登录账号记录
    /// </summary>
    public class LoginInfoRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 账号ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 账号名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 记住的密码（以 EncryptDecryptHelper 加密保存）
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// 登录账号配置 (LoginInfoConfig.xml: &lt;Config LastLoginID="" RememberPwd=""&gt;&lt;Login ID="" Name="" Password="" /&gt;&lt;/Config&gt;)
    /// </summary>
    public class LoginInfoConfig : BaseXmlConfig
    {
        private static LoginInfoConfig m_Single;

        /// <summary>
        /// 单例登录账号配置
        /// </summary>
        public static LoginInfoConfig Single
        {
            get
            {
                // Created and initialised with the file path and the root name Config on the first
                // read; later reads return the same object.
                if (m_Single == null)
                {
                    m_Single = new LoginInfoConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "LoginInfoConfig.xml");

        /// <summary>
        /// 登录过的账号
        /// </summary>
        public List<LoginInfoRecord> LoginInfoList { get; set; }

        /// <summary>
        /// 上次登录的账号ID
        /// </summary>
        public int LastLoginID { get; set; }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool RememberPwd { get; set; }

        /// <summary>
        /// 按名称删除账号并保存
        /// </summary>
        /// <param name="name">账号名称</param>
        public void RemoveLoginInfo(string name)
        {
            // RemoveAll drops every account with exactly this name and returns how many were
            // removed. The file is saved only when that count is above zero, and a null list saves
            // nothing.
            if (LoginInfoList != null && LoginInfoList.RemoveAll(c => c.Name == name) > 0)
            {
                SaveConfig();
            }
        }

        protected override void ReadConfig(XElement xRoot)
        {
            // A fresh list before parsing, so entries from an earlier read never linger, and a
            // parse error keeps the entries read up to that point.
            LoginInfoList = new List<LoginInfoRecord>();
            try
            {
                int value;
                bool flag;
                // A missing or unparsable attribute leaves the current LastLoginID unchanged.
                if (xRoot.Attribute("LastLoginID") != null && int.TryParse(xRoot.Attribute("LastLoginID").Value, out value))
                {
                    LastLoginID = value;
                }
                if (xRoot.Attribute("RememberPwd") != null && bool.TryParse(xRoot.Attribute("RememberPwd").Value, out flag))
                {
                    RememberPwd = flag;
                }
                foreach (XElement xLogin in xRoot.Elements("Login"))
                {
                    // When ID is missing or not a number, TryParse sets value to 0, so that
                    // account gets ID 0.
                    int.TryParse(xLogin.Attribute("ID") != null ? xLogin.Attribute("ID").Value : null, out value);
                    LoginInfoList.Add(new LoginInfoRecord
                    {
                        ID = value,
                        Name = xLogin.Attribute("Name") != null ? xLogin.Attribute("Name").Value : string.Empty,
                        Password = xLogin.Attribute("Password") != null ? xLogin.Attribute("Password").Value : string.Empty
                    });
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("读取登录账号配置失败 原因：{0}", e.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            // RemoveAll clears both attributes and children, so the element is rebuilt entirely
            // from the current properties.
            xRoot.RemoveAll();
            xRoot.SetAttributeValue("LastLoginID", LastLoginID);
            // Written through XmlConvert as true or false, which bool.TryParse in ReadConfig reads
            // back.
            xRoot.SetAttributeValue("RememberPwd", RememberPwd);
            if (LoginInfoList != null)
            {
                foreach (LoginInfoRecord record in LoginInfoList)
                {
                    xRoot.Add(new XElement("Login",
                        new XAttribute("ID", record.ID),
                        new XAttribute("Name", record.Name ?? string.Empty),
                        new XAttribute("Password", record.Password ?? string.Empty)));
                }
            }
        }
    }
}
