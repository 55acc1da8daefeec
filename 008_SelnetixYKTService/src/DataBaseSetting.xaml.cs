/*
 * Backs a popup window where the service's database connection is configured and its schema is
 * created or upgraded. On first load it fills the selector lists, reads the schema version from
 * Version.ini and the stored settings from YKTServiceConfig, then asks DBHandler whether the
 * database exists and matches the expected version, showing the create control when it does not.
 * Saving parses the address, writes the fields to YKTServiceConfig and points DBHandler at the
 * saved type. For SQL Server and MySQL, creating saves first, creates and opens the database, runs
 * DBHandler's scripts with progress in TotalCount and CurrentCount, then records the new version.
 * DBHandler's callbacks go through the window's dispatcher before any bound property or control is
 * touched.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// DataBaseSetting.xaml 的交互逻辑
    /// </summary>
    public partial class DataBaseSetting : BasePopupWindow
    {
        /// <summary>
        /// Items for the database type selector, each pairing a DataBaseType with a text, as
        /// produced by CommHelper.ForeachEnum in the Loaded handler.
        /// </summary>
        public static readonly DependencyProperty DBTypeListProperty =
            DependencyProperty.Register("DBTypeList", typeof(ObservableCollection<KeyValuePair<DataBaseType, string>>), typeof(DataBaseSetting));

        /// <summary>
        /// Set false while CreateSqlDataBase or CreateAccessDataBase runs scripts, and true again
        /// when the version update reports back, so a bound control can refuse a second start.
        /// </summary>
        public static readonly DependencyProperty CreateDBEnabledProperty =
            DependencyProperty.Register("CreateDBEnabled", typeof(bool), typeof(DataBaseSetting), new PropertyMetadata(true));

        /// <summary>
        /// The change callback derives IsSqlServerDB and IsSqlServerLogin from the new type. WPF
        /// raises it only when the value actually changes, so storing SqlServer over the SqlServer
        /// default leaves both flags as they were.
        /// </summary>
        public static readonly DependencyProperty SelectedDBTypeProperty =
            DependencyProperty.Register("SelectedDBType", typeof(DataBaseType), typeof(DataBaseSetting),
            new PropertyMetadata(DataBaseType.SqlServer, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                {
                    DataBaseSetting dbSetting = o as DataBaseSetting;
                    var dbType = (DataBaseType)e.NewValue;
                    dbSetting.IsSqlServerDB = dbType == DataBaseType.SqlServer;
                    // MySQL always gets the login fields, whatever the validation type; SQL Server
                    // gets them only under the SqlServer validation type. For example, SqlServer
                    // with any other validation gives IsSqlServerDB true and IsSqlServerLogin
                    // false.
                    dbSetting.IsSqlServerLogin = dbType == DataBaseType.SqlServer || dbType == DataBaseType.MySql;
                    //如果当前数据库类型为SQL Server则且为windows身份验证不支持输入用户账户.
                    if (dbSetting.SelectedValid != SqlValidType.SqlServer && dbType == DataBaseType.SqlServer)
                    {
                        dbSetting.IsSqlServerLogin = false;
                    }
                }));

        public static readonly DependencyProperty ValidTypeListProperty =
            DependencyProperty.Register("ValidTypeList", typeof(ObservableCollection<KeyValuePair<SqlValidType, string>>), typeof(DataBaseSetting));

        /// <summary>
        /// The callback sets IsSqlServerLogin from the validation type alone, without looking at
        /// SelectedDBType; the type's callback applies its own rule whenever the type changes.
        /// </summary>
        public static readonly DependencyProperty SelectedValidProperty =
            DependencyProperty.Register("SelectedValid", typeof(SqlValidType), typeof(DataBaseSetting),
            new PropertyMetadata(SqlValidType.SqlServer, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
            {
                DataBaseSetting dbSetting = o as DataBaseSetting;
                dbSetting.IsSqlServerLogin = (SqlValidType)e.NewValue == SqlValidType.SqlServer;
            }));

        public static readonly DependencyProperty DBLoginUserProperty =
            DependencyProperty.Register("DBLoginUser", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        /// <summary>
        /// A binding that targets this property defaults to two-way, unlike the other properties
        /// here. It holds the password in plain text; SaveConfig encrypts it only when writing to
        /// YKTServiceConfig.
        /// </summary>
        public static readonly DependencyProperty DBLoginPwdProperty =
            DependencyProperty.Register("DBLoginPwd", typeof(string), typeof(DataBaseSetting), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Derived flag, written only by the SelectedDBType callback; its default of true matches
        /// the SqlServer default type.
        /// </summary>
        public static readonly DependencyProperty IsSqlServerDBProperty =
            DependencyProperty.Register("IsSqlServerDB", typeof(bool), typeof(DataBaseSetting), new PropertyMetadata(true));

        /// <summary>
        /// Derived flag, written by both change callbacks; whichever selection changed last decides
        /// its value.
        /// </summary>
        public static readonly DependencyProperty IsSqlServerLoginProperty =
            DependencyProperty.Register("IsSqlServerLogin", typeof(bool), typeof(DataBaseSetting), new PropertyMetadata(true));

        /// <summary>
        /// Starts as localized text and is replaced by the version CheckVersion reports, but only
        /// when that version is not blank.
        /// </summary>
        public static readonly DependencyProperty UpToDataVersionProperty =
                DependencyProperty.Register("UpToDataVersion", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key3278)));

        public static readonly DependencyProperty CurrentVersionProperty =
                DependencyProperty.Register("CurrentVersion", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CurrentDescriptProperty =
                DependencyProperty.Register("CurrentDescript", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CurrentSqlScriptProperty =
                DependencyProperty.Register("CurrentSqlScript", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Total step count reported by DBHandler.ExcuteScript; the default of 10 with CurrentCount
        /// at 0 reads as no progress before any run.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty =
                DependencyProperty.Register("TotalCount", typeof(double), typeof(DataBaseSetting), new PropertyMetadata(10.0D));

        public static readonly DependencyProperty CurrentCountProperty =
                DependencyProperty.Register("CurrentCount", typeof(double), typeof(DataBaseSetting), new PropertyMetadata(0.0D));

        /// <summary>
        /// Collapsed until initialization finds the database unopened, missing or at a different
        /// version.
        /// </summary>
        public static readonly DependencyProperty CreateDBVisibilityProperty =
            DependencyProperty.Register("CreateDBVisibility", typeof(Visibility), typeof(DataBaseSetting), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Host and optional port in one string; NetHelper.ParseHostName splits it, and SaveConfig
        /// stores it whole as IP and inside DBServiceName.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register("IPAddress", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DBNameProperty =
            DependencyProperty.Register("DBName", typeof(string), typeof(DataBaseSetting), new PropertyMetadata(string.Empty));

        public DataBaseSetting()
        {
            InitializeComponent();
            // The handler removes itself on first run, so loading settings and checking the
            // database happen once even if Loaded fires again.
            this.Loaded += DataBaseSetting_Loaded;
        }

        private void DataBaseSetting_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= DataBaseSetting_Loaded;
            var validList = CommHelper.ForeachEnum<SqlValidType>();

            var dbList = CommHelper.ForeachEnum<DataBaseType>(new List<DataBaseType> { DataBaseType.Unknown, DataBaseType.Access });

            CurrentVersion = LanguageManager.GetString(CommKey.Comm_Key3277);
            DBTypeList = new ObservableCollection<KeyValuePair<DataBaseType, string>>(dbList);
            ValidTypeList = new ObservableCollection<KeyValuePair<SqlValidType, string>>(validList);

            // Reads key DBVersion in section VersionInfo of Version.ini, which sits in the
            // executing directory.
            string ver = INIHelper.IniReadValue("VersionInfo", "DBVersion", System.IO.Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "Version.ini"));
            CurrentVersion = ver;
            DBLoginUser = YKTServiceConfig.Single.UserName;
            DBLoginPwd = YKTServiceConfig.Single.Pwd;
            DBName = YKTServiceConfig.Single.DBName;
            IPAddress = YKTServiceConfig.Single.IP;
            // SelectedValid is set before SelectedDBType so that the type's callback sees the
            // stored validation type and has the last word on IsSqlServerLogin.
            SelectedValid = YKTServiceConfig.Single.ValidType;
            SelectedDBType = DBHandler.Single.CurrentDBType;
            // The check follows DBHandler's current type rather than the selector. Any other type
            // triggers no check, so CreateDBVisibility keeps its collapsed default.
            switch (DBHandler.Single.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.MySql:
                    InitCommDataBase();
                    break;
                case DataBaseType.Access:
                    InitAccessDataBase();
                    break;
            }
        }

        private void dbService_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        public ObservableCollection<KeyValuePair<DataBaseType, string>> DBTypeList
        {
            get { return (ObservableCollection<KeyValuePair<DataBaseType, string>>)GetValue(DBTypeListProperty); }
            set { SetValue(DBTypeListProperty, value); }
        }

        public bool CreateDBEnabled
        {
            get { return (bool)GetValue(CreateDBEnabledProperty); }
            set { SetValue(CreateDBEnabledProperty, value); }
        }

        public DataBaseType SelectedDBType
        {
            get { return (DataBaseType)GetValue(SelectedDBTypeProperty); }
            set { SetValue(SelectedDBTypeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<SqlValidType, string>> ValidTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SqlValidType, string>>)GetValue(ValidTypeListProperty); }
            set { SetValue(ValidTypeListProperty, value); }
        }

        public SqlValidType SelectedValid
        {
            get { return (SqlValidType)GetValue(SelectedValidProperty); }
            set { SetValue(SelectedValidProperty, value); }
        }

        public string DBLoginUser
        {
            get { return (string)GetValue(DBLoginUserProperty); }
            set { SetValue(DBLoginUserProperty, value); }
        }

        public string DBLoginPwd
        {
            get { return (string)GetValue(DBLoginPwdProperty); }
            set { SetValue(DBLoginPwdProperty, value); }
        }

        public bool IsSqlServerDB
        {
            get { return (bool)GetValue(IsSqlServerDBProperty); }
            set { SetValue(IsSqlServerDBProperty, value); }
        }

        public bool IsSqlServerLogin
        {
            get { return (bool)GetValue(IsSqlServerLoginProperty); }
            set { SetValue(IsSqlServerLoginProperty, value); }
        }

        public string UpToDataVersion
        {
            get { return (string)GetValue(UpToDataVersionProperty); }
            set { SetValue(UpToDataVersionProperty, value); }
        }

        public string CurrentVersion
        {
            get { return (string)GetValue(CurrentVersionProperty); }
            set { SetValue(CurrentVersionProperty, value); }
        }

        public string CurrentDescript
        {
            get { return (string)GetValue(CurrentDescriptProperty); }
            set { SetValue(CurrentDescriptProperty, value); }
        }

        public string CurrentSqlScript
        {
            get { return (string)GetValue(CurrentSqlScriptProperty); }
            set { SetValue(CurrentSqlScriptProperty, value); }
        }

        public double TotalCount
        {
            get { return (double)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        public double CurrentCount
        {
            get { return (double)GetValue(CurrentCountProperty); }
            set { SetValue(CurrentCountProperty, value); }
        }

        public Visibility CreateDBVisibility
        {
            get { return (Visibility)GetValue(CreateDBVisibilityProperty); }
            set { SetValue(CreateDBVisibilityProperty, value); }
        }

        public string IPAddress
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        public string DBName
        {
            get { return (string)GetValue(DBNameProperty); }
            set { SetValue(DBNameProperty, value); }
        }

        /// <summary>
        /// Dispatch uses DBHandler's current type, which SaveConfig updates only after a successful
        /// save, so a type picked in the form but never saved does not choose the branch here.
        /// </summary>
        public void createDataBase_Click(object sender, RoutedEventArgs e)
        {
            switch (DBHandler.Single.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.MySql:
                    CreateSqlDataBase();
                    break;
                case DataBaseType.Access:
                    CreateAccessDataBase();
                    break;
            }
        }

        private void save_Click(object sender, RoutedEventArgs e)
        {
            if (!SaveConfig())
            {
                return;
            }
            // The dialog closes with OK only after the user confirms the message. SaveConfig
            // returns without saving on a bad address and then this message is not shown.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1449),
                MessageBoxButtons.OK, delegate(DialogResultEx dialogResult)
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            this.DialogResult = DialogResultEx.OK;
                        }
                    });
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything; settings changed in the form are dropped.
            this.DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns>false when the address is refused and nothing is saved</returns>
        private bool SaveConfig()
        {
            string loginIP, loginPort;
            // Splits IPAddress into host and port parts. Only when both parts come back blank is
            // the input refused, so an address with just one part still passes.
            NetHelper.ParseHostName(IPAddress, out loginIP, out loginPort);
            if (string.IsNullOrWhiteSpace(loginIP) && string.IsNullOrWhiteSpace(loginPort))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1452));
                return false;
            }
            // The whole address string gets ",1433" appended, e.g. "dbhost" becomes "dbhost,1433",
            // and an address already carrying a port still gets the suffix.
            YKTServiceConfig.Single.DBServiceName = string.Format("{0},1433", IPAddress);
            YKTServiceConfig.Single.CurrentDBType = SelectedDBType;
            YKTServiceConfig.Single.DBName = DBName;

            YKTServiceConfig.Single.ValidType = SelectedValid;
            YKTServiceConfig.Single.UserName = DBLoginUser;
            // Only the encrypted form is stored; DBLoginPwd keeps the plain text for later use by
            // CreateSqlDataBase.
            YKTServiceConfig.Single.Pwd = EncryptDecryptHelper.Encrypt(DBLoginPwd);
            YKTServiceConfig.Single.IP = IPAddress;
            YKTServiceConfig.Single.SaveConfig();
            // Keeps DBHandler in step with the saved type, so createDataBase_Click and later
            // initialization dispatch on it.
            DBHandler.Single.CurrentDBType = YKTServiceConfig.Single.CurrentDBType;
            return true;
        }

        /// <summary>
        /// 初始化公共数据库
        /// </summary>
        private void InitCommDataBase()
        {
            //DBService.IsOpened为打开数据库获取是否成功，true-成功，false-失败
            CreateDBVisibility = DBHandler.Single.DBService.IsOpened ? Visibility.Collapsed : Visibility.Visible;
            // CreateDBVisibility has just been set from whether the service opened the database.
            // If IsExistByDataBase reports false, nothing further runs and that visibility stands.
            DBHandler.Single.IsExistByDataBase(delegate(bool isOK)
            {
                if (isOK)
                {
                    // CheckVersion reports whether the database version matches, plus a version
                    // string to display.
                    DBHandler.Single.CheckVersion(delegate(bool isSame, string version)
                        {
                            // BeginInvoke queues the updates on the window's dispatcher, since
                            // dependency properties and curVersionText belong to the thread that
                            // owns the window.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (!string.IsNullOrWhiteSpace(version))
                                {
                                    UpToDataVersion = version;
                                }
                                // A matching version turns the version text black; a mismatch
                                // shows the create control so the scripts can be run again.
                                if (isSame)
                                {
                                    curVersionText.Foreground = System.Windows.Media.Brushes.Black;
                                }
                                else
                                {
                                    CreateDBVisibility = Visibility.Visible;
                                }
                            }));
                        }
                    );
                }
            });
        }

        /// <summary>
        /// 创建SQL数据库.
        /// </summary>
        public void CreateSqlDataBase()
        {
            // Filled by the create calls through ref; an empty value after them counts as success.
            string errorMsg = string.Empty;
            string loginIP, loginPort;
            // Same test SaveConfig makes, so the SaveConfig call below passes its own test and
            // always saves.
            NetHelper.ParseHostName(IPAddress, out loginIP, out loginPort);
            if (string.IsNullOrWhiteSpace(loginIP) && string.IsNullOrWhiteSpace(loginPort))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1452));
                return;
            }
            SaveConfig();
            YKTServiceConfig.Single.Init();
            // Only SQL Server and MySQL create a database here; for any other selected type the
            // open and the script steps below still run.
            switch (SelectedDBType)
            {
                case DataBaseType.SqlServer:
                    // SQL Server gets the port part parsed from the address followed by ",1433",
                    // while MySQL gets the port part alone; both take IsUseUserName from the saved
                    // configuration.
                    DBHandler.Single.CreateSqlDatabase(string.Format("{0},1433", loginPort), DBName, DBLoginUser, DBLoginPwd, YKTServiceConfig.Single.IsUseUserName, ref errorMsg);
                    break;
                case DataBaseType.MySql:
                    DBHandler.Single.CreateMySqlDatabase(loginPort, DBName, DBLoginUser, DBLoginPwd, YKTServiceConfig.Single.IsUseUserName, ref errorMsg);
                    break;
            }
            // The open is attempted whatever errorMsg holds, using the full address string and the
            // plain password.
            bool isOpen = DBHandler.Single.DBService.Open(IPAddress, DBName, DBLoginUser, DBLoginPwd, true);
            // Scripts run only when creation left no error and the open succeeded; every other
            // outcome falls through to the failure message below.
            if (string.IsNullOrWhiteSpace(errorMsg))
            {
                if (isOpen)
                {
                    // Waits half a second on the calling thread, which is the UI thread when
                    // reached from the create click.
                    System.Threading.Thread.Sleep(500);
                    CreateDBEnabled = false;
                    // For each progress report the UI is updated first and callback is invoked
                    // afterwards on the UI thread, so the next step follows the display. For
                    // example, a report of 40 total and 3 done sets TotalCount to 40 and
                    // CurrentCount to 3.
                    DBHandler.Single.ExcuteScript(delegate(int totalCount, int curCount, Action callback)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (TotalCount != totalCount)
                            {
                                TotalCount = totalCount;
                            }
                            CurrentCount = curCount;
                            callback();
                        }));
                    }, delegate()
                    {
                        // Runs once the scripts finish and records the new schema version; its
                        // result reaches the UI only through the dispatcher.
                        DBHandler.Single.UpdateVersion(delegate(int res, Exception exception)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Re-enabled on both outcomes so the user can retry after a failed
                                // update.
                                CreateDBEnabled = true;
                                if (exception == null)
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1478), delegate(DialogResultEx dialogResult)
                                    {
                                        // The window closes with OK once the success message is
                                        // dismissed; unlike save_Click, the button pressed is not
                                        // checked.
                                        this.DialogResult = DialogResultEx.OK;
                                    });
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1480));
                                }
                            }));
                        });
                    });
                    // Leaves before the failure message is queued; the outcome is reported by the
                    // callbacks above.
                    return;
                }
            }
            // Reached when creation reported an error or the open failed; in the latter case
            // errorMsg may be empty and the message carries no detail.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // For MySQL logged in as root, the message includes errorMsg, and dismissing it
                // tries the bundled MySQL install script.
                if (SelectedDBType == DataBaseType.MySql && DBLoginUser == "root")
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2268), errorMsg), dialogResult =>
                    {
                        try
                        {
                            // The script is looked up under the ThirdParty folder in mysql_win32
                            // and started only if the file exists; a start failure is logged and
                            // the window stays open.
                            string path = System.IO.Path.Combine(PathHelper.GetPath(PathType.ThirdParty), "mysql_win32", "install（Win7、Win8、Win10运行我）.bat");
                            if (System.IO.File.Exists(path))
                            {
                                System.Diagnostics.Process.Start(path);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog("调用Mysql脚本异常 原因：" + ex.Message, LogLevel.Error);
                        }
                    });
                    return;
                }
                // Every other failure shows the generic message with errorMsg inserted.
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1479), errorMsg));
            }));
        }

        /// <summary>
        /// 初始化Access数据库
        /// </summary>
        private void InitAccessDataBase()
        {

            //创建Access数据库文件名
            var accessFilename = System.IO.Path.Combine(PathHelper.GetPath(PathType.Service), YKTServiceConfig.Single.DBName + ".mdb");
            // The database file name comes from the stored DBName plus ".mdb" in the service
            // directory, e.g. "ykt" gives "ykt.mdb".
            if (System.IO.File.Exists(accessFilename))
            {
                // Same version check and display as the SQL Server and MySQL path, minus the
                // existence query.
                DBHandler.Single.CheckVersion(delegate(bool isSame, string version)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!string.IsNullOrWhiteSpace(version))
                        {
                            UpToDataVersion = version;
                        }
                        if (isSame)
                        {
                            curVersionText.Foreground = System.Windows.Media.Brushes.Black;
                        }
                        else
                        {
                            CreateDBVisibility = Visibility.Visible;
                        }
                    }));
                }
            );
            }
            else
            {
                // A missing file shows the create control and is logged as an initialization
                // error.
                CreateDBVisibility = Visibility.Visible;
                Log.WriteLog("Access数据库不存在未初始化成功！", LogLevel.Error);
            }
        }

        /// <summary>
        /// 创建Access数据库
        /// </summary>
        private void CreateAccessDataBase()
        {
            // Unlike CreateSqlDataBase, this path validates no address, saves nothing and opens
            // nothing before running the scripts; the progress and version-update flow is
            // otherwise the same.
            CreateDBEnabled = false;
            DBHandler.Single.ExcuteScript(delegate(int totalCount, int curCount, Action callback)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (TotalCount != totalCount)
                    {
                        TotalCount = totalCount;
                    }
                    CurrentCount = curCount;
                    callback();
                }));
            }, delegate()
            {
                DBHandler.Single.UpdateVersion(delegate(int res, Exception exception)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CreateDBEnabled = true;
                        // A separate failure message is shown when the version update
                        // throws.
                        if (exception == null)
                        {
                            // The window closes with OK once the message is dismissed, regardless
                            // of the button pressed.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1478), (ds) =>
                            {
                                this.DialogResult = DialogResultEx.OK;
                            });
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1480));
                        }
                    }));
                });
            });
        }
    }
}
