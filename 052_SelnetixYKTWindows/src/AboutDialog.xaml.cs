/*
 * Shows an about window whose text comes from dependency properties on the window. The constructor
 * replaces the software name with the OEM configuration value. The version and description are
 * filled in once, when the window first loads: the version from an INI file in the program's
 * current path, the description from the language resources. Every other property keeps its
 * registered default unless a caller sets it. A hyperlink handler opens the clicked link with the
 * shell, and the "more" button shows the files of an image folder in an image browser dialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Selnetix.CustomControl;
using System.Diagnostics;
using Selnetix.Config;
using System.IO;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 关于对话框
    /// </summary>
    public partial class AboutDialog : Selnetix.CustomControl.BaseEasyWindow
    {
        /// <summary>
        /// InitializeComponent runs first so the XAML-created elements exist. The Loaded
        /// subscription defers the file read until the window is shown. SoftwareName then overrides
        /// its localized default with the OEM configured name.
        /// </summary>
        public AboutDialog()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(AboutDialog_Loaded);

            SoftwareName = OEMBaseConfig.Single.SoftwareName;
        }

        #region 属性

        /// <summary>
        /// 软件名
        /// </summary>
        public static readonly DependencyProperty SoftwareNameProperty =
            DependencyProperty.Register("SoftwareName", typeof(string), typeof(AboutDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key1777)));

        /// <summary>
        /// 名称
        /// </summary>
        public string SoftwareName
        {
            // Returns the OEM name set in the constructor or, if a caller clears it, the default,
            // which is looked up in the language resources once when the type's static fields
            // initialize and so reflects the language active at that moment.
            get { return (string)GetValue(SoftwareNameProperty); }
            set { SetValue(SoftwareNameProperty, value); }
        }

        /// <summary>
        /// 首页菜单名
        /// </summary>
        public static readonly DependencyProperty MainMenuNameProperty =
            DependencyProperty.Register("MainMenuName", typeof(string), typeof(AboutDialog), new PropertyMetadata("SELNETIX"));

        /// <summary>
        /// 首页菜单名
        /// </summary>
        public string MainMenuName
        {
            get { return (string)GetValue(MainMenuNameProperty); }
            set { SetValue(MainMenuNameProperty, value); }
        }

        
        /// <summary>
        /// 软件名英文
        /// </summary>
        public static readonly DependencyProperty SoftwareNameENProperty =
            DependencyProperty.Register("SoftwareNameEN", typeof(string), typeof(AboutDialog), new PropertyMetadata("Selnetix"));

        /// <summary>
        /// 名称
        /// </summary>
        public string SoftwareNameEN
        {
            get { return (string)GetValue(SoftwareNameENProperty); }
            set { SetValue(SoftwareNameENProperty, value); }
        }

        /// <summary>
        /// 版本
        /// </summary>
        public static readonly DependencyProperty VersionProperty =
            DependencyProperty.Register("Version", typeof(string), typeof(AboutDialog), new PropertyMetadata("V1.0.0.2"));

        /// <summary>
        /// 版本
        /// </summary>
        public string Version
        {
            // Holds the hard-coded default until the Loaded handler overwrites it with whatever
            // the INI read returns.
            get { return (string)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public static readonly DependencyProperty CompanyNameProperty =
            DependencyProperty.Register("CompanyName", typeof(string), typeof(AboutDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key3251)));

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            // Like the software name, the default company name is resolved from the language
            // resources only once, at static initialization.
            get { return (string)GetValue(CompanyNameProperty); }
            set { SetValue(CompanyNameProperty, value); }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public static readonly DependencyProperty PhoneProperty =
            DependencyProperty.Register("Phone", typeof(string), typeof(AboutDialog), new PropertyMetadata("000-00000000"));

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return (string)GetValue(PhoneProperty); }
            set { SetValue(PhoneProperty, value); }
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        public static readonly DependencyProperty EmailProperty =
            DependencyProperty.Register("Email", typeof(string), typeof(AboutDialog), new PropertyMetadata("info@company.example"));

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get { return (string)GetValue(EmailProperty); }
            set { SetValue(EmailProperty, value); }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(string), typeof(AboutDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key3252)));

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// URL
        /// </summary>
        public static readonly DependencyProperty URLProperty =
            DependencyProperty.Register("URL", typeof(string), typeof(AboutDialog), new PropertyMetadata("http://www.company.example"));

        /// <summary>
        /// URL
        /// </summary>
        public string URL
        {
            get { return (string)GetValue(URLProperty); }
            set { SetValue(URLProperty, value); }
        }

        /// <summary>
        /// Descript
        /// </summary>
        public static readonly DependencyProperty DescriptProperty =
            DependencyProperty.Register("Descript", typeof(string), typeof(AboutDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Descript
        /// </summary>
        public string Descript
        {
            // Empty by default; the Loaded handler sets the localized description.
            get { return (string)GetValue(DescriptProperty); }
            set { SetValue(DescriptProperty, value); }
        }

        #endregion

        #region 事件及处理

        /// <summary>
        /// Runs the one-time initialization of the version and description text.
        /// </summary>
        private void AboutDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself first, because WPF can raise Loaded again when an
            // element is re-attached; this keeps the INI read and the assignments to a single run.
            this.Loaded -= new RoutedEventHandler(AboutDialog_Loaded);

            // Reads key "Version" from section "VersionInfo" of Version.ini, located in the folder
            // PathHelper reports for PathType.CurrentPath.
            var version = INIHelper.IniReadValue("VersionInfo", "Version",  System.IO.Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "Version.ini"));

            // Whatever string the read returns replaces the hard-coded default version.
            Version = version;
            Descript = LanguageManager.GetString(CommKey.Comm_Key1898);
        }

        /// <summary>
        /// Opens a hyperlink's target through the shell; it expects to be wired only to Hyperlink
        /// elements.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            // AbsoluteUri is only available on an absolute URI, so the link's NavigateUri must be
            // set to an absolute address.
            Process.Start(new ProcessStartInfo(link.NavigateUri.AbsoluteUri));
        }

        #endregion

        /// <summary>
        /// Collects the files in the "company" subfolder of the image path and shows them in the
        /// image browser.
        /// </summary>
        private void btnMore_Click(object sender, RoutedEventArgs e)
        {
            var path = System.IO.Path.Combine(PathHelper.GetPath(PathType.Image), "company");

            // The result is materialized with ToList before being handed to the browser dialog.
            var info = Selnetix.Comm.FileHelper.GetFiles(path);

            ImageBrowerDialog dialog = new ImageBrowerDialog(info.ToList());

            dialog.ShowDialog(null);
        }
    }
}
