/*
 * Holds branding and product details in a shared instance backed by OEMBaseConfig.xml: software
 * and menu names, version, company contact data, description, database name and selected icon
 * path. Single creates the instance on first access, turns on UseEncrypt and assigns an RSA
 * algorithm from XmlCryptHelper, then calls Init with the path and the root name "Config".
 * ReadConfig copies the attributes of the root's BaseInfo element into the properties of the same
 * names. WriteConfig replaces the root's content with a single BaseInfo element built from those
 * properties. WriteConfig only changes the element it receives and contains no Save call.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.IO;
using System.Xml.Linq;
using System.Security.Cryptography;
namespace Selnetix.Config
{
    public class OEMBaseConfig : BaseXmlConfig
    {
        /// <summary>
        /// Set in Single before Init is called.
        /// </summary>
        public RSA CurrentAlgorithm { get; set; }
        public string SoftwareName { get; set; }
        public string MainMenuName { get; set; }
        public string SoftwareNameEN { get; set; }
        public string Version { get; set; }

        public string CompanyName { get; set; }
        public string CompanyName2 { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string CompanyNameEN { get; set; }
        public string Address { get; set; }
        public string URL { get; set; }
        public string Descript { get; set; }
        public string DBName { get; set; }
        public string SelectedIconPath { get; set; }

        /// <summary>
        /// Built with PathHelper.GetPath rather than the GetStartUpPath used by the other configs
        /// here, joined with the file name.
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "OEMBaseConfig.xml");

        static OEMBaseConfig m_Single = null;

        public static OEMBaseConfig Single
        {
            get
            { 
                if (m_Single == null)
                {
                    m_Single = new OEMBaseConfig();
                    // UseEncrypt and CurrentAlgorithm are assigned before Init, so both already
                    // hold their values when Init runs. Moving these lines after Init would leave
                    // them unset during that call.
                    m_Single.UseEncrypt = true;
                    m_Single.CurrentAlgorithm = Selnetix.Comm.Helper.XmlCryptHelper.CreateRSAAlgorithm("");
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                XElement xMonitoredEquip = xRoot.Element("BaseInfo");

                // BaseInfo is the element WriteConfig produces. Without it, every property keeps
                // its earlier value.
                if (xMonitoredEquip == null)
                {
                    return;
                }
                // Each attribute is copied only when it is present. A file without a Phone
                // attribute, for example, leaves Phone at its earlier value, which is null on a
                // fresh instance.
                if (xMonitoredEquip.Attribute("SoftwareName") != null && xMonitoredEquip.Attribute("SoftwareName").Value != null)
                {

                    SoftwareName = xMonitoredEquip.Attribute("SoftwareName").Value;
                }
                if (xMonitoredEquip.Attribute("MainMenuName") != null && xMonitoredEquip.Attribute("MainMenuName").Value != null)
                {

                    MainMenuName = xMonitoredEquip.Attribute("MainMenuName").Value;
                }
                if (xMonitoredEquip.Attribute("SoftwareNameEN") != null && xMonitoredEquip.Attribute("SoftwareNameEN").Value != null)
                {
                    SoftwareNameEN = xMonitoredEquip.Attribute("SoftwareNameEN").Value;
                }
                if (xMonitoredEquip.Attribute("Version") != null && xMonitoredEquip.Attribute("Version").Value != null)
                {
                    Version = xMonitoredEquip.Attribute("Version").Value;
                }
                if (xMonitoredEquip.Attribute("CompanyName") != null && xMonitoredEquip.Attribute("CompanyName").Value != null)
                {
                    CompanyName = xMonitoredEquip.Attribute("CompanyName").Value;
                }
                if (xMonitoredEquip.Attribute("CompanyName2") != null && xMonitoredEquip.Attribute("CompanyName2").Value != null)
                {
                    CompanyName2 = xMonitoredEquip.Attribute("CompanyName2").Value;
                }
                if (xMonitoredEquip.Attribute("Phone") != null && xMonitoredEquip.Attribute("Phone").Value != null)
                {
                    Phone = xMonitoredEquip.Attribute("Phone").Value;
                }
                if (xMonitoredEquip.Attribute("Email") != null && xMonitoredEquip.Attribute("Email").Value != null)
                {
                    Email = xMonitoredEquip.Attribute("Email").Value;
                }
                if (xMonitoredEquip.Attribute("CompanyNameEN") != null && xMonitoredEquip.Attribute("CompanyNameEN").Value != null)
                {
                    CompanyNameEN = xMonitoredEquip.Attribute("CompanyNameEN").Value;
                }
                if (xMonitoredEquip.Attribute("Address") != null && xMonitoredEquip.Attribute("Address").Value != null)
                {
                    Address = xMonitoredEquip.Attribute("Address").Value;
                }
                if (xMonitoredEquip.Attribute("URL") != null && xMonitoredEquip.Attribute("URL").Value != null)
                {
                    URL = xMonitoredEquip.Attribute("URL").Value;
                }
                if (xMonitoredEquip.Attribute("Descript") != null && xMonitoredEquip.Attribute("Descript").Value != null)
                {
                    Descript = xMonitoredEquip.Attribute("Descript").Value;
                }
                if (xMonitoredEquip.Attribute("DBName") != null && xMonitoredEquip.Attribute("DBName").Value != null)
                {
                    DBName = xMonitoredEquip.Attribute("DBName").Value;
                }
                // Values are copied as text with no parsing, so an empty attribute sets its
                // property to an empty string rather than leaving it null.
                if (xMonitoredEquip.Attribute("SelectedIconPath") != null && xMonitoredEquip.Attribute("SelectedIconPath").Value != null)
                {
                    SelectedIconPath = xMonitoredEquip.Attribute("SelectedIconPath").Value;
                }
            }
            catch (Exception ex)
            {
                // An exception stops reading at that attribute. Properties read before it keep
                // their new values.
                Log.WriteLog(string.Format("读取服务配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // Removing everything first leaves BaseInfo as the root's only child after the
                // Add.
                xRoot.RemoveAll();
                // A null in any property is replaced by an empty string, so the XAttribute
                // constructor does not throw after the root has been cleared.
                var xNew = new XElement("BaseInfo",
                    new XAttribute("SoftwareName", SoftwareName ?? string.Empty),
                    new XAttribute("MainMenuName", MainMenuName ?? string.Empty),
                    new XAttribute("SoftwareNameEN", SoftwareNameEN ?? string.Empty),
                    new XAttribute("Version", Version ?? string.Empty),
                    new XAttribute("CompanyName", CompanyName ?? string.Empty),
                    new XAttribute("CompanyName2", CompanyName2 ?? string.Empty),
                    new XAttribute("Phone", Phone ?? string.Empty),
                    new XAttribute("Email", Email ?? string.Empty),
                    new XAttribute("CompanyNameEN", CompanyNameEN ?? string.Empty),
                    new XAttribute("Address", Address ?? string.Empty),
                    new XAttribute("URL", URL ?? string.Empty),
                    new XAttribute("Descript", Descript ?? string.Empty),
                    new XAttribute("DBName", DBName ?? string.Empty),
                     new XAttribute("SelectedIconPath", SelectedIconPath ?? string.Empty));
                // The changed root is handed back through the parameter only. This method does not
                // write it to disk.
                xRoot.Add(xNew);
            }
            catch (Exception ex)
            {
                // If building the element fails, the root stays cleared and has no BaseInfo child.
                Log.WriteLog(string.Format("写入服务配置异常 原因:{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
