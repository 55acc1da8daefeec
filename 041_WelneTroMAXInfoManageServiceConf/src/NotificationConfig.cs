/*
 * Keeps one process-wide e-mail sender setting, loaded from and written to NotificationConfig.xml
 * in the config directory through the BaseXmlConfig hooks. The constructor builds an EMailConfig
 * of defaults, then hands the file path and the name "Config" to Init. ReadConfig copies any
 * EMailConfig values it finds into that object, and WriteConfig rebuilds the root element from it.
 * The password is the one value that passes through EncryptDecryptHelper in both directions.
 */
using System.Xml.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace WelneTro.MAXInfoManageService.Config
{
    public class NotificationConfig : BaseXmlConfig
    {
        private static NotificationConfig s_notificationConfig;
        /// <summary>
        /// The instance is created lazily on the first read, and every later read returns the same
        /// instance, so all callers share one EMailConfig.
        /// </summary>
        public static NotificationConfig SingleInstance
        {
            get
            {
                if (s_notificationConfig == null)
                {
                    s_notificationConfig = new NotificationConfig();
                }
                return s_notificationConfig;
            }
        }
    
        private NotificationConfig()
        {
            string sConfigFileName = Path.Combine(PathHelper.GetPath(PathType.Config), "NotificationConfig.xml");
            // ReadConfig and WriteConfig dereference EMailConfigItem without a null check, so it
            // is assigned before Init is called.
            this.EMailConfigItem = new EMailConfig();
            this.Init(sConfigFileName, "Config");
        }

        protected override void WriteConfig(XElement xRoot)
        {
            if (xRoot != null)
            {
                // RemoveAll drops every child and attribute of the root, so repeated writes
                // replace the EMailConfig element instead of adding a second one.
                xRoot.RemoveAll();

                XElement configNode = new XElement("EMailConfig");
                xRoot.Add(configNode);
                // SetElementValue creates the child element if it is absent, but a null value
                // removes the element instead, so a null address leaves no FromEMailAddress
                // element.
                configNode.SetElementValue("SMTPType", this.EMailConfigItem.SMTPType);
                configNode.SetElementValue("FromEMailAddress", this.EMailConfigItem.FromEMailAddress);
                // Only the password is stored encrypted; ReadConfig must decrypt with the matching
                // EncryptDecryptHelper.Decrypt or the stored value is read back as-is.
                configNode.SetElementValue("Password", EncryptDecryptHelper.Encrypt(this.EMailConfigItem.Password));
            }
        }
        protected override void ReadConfig(XElement xRoot)
        {
            if (xRoot != null)
            {
                XElement configNode = xRoot.Element("EMailConfig");
                if (configNode != null)
                {
                    // Each missing element leaves the matching property at its current value,
                    // which is normally the constructor default.
                    if (configNode.Element("SMTPType") != null)
                    {
                        int iSMTPType;
                        // Text that is not an integer, such as "abc", is ignored, and SMTPType
                        // keeps its value, which is 0 unless it was set earlier.
                        if (int.TryParse(configNode.Element("SMTPType").Value, out iSMTPType))
                        { this.EMailConfigItem.SMTPType = iSMTPType; }
                    }
                    if (configNode.Element("FromEMailAddress") != null)
                    { this.EMailConfigItem.FromEMailAddress = configNode.Element("FromEMailAddress").Value; }
                    if (configNode.Element("Password") != null)
                    { this.EMailConfigItem.Password = EncryptDecryptHelper.Decrypt(configNode.Element("Password").Value); }
                }
                else
                {
                    // When there is no EMailConfig element at all, the current values (still the
                    // defaults on a first load) are written out through SaveConfig.
                    this.SaveConfig();
                }
            }
        }

        EMailConfig emailConfig;
        public EMailConfig EMailConfigItem
        {
            get { return this.emailConfig; }
            private set { this.emailConfig = value; }
        }

        /// <summary>
        /// A plain holder for the sender settings: the constructor fills the address and password
        /// with defaults, while SMTPType starts at 0.
        /// </summary>
        public class EMailConfig
        {
            public EMailConfig()
            {
                this.FromEMailAddress = "sender@mail.example";
                this.Password = "123456";
            }

            private int smtpType;
            /// <summary>
            /// smtp类型
            /// </summary>
            public int SMTPType
            {
                get { return this.smtpType; }
                set { this.smtpType = value; }
            }

            private string fromEMailAddress;
            /// <summary>
            /// 发件人邮箱地址
            /// </summary>
            public string FromEMailAddress
            {
                get { return this.fromEMailAddress; }
                set { this.fromEMailAddress = value; }
            }

            private string password;
            /// <summary>
            /// 发件箱邮箱密码
            /// </summary>
            public string Password
            {
                get { return this.password; }
                set { this.password = value; }
            }
        }

    }
}
