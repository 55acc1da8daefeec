/*
 * Shows the service's system settings in a WPF popup whose dependency properties mirror the fields
 * of the shared SystemSettingConfig, so the XAML can bind to them. On Loaded it builds the choice
 * lists, then ReadParam copies the stored values into the properties. On OK, WriteParam validates
 * the edits, writes them back into the same config object and saves it, and the dialog closes only
 * if that succeeded. Reserved addresses are edited through an add button and a right-click menu on
 * the grid. A hidden validity panel appears after repeated clicks and opens further dialogs only
 * when the entered text matches one of two fixed strings.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Service
{
    public partial class SystemSettingDialog : BasePopupWindowV2
    {
        public SystemSettingDialog()
        {
            InitializeComponent();
            // Setup waits for Loaded rather than running in the constructor, so the named controls
            // from InitializeComponent exist and are usable before any config is read.
            this.Loaded += new RoutedEventHandler(SystemSettingDialog_Loaded);
        }

        void SystemSettingDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once for one element, for example when it is removed
            // and re-added to the tree. Detaching first makes setup and ReadParam run only once,
            // so a later Loaded cannot overwrite edits in progress with stored values.
            this.Loaded -= SystemSettingDialog_Loaded;
            // WriteParam later assigns fields on the object returned here and calls SaveConfig on
            // it. That happens only after every validation check passes, so a rejected OK leaves
            // this object untouched.
            this.Config = SystemSettingConfig.Single;
            // The file button hands back a path string. The lambda forwards it to btnBrower_Click,
            // which stores it in DBSavePath, so the bound text updates and WriteParam saves it.
            fileButton.CallbackAction = (path) =>
                {
                    btnBrower_Click(path);
                };
            // These lists must exist before ReadParam runs, because ReadParam marks entries of
            // StartUpFuncTypeList as checked. Entries added afterwards would miss those marks.
            this.StartUpFuncTypeList = new ObservableCollection<ListBoxItemRecord>();
            // EnumHelper.Fill supplies the value and text pairs behind the time-type choices. The
            // chosen values live separately, in SelectedSysLogTime and the other Selected
            // properties.
            this.TimeList = EnumHelper.Fill<DeleteTimeType>();
            this.AutoGatherTypeList = EnumHelper.Fill<AutoGatherType>();
            // Gives bindings a collection to start with. ReadParam replaces it with a fresh one
            // whenever Config is not null.
            this.IPList = new ObservableCollection<IPRecord>();
            // Adds one entry per StartUpFuncType value, showing its localized text and carrying
            // the enum's integer as the tag. ReadParam and WriteParam match checked entries to the
            // stored list through that integer.
            foreach (StartUpFuncType item in Enum.GetValues(typeof(StartUpFuncType)))
            {
                this.StartUpFuncTypeList.Add(new ListBoxItemRecord(LanguageManager.GetString(item), (int)item));
            }
            // Must come last, since it reads Config and the StartUpFuncTypeList entries that the
            // lines above set up.
            ReadParam();
        }

        /// <summary>
        /// 浏览按钮点击事件
        /// </summary>
        private void btnBrower_Click(string path)
        {
            // Stores the path exactly as received. A blank value is replaced by the default backup
            // path only at the next ReadParam, not here.
            this.DBSavePath = path;
        }

        /// <summary>
        /// 预留地址栏右键菜单
        /// </summary>
        private void addressGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Builds a new context menu on each right-button press, so its items refer to the row
            // under the cursor. GetRow maps the mouse position to the bound record. When it yields
            // null, for example over empty space, no items are added and an empty menu is
            // assigned.
            BaseNotifyPropertyChanged currentItem = addressGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu currentContextMenu = null;
            currentContextMenu = new ContextMenu();
            MenuItem currentMenuItem = null;
            // Captured by the click handlers below, so the rows they act on are fixed when the
            // menu is built, not when an item is clicked.
            List<IPRecord> selectedProxyModeList = new List<IPRecord>();
            if (currentItem != null)
            {
                // Example: three rows are selected and the user right-clicks one of them, so the
                // menu acts on all three. Right-clicking a fourth, unselected row acts on that row
                // alone, as does a right-click when exactly one row is selected.
                if (addressGrid.SelectedItems.Count == 1 || !addressGrid.SelectedItems.Contains(currentItem))
                {
                    selectedProxyModeList.Add(currentItem as IPRecord);
                }
                else
                {
                    foreach (IPRecord item in addressGrid.SelectedItems)
                        selectedProxyModeList.Add(item);
                }
                // This item is added only when a single row is targeted; the removal item below is
                // added for one row or many.
                if (selectedProxyModeList.Count == 1)
                {
                    currentMenuItem = new MenuItem();
                    currentMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                    currentMenuItem.Click += (o, ex) =>
                        {
                            // Finds the row by comparing IP text rather than by reference, so if
                            // two rows hold the same text, the earlier one in the list is removed.
                            // FindIndex returns -1 when no row matches any more, and then nothing
                            // is removed.
                            int currentIndex = IPList.ToList().FindIndex(c => c.IP == selectedProxyModeList[0].IP);
                            if (currentIndex != -1)
                                IPList.RemoveAt(currentIndex);
                        };
                    currentContextMenu.Items.Add(currentMenuItem);
                }
                if (selectedProxyModeList.Count >= 1)
                {
                    //删除菜单
                    currentMenuItem = new MenuItem();
                    currentMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
                    currentMenuItem.Click += (o, ex) =>
                        {
                            // Removes each captured record from the collection. Records that are
                            // already gone are skipped, because ObservableCollection.Remove just
                            // returns false for them.
                            selectedProxyModeList.ForEach(c => IPList.Remove(c));
                        };
                    currentContextMenu.Items.Add(currentMenuItem);
                }
            }
            // Assigning the menu even when it is empty replaces the one built for an earlier row,
            // so a stale menu is not reopened.
            addressGrid.ContextMenu = currentContextMenu;
        }

        /// <summary>
        /// Adds a blank row for typing only when no row is currently blank or whitespace. Otherwise
        /// it shows the Comm_Key2590 message, the same key WriteParam uses for a malformed address,
        /// so the button never adds a second blank row while one is pending.
        /// </summary>
        private void btnAddIP_Click(object sender, RoutedEventArgs e)
        {
            IPRecord record = IPList.ToList().Find(c => string.IsNullOrWhiteSpace(c.IP));
            if (record == null)
                this.IPList.Add(new IPRecord());
            else
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2590));
        }
        /// <summary>
        /// A plain CLR property, not a dependency property, so bindings get no change notice if it
        /// is reassigned. Loaded sets it before ReadParam, and both ReadParam and WriteParam skip
        /// all config work when it is null.
        /// </summary>
        public SystemSettingConfig Config { get; set; }

        /// <summary>
        /// 监听端口
        /// </summary>
        public int ListenPort
        {
            get { return (int)GetValue(ListenPortProperty); }
            set { SetValue(ListenPortProperty, value); }
        }
        /// <summary>
        /// Registered defaults like this one show only until ReadParam copies the stored value. If
        /// ReadParam throws partway, properties it had not reached keep these defaults.
        /// </summary>
        public static readonly DependencyProperty ListenPortProperty =
            DependencyProperty.Register("ListenPort", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(12528));
        /// <summary>
        /// 监听端口
        /// </summary>
        public int BHListenPort
        {
            get { return (int)GetValue(BHListenPortProperty); }
            set { SetValue(BHListenPortProperty, value); }
        }
        public static readonly DependencyProperty BHListenPortProperty =
            DependencyProperty.Register("BHListenPort", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(12530));
        /// <summary>
        /// 大华监听端口
        /// </summary>
        public int G7ListenPort
        {
            get { return (int)GetValue(G7ListenPortProperty); }
            set { SetValue(G7ListenPortProperty, value); }
        }
        public static readonly DependencyProperty G7ListenPortProperty =
            DependencyProperty.Register("G7ListenPort", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(5060));
        /// <summary>
        /// 指静脉监听端口
        /// </summary>
        public int FingerListenPort
        {
            get { return (int)GetValue(FingerListenPortProperty); }
            set { SetValue(FingerListenPortProperty, value); }
        }
        public static readonly DependencyProperty FingerListenPortProperty =
            DependencyProperty.Register("FingerListenPort", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(7005));
        /// <summary>
        /// 允许自动更新
        /// </summary>
        public bool UseAutoUpdate
        {
            get { return (bool)GetValue(UseAutoUpdateProperty); }
            set { SetValue(UseAutoUpdateProperty, value); }
        }
        public static readonly DependencyProperty UseAutoUpdateProperty =
            DependencyProperty.Register("UseAutoUpdate", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 是否启用系统日志
        /// </summary>
        public bool UseLogRecord
        {
            get { return (bool)GetValue(UseLogRecordProperty); }
            set { SetValue(UseLogRecordProperty, value); }
        }
        public static readonly DependencyProperty UseLogRecordProperty =
            DependencyProperty.Register("UseLogRecord", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(true));
        /// <summary>
        /// 系统日志时间类型序列
        /// </summary>
        public ObservableCollection<KeyValuePair<DeleteTimeType, string>> TimeList
        {
            get { return (ObservableCollection<KeyValuePair<DeleteTimeType, string>>)GetValue(TimeListProperty); }
            set { SetValue(TimeListProperty, value); }
        }
        public static readonly DependencyProperty TimeListProperty =
            DependencyProperty.Register("TimeList", typeof(ObservableCollection<KeyValuePair<DeleteTimeType, string>>), typeof(SystemSettingDialog), new PropertyMetadata(null));
        /// <summary>
        /// 选择的系统日志删除时间类型
        /// </summary>
        public DeleteTimeType SelectedSysLogTime
        {
            get { return (DeleteTimeType)GetValue(SelectedSysLogTimeProperty); }
            set { SetValue(SelectedSysLogTimeProperty, value); }
        }
        /// <summary>
        /// The config stores this as an int, and ReadParam casts it back. A C# enum cast does not
        /// check that the number matches a defined DeleteTimeType member, so any stored integer is
        /// accepted.
        /// </summary>
        public static readonly DependencyProperty SelectedSysLogTimeProperty =
            DependencyProperty.Register("SelectedSysLogTime", typeof(DeleteTimeType), typeof(SystemSettingDialog), new PropertyMetadata(DeleteTimeType.ThreeMonthAgo));
        /// <summary>
        /// 是否启用数据库备份
        /// </summary>
        public bool UseDBBackup
        {
            get { return (bool)GetValue(UseDBBackupProperty); }
            set { SetValue(UseDBBackupProperty, value); }
        }
        public static readonly DependencyProperty UseDBBackupProperty =
            DependencyProperty.Register("UseDBBackup", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(true));
        /// <summary>
        /// 数据库保存路径
        /// </summary>
        public string DBSavePath
        {
            get { return (string)GetValue(DBSavePathProperty); }
            set { SetValue(DBSavePathProperty, value); }
        }
        /// <summary>
        /// Empty by default. ReadParam substitutes the DBBackup path from PathHelper when the
        /// stored path is blank.
        /// </summary>
        public static readonly DependencyProperty DBSavePathProperty =
            DependencyProperty.Register("DBSavePath", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Entries with IsChecked set are saved by WriteParam as a comma-separated list of their
        /// tags in Config.FuncType. ReadParam restores the checks from that text.
        /// </summary>
        public ObservableCollection<ListBoxItemRecord> StartUpFuncTypeList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(StartUpFuncTypeListProperty); }
            set { SetValue(StartUpFuncTypeListProperty, value); }
        }
        public static readonly DependencyProperty StartUpFuncTypeListProperty =
            DependencyProperty.Register("StartUpFuncTypeList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(SystemSettingDialog), new PropertyMetadata(null));
        /// <summary>
        /// 是否启用刷卡记录备份
        /// </summary>
        public bool UseCardRecord
        {
            get { return (bool)GetValue(UseCardRecordProperty); }
            set { SetValue(UseCardRecordProperty, value); }
        }
        public static readonly DependencyProperty UseCardRecordProperty =
            DependencyProperty.Register("UseCardRecord", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 选择的刷卡记录删除时间类型
        /// </summary>
        public DeleteTimeType SelectedCardRecordTime
        {
            get { return (DeleteTimeType)GetValue(SelectedCardRecordTimeProperty); }
            set { SetValue(SelectedCardRecordTimeProperty, value); }
        }
        public static readonly DependencyProperty SelectedCardRecordTimeProperty =
            DependencyProperty.Register("SelectedCardRecordTime", typeof(DeleteTimeType), typeof(SystemSettingDialog), new PropertyMetadata(DeleteTimeType.OneYearAgo));
        /// <summary>
        /// 是否启用抓拍记录备份
        /// </summary>
        public bool UseCaptureRecord
        {
            get { return (bool)GetValue(UseCaptureRecordProperty); }
            set { SetValue(UseCaptureRecordProperty, value); }
        }
        public static readonly DependencyProperty UseCaptureRecordProperty =
            DependencyProperty.Register("UseCaptureRecord", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 选择的抓拍记录删除时间类型
        /// </summary>
        public DeleteTimeType SelectedCaptureRecordTime
        {
            get { return (DeleteTimeType)GetValue(SelectedCaptureRecordTimeProperty); }
            set { SetValue(SelectedCaptureRecordTimeProperty, value); }
        }
        public static readonly DependencyProperty SelectedCaptureRecordTimeProperty =
            DependencyProperty.Register("SelectedCaptureRecordTime", typeof(DeleteTimeType), typeof(SystemSettingDialog), new PropertyMetadata(DeleteTimeType.ThreeMonthAgo));
        /// <summary>
        /// 启用Sdk连接
        /// </summary>
        public bool UseSDK
        {
            get { return (bool)GetValue(UseSDKProperty); }
            set { SetValue(UseSDKProperty, value); }
        }
        public static readonly DependencyProperty UseSDKProperty =
            DependencyProperty.Register("UseSDK", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 启用考勤窗口
        /// </summary>
        public bool UseTable
        {
            get { return (bool)GetValue(UseTableProperty); }
            set { SetValue(UseTableProperty, value); }
        }
        public static readonly DependencyProperty UseTableProperty =
            DependencyProperty.Register("UseTable", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 考勤记录失效时间
        /// </summary>
        public int TableDelaySecond
        {
            get { return (int)GetValue(TableDelaySecondProperty); }
            set { SetValue(TableDelaySecondProperty, value); }
        }
        /// <summary>
        /// A count of seconds. WriteParam stores it as entered, with no range check.
        /// </summary>
        public static readonly DependencyProperty TableDelaySecondProperty =
            DependencyProperty.Register("TableDelaySecond", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(20));
        /// <summary>
        /// 启用人脸识别验证
        /// </summary>
        public bool UseFace
        {
            get { return (bool)GetValue(UseFaceProperty); }
            set { SetValue(UseFaceProperty, value); }
        }
        public static readonly DependencyProperty UseFaceProperty =
            DependencyProperty.Register("UseFace", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(true));
        /// <summary>
        /// 启用记录回传
        /// </summary>
        public bool UseTargetTable
        {
            get { return (bool)GetValue(UseTargetTableProperty); }
            set { SetValue(UseTargetTableProperty, value); }
        }
        public static readonly DependencyProperty UseTargetTableProperty =
            DependencyProperty.Register("UseTargetTable", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 记录回传失效时间
        /// </summary>
        public int TargetTableDelaySecond
        {
            get { return (int)GetValue(TargetTableDelaySecondProperty); }
            set { SetValue(TargetTableDelaySecondProperty, value); }
        }
        /// <summary>
        /// The default of 1800 seconds is 30 minutes. Like TableDelaySecond, WriteParam saves it
        /// with no range check.
        /// </summary>
        public static readonly DependencyProperty TargetTableDelaySecondProperty =
            DependencyProperty.Register("TargetTableDelaySecond", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(1800));
        /// <summary>
        /// 数据库连接地址
        /// </summary>
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        /// <summary>
        /// WriteParam checks this as an address only when UseTargetTable is on and Password is
        /// non-blank. In every other case any text is saved.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 用户名
        /// </summary>
        public string DBUser
        {
            get { return (string)GetValue(DBUserProperty); }
            set { SetValue(DBUserProperty, value); }
        }
        public static readonly DependencyProperty DBUserProperty =
            DependencyProperty.Register("DBUser", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        /// <summary>
        /// Copied to and from Config.Password unchanged by ReadParam and WriteParam.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DBName
        {
            get { return (string)GetValue(DBNameProperty); }
            set { SetValue(DBNameProperty, value); }
        }
        public static readonly DependencyProperty DBNameProperty =
            DependencyProperty.Register("DBName", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 表名称
        /// </summary>
        public string TableName
        {
            get { return (string)GetValue(TableNameProperty); }
            set { SetValue(TableNameProperty, value); }
        }
        public static readonly DependencyProperty TableNameProperty =
            DependencyProperty.Register("TableName", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 启用看门狗
        /// </summary>
        public bool UseWatchDog
        {
            get { return (bool)GetValue(UseWatchDogProperty); }
            set { SetValue(UseWatchDogProperty, value); }
        }
        public static readonly DependencyProperty UseWatchDogProperty =
            DependencyProperty.Register("UseWatchDog", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 自动执行程序
        /// </summary>
        public bool UseAutoRun
        {
            get { return (bool)GetValue(UseAutoRunProperty); }
            set { SetValue(UseAutoRunProperty, value); }
        }
        public static readonly DependencyProperty UseAutoRunProperty =
            DependencyProperty.Register("UseAutoRun", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        #region 考勤窗口人脸验证
        /// <summary>
        /// 人脸识别证比设备更严格
        /// </summary>
        public bool UseFaceFWS
        {
            get { return (bool)GetValue(UseFaceFWSProperty); }
            set { SetValue(UseFaceFWSProperty, value); }
        }
        public static readonly DependencyProperty UseFaceFWSProperty =
            DependencyProperty.Register("UseFaceFWS", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 考勤窗口人脸验证阈值，阈值越小过滤的越严格
        /// </summary>
        public int FaceThreshold
        {
            get { return (int)GetValue(FaceThresholdProperty); }
            set { SetValue(FaceThresholdProperty, value); }
        }
        public static readonly DependencyProperty FaceThresholdProperty =
            DependencyProperty.Register("FaceThreshold", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(80));
        #endregion
        #region 微信二次开发
        /// <summary>
        /// 微信服务器地址
        /// </summary>
        public string ServiceIP
        {
            get { return (string)GetValue(ServiceIPProperty); }
            set { SetValue(ServiceIPProperty, value); }
        }
        public static readonly DependencyProperty ServiceIPProperty =
            DependencyProperty.Register("ServiceIP", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码
        /// </summary>
        public string ComputerPassword
        {
            // Maps to Config.ComputerPwd in both ReadParam and WriteParam, despite the different
            // name.
            get { return (string)GetValue(ComputerPasswordProperty); }
            set { SetValue(ComputerPasswordProperty, value); }
        }
        public static readonly DependencyProperty ComputerPasswordProperty =
            DependencyProperty.Register("ComputerPassword", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 自动处理刷卡记录
        /// </summary>
        public bool UseAutoGatherRecord
        {
            get { return (bool)GetValue(UseAutoGatherRecordProperty); }
            set { SetValue(UseAutoGatherRecordProperty, value); }
        }
        public static readonly DependencyProperty UseAutoGatherRecordProperty =
            DependencyProperty.Register("UseAutoGatherRecord", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(true));
        /// <summary>
        /// 自动处理刷卡记录时间类型序列
        /// </summary>
        public ObservableCollection<KeyValuePair<AutoGatherType, string>> AutoGatherTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AutoGatherType, string>>)GetValue(AutoGatherTypeListProperty); }
            set { SetValue(AutoGatherTypeListProperty, value); }
        }
        public static readonly DependencyProperty AutoGatherTypeListProperty =
            DependencyProperty.Register("AutoGatherTypeList", typeof(ObservableCollection<KeyValuePair<AutoGatherType, string>>), typeof(SystemSettingDialog), new PropertyMetadata(null));
        /// <summary>
        /// 选择的时间类型
        /// </summary>
        public AutoGatherType SelectedAutoGatherType
        {
            get { return (AutoGatherType)GetValue(SelectedAutoGatherTypeProperty); }
            set { SetValue(SelectedAutoGatherTypeProperty, value); }
        }
        /// <summary>
        /// Decides which of the next two values is loaded and saved: Time uses
        /// AutoGatherRecordMinute and Day uses AutoGatherRecordTime. The other value is neither
        /// read nor written.
        /// </summary>
        public static readonly DependencyProperty SelectedAutoGatherTypeProperty =
            DependencyProperty.Register("SelectedAutoGatherType", typeof(AutoGatherType), typeof(SystemSettingDialog), new PropertyMetadata(AutoGatherType.Day));
        /// <summary>
        /// 启用手机号作为卡号
        /// </summary>
        public bool UsePhoneNumberToCardNo
        {
            get { return (bool)GetValue(UsePhoneNumberToCardNoProperty); }
            set { SetValue(UsePhoneNumberToCardNoProperty, value); }
        }
        public static readonly DependencyProperty UsePhoneNumberToCardNoProperty =
            DependencyProperty.Register("UsePhoneNumberToCardNo", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(true));
        /// <summary>
        /// 自动刷卡记录时间 单位分钟
        /// </summary>
        public int AutoGatherRecordMinute
        {
            get { return (int)GetValue(AutoGatherRecordMinuteProperty); }
            set { SetValue(AutoGatherRecordMinuteProperty, value); }
        }
        /// <summary>
        /// The default of 480 minutes is eight hours.
        /// </summary>
        public static readonly DependencyProperty AutoGatherRecordMinuteProperty =
            DependencyProperty.Register("AutoGatherRecordMinute", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(480));
        /// <summary>
        /// 自动刷卡记录时间
        /// </summary>
        public DateTime AutoGatherRecordTime
        {
            get { return (DateTime)GetValue(AutoGatherRecordTimeProperty); }
            set { SetValue(AutoGatherRecordTimeProperty, value); }
        }
        public static readonly DependencyProperty AutoGatherRecordTimeProperty =
            DependencyProperty.Register("AutoGatherRecordTime", typeof(DateTime), typeof(SystemSettingDialog), new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)));
        #endregion        

        #region 预留地址
        /// <summary>
        /// 预留地址
        /// </summary>
        public ObservableCollection<IPRecord> IPList
        {
            get { return (ObservableCollection<IPRecord>)GetValue(IPListProperty); }
            set { SetValue(IPListProperty, value); }
        }
        /// <summary>
        /// ReadParam rebuilds this from Config.ReserveIPAddressList, and WriteParam writes it back
        /// as a list of trimmed strings.
        /// </summary>
        public static readonly DependencyProperty IPListProperty =
            DependencyProperty.Register("IPList", typeof(ObservableCollection<IPRecord>), typeof(SystemSettingDialog), new PropertyMetadata(null));
        #endregion
        #region 手机助手
        /// <summary>
        /// 启用超时审核
        /// </summary>
        public bool UseSmartSite
        {
            get { return (bool)GetValue(UseSmartSiteProperty); }
            set { SetValue(UseSmartSiteProperty, value); }
        }
        public static readonly DependencyProperty UseSmartSiteProperty =
            DependencyProperty.Register("UseSmartSite", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 查询超时审核 AppKey
        /// </summary>
        public string AppKey
        {
            get { return (string)GetValue(AppKeyProperty); }
            set { SetValue(AppKeyProperty, value); }
        }
        public static readonly DependencyProperty AppKeyProperty =
            DependencyProperty.Register("AppKey", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 查询超时审核 AppSecret
        /// </summary>
        public string AppSecret
        {
            get { return (string)GetValue(AppSecretProperty); }
            set { SetValue(AppSecretProperty, value); }
        }
        public static readonly DependencyProperty AppSecretProperty =
            DependencyProperty.Register("AppSecret", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 查询超时审核 接口地址
        /// </summary>
        public string AppIP
        {
            get { return (string)GetValue(AppIPProperty); }
            set { SetValue(AppIPProperty, value); }
        }
        public static readonly DependencyProperty AppIPProperty =
            DependencyProperty.Register("AppIP", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 查询超时审核 接口端口号
        /// </summary>
        public string AppPort
        {
            get { return (string)GetValue(AppPortProperty); }
            set { SetValue(AppPortProperty, value); }
        }
        /// <summary>
        /// Kept as a string and saved without parsing, unlike the listen ports above, which are
        /// int.
        /// </summary>
        public static readonly DependencyProperty AppPortProperty =
            DependencyProperty.Register("AppPort", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 查询超时审核 时间
        /// </summary>
        public int SmartSiteMinute
        {
            get { return (int)GetValue(SmartSiteMinuteProperty); }
            set { SetValue(SmartSiteMinuteProperty, value); }
        }
        /// <summary>
        /// The default is 120. WriteParam saves this value with no range check.
        /// </summary>
        public static readonly DependencyProperty SmartSiteMinuteProperty =
            DependencyProperty.Register("SmartSiteMinute", typeof(int), typeof(SystemSettingDialog), new PropertyMetadata(120));
        #endregion

        #region 预约服务
        /// <summary>
        /// 启用预约服务
        /// </summary>
        public bool UseReserveService
        {
            get { return (bool)GetValue(UseReserveServiceProperty); }
            set { SetValue(UseReserveServiceProperty, value); }
        }
        /// <summary>
        /// When on, WriteParam refuses to save unless the reserved address list holds at least one
        /// entry.
        /// </summary>
        public static readonly DependencyProperty UseReserveServiceProperty =
            DependencyProperty.Register("UseReserveService", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 启用协州对接
        /// </summary>
        public bool UseHCC
        {
            get { return (bool)GetValue(UseHCCProperty); }
            set { SetValue(UseHCCProperty, value); }
        }
        public static readonly DependencyProperty UseHCCProperty =
            DependencyProperty.Register("UseHCC", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 协州平台登录账号
        /// </summary>
        public string HCCUserName
        {
            get { return (string)GetValue(HCCUserNameProperty); }
            set { SetValue(HCCUserNameProperty, value); }
        }
        /// <summary>
        /// This and the other HCC values below are copied to and from Config as plain strings, with
        /// no validation in WriteParam.
        /// </summary>
        public static readonly DependencyProperty HCCUserNameProperty =
            DependencyProperty.Register("HCCUserName", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 协州平台登录密码
        /// </summary>
        public string HCCPwd
        {
            get { return (string)GetValue(HCCPwdProperty); }
            set { SetValue(HCCPwdProperty, value); }
        }
        public static readonly DependencyProperty HCCPwdProperty =
            DependencyProperty.Register("HCCPwd", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 协州平台服务ID
        /// </summary>
        public string HCCServiceID
        {
            get { return (string)GetValue(HCCServiceIDProperty); }
            set { SetValue(HCCServiceIDProperty, value); }
        }
        public static readonly DependencyProperty HCCServiceIDProperty =
            DependencyProperty.Register("HCCServiceID", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 协州平台服务名称
        /// </summary>
        public string HCCServiceName
        {
            get { return (string)GetValue(HCCServiceNameProperty); }
            set { SetValue(HCCServiceNameProperty, value); }
        }
        public static readonly DependencyProperty HCCServiceNameProperty =
            DependencyProperty.Register("HCCServiceName", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 协州平台服务地址
        /// </summary>
        public string HCCServiceAddr
        {
            get { return (string)GetValue(HCCServiceAddrProperty); }
            set { SetValue(HCCServiceAddrProperty, value); }
        }
        public static readonly DependencyProperty HCCServiceAddrProperty =
            DependencyProperty.Register("HCCServiceAddr", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 协州平台项目代码
        /// </summary>
        public string HCCProjectCode
        {
            get { return (string)GetValue(HCCProjectCodeProperty); }
            set { SetValue(HCCProjectCodeProperty, value); }
        }
        public static readonly DependencyProperty HCCProjectCodeProperty =
            DependencyProperty.Register("HCCProjectCode", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        #endregion
        #region TTS Tip Settings
        #region TTS Alarm
        /// <summary>
        /// 启用TTS语音报警 默认不开启
        /// </summary>
        public bool UseTTS
        {
            get { return (bool)GetValue(UseTTSProperty); }
            set { SetValue(UseTTSProperty, value); }
        }
        /// <summary>
        /// Maps to Config.UseTTSAlarm in ReadParam and WriteParam.
        /// </summary>
        public static readonly DependencyProperty UseTTSProperty =
            DependencyProperty.Register("UseTTS", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        #endregion
        #endregion

        /// <summary>
        /// Sets DialogResult only when WriteParam returns true. A failed validation therefore
        /// leaves the dialog open with the user's edits, and WriteParam has already shown its own
        /// message. An exception, for instance from SaveConfig, is shown as the Comm_Key1538 text
        /// followed by the exception message, and the dialog also stays open.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (WriteParam())
                {
                    this.DialogResult = DialogResultEx.OK;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1538) + ex.Message);
            }

        }

        /// <summary>
        /// Copies each stored setting into its matching property and runs once, from Loaded. Any
        /// exception is caught and logged at Error level, so properties not yet reached keep their
        /// registered defaults and the user sees no message.
        /// </summary>
        private void ReadParam()
        {
            try
            {
                if (this.Config != null)
                {
                    // Creates a fresh collection rather than clearing the one made in Loaded.
                    // Bindings pick up the new value because IPList is a dependency property.
                    this.IPList = new ObservableCollection<IPRecord>();
                    //读取配置
                    this.ListenPort = this.Config.ListenPort;
                    this.BHListenPort = this.Config.BHListenPort;
                    this.G7ListenPort = this.Config.G7ListenPort;
                    this.FingerListenPort = this.Config.FingerListenPort;
                    this.UseAutoUpdate = this.Config.UseAutoUpdate;
                    this.UseLogRecord = this.Config.UseLogRecord;
                    this.SelectedSysLogTime = (DeleteTimeType)this.Config.SelectedSysLogTime;
                    this.UseDBBackup = this.Config.UseDBBackup;
                    this.UseTTS = this.Config.UseTTSAlarm;
                    this.DBSavePath = this.Config.DBSavePath;
                    this.UseWatchDog = this.Config.UseWatchDog;
                    this.UseAutoRun = this.Config.UseAutoRun;
                    this.UseFace = this.Config.UseFace;
                    this.UseCardRecord = this.Config.UseCardRecord;
                    this.SelectedCardRecordTime = (DeleteTimeType)this.Config.SelectedCardRecordTime;
                    this.UseCaptureRecord = this.Config.UseCaptureRecord;
                    this.SelectedCaptureRecordTime = (DeleteTimeType)this.Config.SelectedCaptureRecordTime;
                    this.UseSDK = this.Config.UseSDK;
                    this.UseTable = this.Config.UseTable;
                    this.TableDelaySecond = this.Config.TableDelaySecond;
                    this.UseTargetTable = this.Config.UseTargetTable;
                    this.TargetTableDelaySecond = this.Config.TargetTableDelaySecond;
                    this.IP = this.Config.IP;
                    this.DBUser = this.Config.DBUser;
                    this.Password = this.Config.Password;
                    this.DBName = this.Config.DBName;
                    this.TableName = this.Config.TableName;
                    this.ServiceIP = this.Config.ServiceIP;
                    this.UserName = this.Config.UserName;
                    this.ComputerPassword = this.Config.ComputerPwd;
                    this.UseAutoGatherRecord = this.Config.UseAutoGatherRecord;
                    this.SelectedAutoGatherType = (AutoGatherType)this.Config.SelectedAutoGatherType;
                    // tmpInt is reused further down to parse the FuncType entries.
                    int tmpInt = 0;
                    DateTime dt;
                    // If parsing fails, the property keeps its registered default: 480 minutes, or
                    // midnight of the day the default was built. Types other than Time and Day
                    // leave both untouched.
                    switch (this.SelectedAutoGatherType)
                    {
                        case AutoGatherType.Time:
                            // Example: in Time mode a stored "480" sets 480 minutes, while text
                            // that is not a whole number fails the parse and leaves the minute
                            // value unchanged.
                            if (Int32.TryParse(this.Config.AutoGatherValue, out tmpInt))
                                this.AutoGatherRecordMinute = tmpInt;
                            break;
                        case AutoGatherType.Day:
                            if (DateTime.TryParse(this.Config.AutoGatherValue, out dt))
                                this.AutoGatherRecordTime = dt;
                            break;
                    }
                    this.UsePhoneNumberToCardNo = this.Config.UsePhoneNumberToCardNo;
                    this.UseReserveService = this.Config.UseReserveService;
                    this.UseSmartSite = this.Config.UseSmartSite;
                    this.AppKey = this.Config.AppKey;
                    this.AppSecret = this.Config.AppSecret;
                    this.AppIP = this.Config.AppIP;
                    this.AppPort = this.Config.AppPort;
                    this.SmartSiteMinute = this.Config.SmartSiteMinute;
                    this.UseHCC = this.Config.UseHCC;
                    this.HCCUserName = this.Config.HCCUserName;
                    this.HCCPwd = this.Config.HCCPwd;
                    this.HCCServiceID = this.Config.HCCServiceID;
                    this.HCCServiceName = this.Config.HCCServiceName;
                    this.HCCServiceAddr = this.Config.HCCServiceAddr;
                    this.HCCProjectCode = this.Config.HCCProjectCode;
                    //有效期
                    this.UseValidTime = this.Config.UseValidTime;
                    // btnValidPwd_Click can also overwrite UseValidTime and ValidTime from
                    // TimeValidityDialog before they are saved.
                    this.ValidTime = this.Config.ValidTime;
                    // Creates one IPRecord per stored string, keeping the stored order.
                    this.Config.ReserveIPAddressList.ForEach(c => this.IPList.Add(new IPRecord() { IP = c }));

                    if (string.IsNullOrWhiteSpace(this.DBSavePath))
                        this.DBSavePath = PathHelper.GetPath(PathType.DBBackup);
                    if (!string.IsNullOrWhiteSpace(this.Config.FuncType))
                    {
                        // Example: FuncType "1,,3,x" splits into "1", "3" and "x", because empty
                        // entries are dropped. "x" fails TryParse and is skipped, so typeList
                        // becomes {1, 3}.
                        string[] typeArray = this.Config.FuncType.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (typeArray != null)
                        {
                            HashSet<int> typeList = new HashSet<int>();
                            typeArray.ToList().ForEach(c =>
                                {
                                    if (Int32.TryParse(c, out tmpInt))
                                        typeList.Add(tmpInt);
                                });
                            // Assigns IsChecked on every entry, clearing as well as setting it, so
                            // for {1, 3} only the entries tagged 1 and 3 end up checked. When
                            // FuncType is blank this whole block is skipped and the entries keep
                            // their initial state.
                            foreach (ListBoxItemRecord item in this.StartUpFuncTypeList)
                            {
                                item.IsChecked = typeList.Contains(item.Tag);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("读取系统配置时异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// Runs every check first and returns false at the first failure, after showing its message
        /// and before any Config field is assigned. Only when all checks pass does it copy the
        /// properties into Config, rebuild FuncType and call SaveConfig. With a null Config it
        /// returns false without any message.
        /// </summary>
        private bool WriteParam()
        {
            //判断读取的配置是否合理
            if (this.Config != null)
            {
                // This address format check applies only when record return is enabled and a
                // password has been entered. With a blank password any IP text passes.
                if (UseTargetTable)
                {
                    if (!string.IsNullOrWhiteSpace(this.Password))
                    {
                        if (!NetHelper.CheckIP(this.IP))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1542));
                            return false;
                        }
                    }
                }
                if (this.UseAutoGatherRecord)
                {//如果使用自动刷卡记录
                    if (this.SelectedAutoGatherType == AutoGatherType.Time)
                    {
                        // The 20-minute minimum applies only in Time mode with automatic processing
                        // switched on. In Day mode the minute value is saved unchecked.
                        if (AutoGatherRecordMinute < 20)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2273));
                            return false;
                        }
                    }
                }
                // The reserve service needs at least one reserved address. With the service off,
                // an empty list is allowed.
                if (this.UseReserveService)
                {
                    if (this.IPList.Count == 0)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2838));
                        return false;
                    }
                }
                // The checks run in order and stop at the first failure: a blank entry
                // (Comm_Key2804), then a malformed address (Comm_Key2590), then a duplicate
                // (Comm_Key2672).
                if (this.IPList.Count > 0)
                {
                    foreach (IPRecord item in this.IPList)
                    {
                        // Blanks must be rejected before the trimming below, since calling Trim on
                        // a null IP would throw.
                        if (string.IsNullOrWhiteSpace(item.IP))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2804));
                            return false;
                        }
                    }
                    // Trims the records themselves, so the grid shows the trimmed text even if a
                    // later check fails. ToList supplies the List.ForEach used here.
                    this.IPList.ToList().ForEach(c => c.IP = c.IP.Trim());
                    foreach (IPRecord item in this.IPList)
                    {
                        // The text was already trimmed above, so this second Trim does not change
                        // the result.
                        if (!NetHelper.CheckIP(item.IP.Trim()))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2590));
                            return false;
                        }
                    }
                    // Distinct compares IPRecord instances with the type's own Equals and
                    // GetHashCode. The duplicate message appears when that leaves fewer items than
                    // the list holds.
                    if (this.IPList.Distinct().ToList().Count < this.IPList.Count)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2672));
                        return false;
                    }
                }
                //写入配置
                this.Config.ListenPort = this.ListenPort;
                this.Config.BHListenPort = this.BHListenPort;
                this.Config.G7ListenPort = this.G7ListenPort;
                this.Config.FingerListenPort = this.FingerListenPort;
                this.Config.UseAutoUpdate = this.UseAutoUpdate;
                this.Config.UseLogRecord = this.UseLogRecord;
                // Enum selections go back into Config as ints, the reverse of the casts in
                // ReadParam.
                this.Config.SelectedSysLogTime = (int)this.SelectedSysLogTime;
                this.Config.UseDBBackup = this.UseDBBackup;
                this.Config.UseTTSAlarm = this.UseTTS;
                this.Config.DBSavePath = this.DBSavePath;
                this.Config.UseWatchDog = this.UseWatchDog;
                this.Config.UseAutoRun = this.UseAutoRun;
                this.Config.UseFace = this.UseFace;
                this.Config.UseCardRecord = this.UseCardRecord;
                this.Config.SelectedCardRecordTime = (int)this.SelectedCardRecordTime;
                this.Config.UseCaptureRecord = this.UseCaptureRecord;
                this.Config.SelectedCaptureRecordTime = (int)this.SelectedCaptureRecordTime;
                this.Config.UseSDK = this.UseSDK;
                this.Config.UseTable = this.UseTable;
                this.Config.TableDelaySecond = this.TableDelaySecond;
                this.Config.UseTargetTable = this.UseTargetTable;
                this.Config.TargetTableDelaySecond = this.TargetTableDelaySecond;
                this.Config.IP = this.IP;
                this.Config.DBUser = this.DBUser;
                // Kept plain, as loading gives it; the settings file encrypts it (WriteConfig).
                this.Config.Password = this.Password;
                this.Config.DBName = this.DBName;
                this.Config.TableName = this.TableName;
                this.Config.ComputerPwd = this.ComputerPassword;
                this.Config.UseAutoGatherRecord = this.UseAutoGatherRecord;
                this.Config.SelectedAutoGatherType = (int)this.SelectedAutoGatherType;
                // Only one of the two values is stored, chosen by type. Day mode keeps the
                // full date and time to the second. Any other mode keeps the minute count as plain
                // digits, for example 480 becomes "480". ReadParam parses whichever form matches
                // the saved type.
                this.Config.AutoGatherValue = this.SelectedAutoGatherType == AutoGatherType.Day ? this.AutoGatherRecordTime.ToString("yyyy-MM-dd HH:mm:ss") : this.AutoGatherRecordMinute.ToString();
                this.Config.UsePhoneNumberToCardNo = this.UsePhoneNumberToCardNo;
                this.Config.UseReserveService = this.UseReserveService;
                this.Config.UseSmartSite = this.UseSmartSite;
                this.Config.AppKey = this.AppKey;
                this.Config.AppSecret = this.AppSecret;
                this.Config.AppIP = this.AppIP;
                this.Config.AppPort = this.AppPort;
                this.Config.SmartSiteMinute = this.SmartSiteMinute;
                this.Config.UseHCC = this.UseHCC;
                this.Config.HCCUserName = this.HCCUserName;
                this.Config.HCCPwd = this.HCCPwd;
                this.Config.HCCServiceID = this.HCCServiceID;
                this.Config.HCCServiceName = this.HCCServiceName;
                this.Config.HCCServiceAddr = this.HCCServiceAddr;
                this.Config.HCCProjectCode = this.HCCProjectCode;
                //有效期
                this.Config.UseValidTime = this.UseValidTime;
                this.Config.ValidTime = this.ValidTime;
                // Saves the addresses in grid order, with the trimmed text from above.
                this.Config.ReserveIPAddressList = this.IPList.Select(c => c.IP).ToList();
                // Cleared first, so that unchecking every entry saves an empty string instead of
                // keeping the previous list.
                this.Config.FuncType = string.Empty;
                var typeList = this.StartUpFuncTypeList.ToList().FindAll(c => c.IsChecked);
                if (typeList != null && typeList.Count > 0)
                {
                    string str = string.Empty;
                    // Example: checked entries tagged 2 and 5 build "2,5,", and the Substring
                    // below drops the trailing comma to give "2,5". The count check above
                    // guarantees at least one comma, so the string is never empty here.
                    typeList.ForEach(c => str += string.Format("{0},", c.Tag));
                    str = str.Substring(0, str.Length - 1);
                    this.Config.FuncType = str;
                }
                // Called last, after every field has been assigned.
                this.Config.SaveConfig();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设备有效时间可见性
        /// </summary>
        public Visibility DevValidityVisbility
        {
            get { return (Visibility)GetValue(DevValidityVisbilityProperty); }
            set { SetValue(DevValidityVisbilityProperty, value); }
        }
        /// <summary>
        /// Stays Collapsed until TextBlock_PreviewMouseLeftButtonDown has counted enough clicks,
        /// and is collapsed again after a wrong entry in btnValidPwd_Click.
        /// </summary>
        public static readonly DependencyProperty DevValidityVisbilityProperty =
            DependencyProperty.Register("DevValidityVisbility", typeof(Visibility), typeof(SystemSettingDialog), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// 进入设备有效期密码
        /// </summary>
        public string DevValidityPwd
        {
            get { return (string)GetValue(DevValidityPwdProperty); }
            set { SetValue(DevValidityPwdProperty, value); }
        }
        /// <summary>
        /// Holds the text typed into the hidden panel, which btnValidPwd_Click compares.
        /// </summary>
        public static readonly DependencyProperty DevValidityPwdProperty =
            DependencyProperty.Register("DevValidityPwd", typeof(string), typeof(SystemSettingDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 是否使用设备有效期
        /// </summary>
        public bool UseValidTime
        {
            get { return (bool)GetValue(UseValidTimeProperty); }
            set { SetValue(UseValidTimeProperty, value); }
        }
        public static readonly DependencyProperty UseValidTimeProperty =
            DependencyProperty.Register("UseValidTime", typeof(bool), typeof(SystemSettingDialog), new PropertyMetadata(false));
        /// <summary>
        /// 有效时间
        /// </summary>
        public DateTime ValidTime
        {
            get { return (DateTime)GetValue(ValidTimeProperty); }
            set { SetValue(ValidTimeProperty, value); }
        }
        /// <summary>
        /// Captured once, when the static field is initialized, so every dialog in the process
        /// starts from that same moment until ReadParam loads Config.ValidTime.
        /// </summary>
        public static readonly DependencyProperty ValidTimeProperty =
            DependencyProperty.Register("ValidTime", typeof(DateTime), typeof(SystemSettingDialog), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Counts clicks on the text block toward revealing the validity panel. As an instance
        /// field it starts at zero for each new dialog, and only a wrong entry resets it.
        /// </summary>
        private int DownNum = 0;
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Example: clicks one through ten raise DownNum from 0 to 10. The eleventh click finds
            // it no longer below 10 and shows the panel, and later clicks keep setting Visible
            // without counting further.
            if (DownNum < 10)
                DownNum++;
            else
                DevValidityVisbility = Visibility.Visible;
        }

        private void btnValidPwd_Click(object sender, RoutedEventArgs e)
        {
            // Compares the entered text exactly, case included, with two fixed strings. The first
            // opens DevValidityDialog with no result callback, so nothing in this dialog changes
            // afterwards.
            if (DevValidityPwd == "<DEV_VALIDITY_PASSWORD>")
            {
                DevValidityDialog dialog = new DevValidityDialog();
                dialog.ShowDialog(null);
            }
            else if (DevValidityPwd == "<TIME_VALIDITY_PASSWORD>")
            {//时间设置窗口
                TimeValidityDialog dialog = new TimeValidityDialog();
                // The callback copies the new values only when that dialog closes with OK. They
                // reach the saved config only if this dialog's OK then runs WriteParam, which
                // writes UseValidTime and ValidTime.
                dialog.ShowDialog(dialogArgs =>
                {
                    if (dialogArgs.DialogResult == DialogResultEx.OK)
                    {
                        this.UseValidTime = dialog.UseValidTime;
                        this.ValidTime = dialog.ValidTime;
                    }
                });
            }
            else
            {//密码输入错误
                // A wrong entry restarts the click count and hides the panel, so eleven more
                // clicks are needed to show it again. The typed text in DevValidityPwd is left as
                // it was.
                DownNum = 0;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1268));
                DevValidityVisbility = Visibility.Collapsed;
            }
        }
    }
}
