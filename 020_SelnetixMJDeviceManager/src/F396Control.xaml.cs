/*
 * A WPF user control for editing one F396 door device selected in the device tree. It shows the
 * device's info, reads and writes its parameters, and reads, imports and deletes the personnel
 * records stored on it. Almost all state lives in dependency properties that the XAML binds to.
 * ParseParams fills them from the cached F396Device, RefreshVolume and DownloadParams fill them
 * from the device, and UploadParams and FillParams push them back to the device and the cache.
 * Each device call goes through YKTCmdHelper with the device IP and ends in a callback. Each
 * expander-driven method calls the callback it was given once its work ends, is cancelled or finds
 * no device.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.FC8800.Struct;
using Selnetix.FC8800.Protocol;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using LanguageType = Selnetix.F396.Struct.LanguageType;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Protocol;
using System.Windows.Threading;
using System.ComponentModel;
using Selnetix.Config;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// F396Control.xaml 的交互逻辑
    /// </summary>
    public partial class F396Control : UserControl, IBindingControl
    {
        #region 构造函数

        /// <summary>
        /// Builds the personnel collections and option lists before any binding reads them, then
        /// points the expander buttons at methods of this class. Each expander action is an
        /// Action&lt;Action&gt;: the method receives a callback and calls it when its device round
        /// trip finishes, including on cancel or when no device is selected.
        /// </summary>
        public F396Control()
        {
            InitializeComponent();

            // Both grids bind to these collections, so they are created here instead of staying at
            // the registered default of null. Init swaps in fresh instances again later.
            this.DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecordF396>();
            this.UploadPersonnelList = new ObservableCollection<MachinePersonnelRecordF396>();
            // AllDownloadList keeps every record read from the device. DownloadPersonnelList is
            // the filtered view the grid shows, and the DisplayOnlyDownload change callback
            // rebuilds that view from AllDownloadList.
            this.AllDownloadList = new List<MachinePersonnelRecordF396>();

       

            // CommHelper.Fill turns each enum into key and display-text pairs for the combo boxes,
            // and the Selected* properties hold the chosen key.
            this.UserTypeList = CommHelper.Fill<UserType>();
            this.AccessSignTypeList = CommHelper.Fill<AccessSignType>();
            this.DoorStatusList = CommHelper.Fill<DoorStatus>();
            this.EnterEnrollTypeList = CommHelper.Fill<EnterEnrollType>();
            this.WiegandTypeList = CommHelper.Fill<WGType>();
            this.LanguageList = CommHelper.Fill<LanguageType>();
            this.VerifyModeList = CommHelper.Fill<VerifyMode396>();
            this.BrightLedTypeList = CommHelper.Fill<BrightLedType>();
            // The Fill result assigned just above is replaced, so LanguageList holds exactly two
            // entries: CHS at index 0 and EN at index 1. ParseParams depends on this order when it
            // sets cmbBox.SelectedIndex from the language.
            this.LanguageList = new ObservableCollection<KeyValuePair<LanguageType, string>>();
            this.LanguageList.Add(new KeyValuePair<LanguageType, string>(LanguageType.CHS, LanguageManager.GetString(LanguageType.CHS)));
            this.LanguageList.Add(new KeyValuePair<LanguageType, string>(LanguageType.EN, LanguageManager.GetString(LanguageType.EN)));

            // When the configuration has a service list with an entry named like the last used
            // service, that entry's address seeds both server hosts. The two fixed ports below
            // then replace the registered defaults of 5005 and 0. With no list or no matching
            // entry, the hosts stay empty and the default ports remain.
            if (ServiceInfoConfig.Single.ServiceInfoList != null)
            {
                var serviceInfo = ServiceInfoConfig.Single.ServiceInfoList.Find(c => c.Name == ServiceInfoConfig.Single.LastServiceName);
                if (serviceInfo != null)
                {
                    ServerHost = serviceInfo.Address;
                    ServerPort = 7005;
                    
                    PushServerHost = serviceInfo.Address;
                    PushServerPort = 9001;
                }
            }

            // Drops the first pair that Fill produced, so that AccessSignType value is never
            // offered in the combo box. This step needs Fill to return at least one entry, because
            // RemoveAt(0) on an empty collection throws.
            this.AccessSignTypeList.RemoveAt(0);
            // expander2 reloads device info and counts through RefreshVolume. expander3 downloads
            // or uploads the parameter set. expander5 queries the device's personnel and imports
            // the checked records.
            expander2.RefreshAction = new Action<Action>(this.RefreshVolume);
            expander3.DownloadAction = new Action<Action>(this.DownloadParams);
            expander3.UploadAction = new Action<Action>(this.UploadParams);
            expander5.RefreshAction = new Action<Action>(this.RefreshQueryPersonnel);
            expander5.DownloadAction = new Action<Action>(this.DownloadPersonnel);
        }

        #endregion

        #region 私有

        /// <summary>
        /// Assigned by CheckBox_Loaded1 when the time-interval check box in the template loads.
        /// </summary>
        private CheckBox TimeIntervalChkBox;

        /// <summary>
        /// Backing field for ExpanderDic. It stays null until the first read of that property.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic;
        #endregion

        #region 公开属性

        /// <summary>
        /// Passed to BatchDeviceParamsDialog when the delete or privilege actions run in batch
        /// mode, so the dialog knows which kind of device tree it serves.
        /// </summary>
        public ObjectType TreeType
        {
            get { return ObjectType.F396Device; }
        }

        /// <summary>
        /// 初始化控件的信息
        /// </summary>
        public void Init()
        {
            // Fresh collections replace the rows left by the previously shown device, so one
            // device's records never appear under another.
            this.UploadPersonnelList = new ObservableCollection<MachinePersonnelRecordF396>();
            this.DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecordF396>();


            // The displayed system time and the running clock both start from the PC time. The
            // device is only brought into line when PathButton_Click succeeds.
            this.SysDateTime = DateTime.Now;
            clock.Start(DateTime.Now);

            // Values cached on the F396Device are shown at once. RefreshVolume then asks the
            // device for live info and counts. It gets a no-op callback because no expander is
            // waiting on this call.
            if (DevObj != null)
            {
                ParseParams(DevObj);
                this.RefreshVolume(() => { });
            }

        }

        /// <summary>
        /// 退出控件操作
        /// </summary>
        public void Exit()
        {
            // Only the two visible lists are cleared. AllDownloadList keeps its records until the
            // next RefreshQueryPersonnel replaces it.
            UploadPersonnelList.Clear();
            DownloadPersonnelList.Clear();
        }

        /// <summary>
        /// 当前载入的人员复选框
        /// </summary>
        public CheckBox PerChkBox { get; private set; }

        /// <summary>
        /// Every record read by the latest RefreshQueryPersonnel, across all of its batches. It is
        /// replaced with a new list at the start of each query, never cleared in place.
        /// </summary>
        public List<MachinePersonnelRecordF396> AllDownloadList { get; private set; }

        /// <summary>
        /// 所选择的设备
        /// </summary>
        public F396Device DevObj
        {
            // Re-evaluated on every read from the focused node of the device tree. It is null when
            // nothing is focused or when the focused node holds another kind of device. Handlers
            // that read it inside a later callback use whatever node is focused at that moment.
            // DownloadPersonnel copies it into focusDevice so the whole run stays on one device.
            get
            {
                if (DeviceTreeHelper.Single.TreeView.FocusNode != null)
                {
                    return DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as F396Device;
                }
                else
                {
                    return null;
                }

            }
        }
        #endregion

        /// <summary>
        /// 获取页面上的 Expander的字典集合。 在删除操作的时候，由于一个Expander对应两个页面，删除按钮找不到所关联的页面，把Expander放到字典中，通过DeleteNode去获取。
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            // Built on first read and then cached. Only keys 1 and 2 are ever added, so a lookup
            // with any other key finds nothing.
            get
            {
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add(1, expander1);//设备参数
                    m_ExpanderDic.Add(2, expander2);//音量
                }
                return m_ExpanderDic;
            }
        }

        #region 公开依赖属性

        #region DevDateTime

        public DateTime DevDateTime
        {
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { this.SetValue(DevDateTimeProperty, value); }
        }
        /// <summary>
        /// The default DateTime.Now is evaluated once, when the static field initialises. It
        /// therefore holds the moment the type was first used, not the moment each control is
        /// created. The other DateTime defaults below work the same way.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty
            = DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(DateTime.Now));
        #endregion

        #region SysDateTime

        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { this.SetValue(SysDateTimeProperty, value); }
        }
        /// <summary>
        /// Set to the PC time by Init and again after a successful time sync.
        /// </summary>
        public static readonly DependencyProperty SysDateTimeProperty
            = DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(DateTime.Now));

        #endregion

        #region DevName

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DevName
        {
            get { return (string)GetValue(DevNameProperty); }
            set { this.SetValue(DevNameProperty, value); }
        }
        /// <summary>
        /// Written by RefreshVolume, DownloadParams and ParseParams, and read by UploadParams and
        /// FillParams. The name typed by the user therefore reaches the device only through an
        /// upload.
        /// </summary>
        public static readonly DependencyProperty DevNameProperty
            = DependencyProperty.Register("DevName", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region Firmware

        /// <summary>
        /// 固件版本号
        /// </summary>
        public string Firmware
        {
            get { return (string)GetValue(FirmwareProperty); }
            set { this.SetValue(FirmwareProperty, value); }
        }
        public static readonly DependencyProperty FirmwareProperty
            = DependencyProperty.Register("Firmware", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

      

        #region FpVer

        /// <summary>
        /// 指纹算法版本
        /// </summary>
        public string FpVer
        {
            get { return (string)GetValue(FpVerProperty); }
            set { this.SetValue(FpVerProperty, value); }
        }
        public static readonly DependencyProperty FpVerProperty
            = DependencyProperty.Register("FpVer", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region FaceVer

        /// <summary>
        /// 人脸算法版本
        /// </summary>
        public string FaceVer
        {
            get { return (string)GetValue(FaceVerProperty); }
            set { this.SetValue(FaceVerProperty, value); }
        }
        public static readonly DependencyProperty FaceVerProperty
            = DependencyProperty.Register("FaceVer", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));

        #endregion

        #region PvVer

        /// <summary>
        /// 静默活体算法版本
        /// </summary>
        public string PvVer
        {
            get { return (string)GetValue(PvVerProperty); }
            set { this.SetValue(PvVerProperty, value); }
        }
        public static readonly DependencyProperty PvVerProperty
            = DependencyProperty.Register("PvVer", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region MaxBufferLen

        /// <summary>
        /// 最大缓存数量
        /// </summary>
        public int MaxBufferLen
        {
            get { return (int)GetValue(MaxBufferLenProperty); }
            set { this.SetValue(MaxBufferLenProperty, value); }
        }
        /// <summary>
        /// This property and the limit and count properties after it are written only by
        /// RefreshVolume, from the device's base info record. CheckParams reads ManagerCount as
        /// well.
        /// </summary>
        public static readonly DependencyProperty MaxBufferLenProperty
            = DependencyProperty.Register("MaxBufferLen", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region UserLimit

        /// <summary>
        /// 最大用户数量
        /// </summary>
        public int UserLimit
        {
            get { return (int)GetValue(UserLimitProperty); }
            set { this.SetValue(UserLimitProperty, value); }
        }
        public static readonly DependencyProperty UserLimitProperty
            = DependencyProperty.Register("UserLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region FpLimit

        /// <summary>
        /// 最大指纹数量
        /// </summary>
        public int FpLimit
        {
            get { return (int)GetValue(FpLimitProperty); }
            set { this.SetValue(FpLimitProperty, value); }
        }
        public static readonly DependencyProperty FpLimitProperty
            = DependencyProperty.Register("FpLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region FaceLimit

        /// <summary>
        /// 最大人脸数量
        /// </summary>
        public int FaceLimit
        {
            get { return (int)GetValue(FaceLimitProperty); }
            set { this.SetValue(FaceLimitProperty, value); }
        }
        public static readonly DependencyProperty FaceLimitProperty
            = DependencyProperty.Register("FaceLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region PwdLimit

        /// <summary>
        /// 最大密码数量
        /// </summary>
        public int PwdLimit
        {
            get { return (int)GetValue(PwdLimitProperty); }
            set { this.SetValue(PwdLimitProperty, value); }
        }
        public static readonly DependencyProperty PwdLimitProperty
            = DependencyProperty.Register("PwdLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region CardLimit

        /// <summary>
        /// 最大卡数量
        /// </summary>
        public int CardLimit
        {
            get { return (int)GetValue(CardLimitProperty); }
            set { this.SetValue(CardLimitProperty, value); }
        }
        public static readonly DependencyProperty CardLimitProperty
            = DependencyProperty.Register("CardLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region LogLimit

        /// <summary>
        /// 最大记录数量
        /// </summary>
        public int LogLimit
        {
            get { return (int)GetValue(LogLimitProperty); }
            set { this.SetValue(LogLimitProperty, value); }
        }
        public static readonly DependencyProperty LogLimitProperty
            = DependencyProperty.Register("LogLimit", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region UserCount

        /// <summary>
        /// 用户数量
        /// </summary>
        public int UserCount
        {
            get { return (int)GetValue(UserCountProperty); }
            set { this.SetValue(UserCountProperty, value); }
        }
        public static readonly DependencyProperty UserCountProperty
            = DependencyProperty.Register("UserCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region ManagerCount

        /// <summary>
        /// 管理员数量
        /// </summary>
        public int ManagerCount
        {
            get { return (int)GetValue(ManagerCountProperty); }
            set { this.SetValue(ManagerCountProperty, value); }
        }
        /// <summary>
        /// Besides being displayed, ManagerCount is checked by CheckParams, which rejects values
        /// above 10.
        /// </summary>
        public static readonly DependencyProperty ManagerCountProperty
            = DependencyProperty.Register("ManagerCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region FpCount

        /// <summary>
        /// 指纹数量
        /// </summary>
        public int FpCount
        {
            get { return (int)GetValue(FpCountProperty); }
            set { this.SetValue(FpCountProperty, value); }
        }
        public static readonly DependencyProperty FpCountProperty
            = DependencyProperty.Register("FpCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region FaceCount

        /// <summary>
        /// 人脸数量
        /// </summary>
        public int FaceCount
        {
            get { return (int)GetValue(FaceCountProperty); }
            set { this.SetValue(FaceCountProperty, value); }
        }
        public static readonly DependencyProperty FaceCountProperty
            = DependencyProperty.Register("FaceCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region PwdCount

        /// <summary>
        /// 密码数量
        /// </summary>
        public int PwdCount
        {
            get { return (int)GetValue(PwdCountProperty); }
            set { this.SetValue(PwdCountProperty, value); }
        }
        public static readonly DependencyProperty PwdCountProperty
            = DependencyProperty.Register("PwdCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region CardCount

        /// <summary>
        /// 卡数量
        /// </summary>
        public int CardCount
        {
            get { return (int)GetValue(CardCountProperty); }
            set { this.SetValue(CardCountProperty, value); }
        }
        public static readonly DependencyProperty CardCountProperty
            = DependencyProperty.Register("CardCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region LogCount

        /// <summary>
        /// 记录数量
        /// </summary>
        public int LogCount
        {
            get { return (int)GetValue(LogCountProperty); }
            set { this.SetValue(LogCountProperty, value); }
        }
        public static readonly DependencyProperty LogCountProperty
            = DependencyProperty.Register("LogCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region AllLogCount

        /// <summary>
        /// 全记录数量
        /// </summary>
        public int AllLogCount
        {
            get { return (int)GetValue(AllLogCountProperty); }
            set { this.SetValue(AllLogCountProperty, value); }
        }
        public static readonly DependencyProperty AllLogCountProperty
            = DependencyProperty.Register("AllLogCount", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region  DeviceUUID

        /// <summary>
        /// 设备Id
        /// </summary>
        public string DeviceUUID
        {
            get { return (string)GetValue(DeviceUUIDProperty); }
            set { this.SetValue(DeviceUUIDProperty, value); }
        }
        /// <summary>
        /// Filled from baseInfo.DeviceId by RefreshVolume. It is display-only and no upload here
        /// sends it back.
        /// </summary>
        public static readonly DependencyProperty DeviceUUIDProperty
            = DependencyProperty.Register("DeviceUUID", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));

        #endregion

        #region Mode

        /// <summary>
        /// 模式为两种：1、直接操作门禁机（单一设备模式）。2、通过控制服务操作门禁机（网络模式）
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// BindsTwoWayByDefault lets a plain binding in the host write changes back. When Mode is
        /// TreeMode.Batches, the delete and privilege handlers open BatchDeviceParamsDialog instead
        /// of acting on the focused device, and per-row ResultCode updates are skipped.
        /// </summary>
        public static readonly DependencyProperty ModeProperty
            = DependencyProperty.Register("Mode", typeof(TreeMode), typeof(F396Control),
            new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region DownloadPeronnelList
        /// <summary>
        /// 读出门禁机人员
        /// </summary>
        public ObservableCollection<MachinePersonnelRecordF396> DownloadPersonnelList
        {
            get { return (ObservableCollection<MachinePersonnelRecordF396>)GetValue(DownloadPersonnelListProperty); }
            set { this.SetValue(DownloadPersonnelListProperty, value); }
        }
        /// <summary>
        /// Rows shown in the read grid. RefreshQueryPersonnel and the DisplayOnlyDownload callback
        /// fill it from AllDownloadList, and DownloadPersonnel replaces single rows in place by
        /// index.
        /// </summary>
        public static readonly DependencyProperty DownloadPersonnelListProperty
            = DependencyProperty.Register("DownloadPersonnelList", typeof(ObservableCollection<MachinePersonnelRecordF396>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region UploadPeronnelList
        /// <summary>
        /// 添加人员
        /// </summary>
        public ObservableCollection<MachinePersonnelRecordF396> UploadPersonnelList
        {
            get { return (ObservableCollection<MachinePersonnelRecordF396>)GetValue(UploadPersonnelListProperty); }
            set { this.SetValue(UploadPersonnelListProperty, value); }
        }
        /// <summary>
        /// Filled by btnSelectedPersonnel_Click with records built from chosen tree personnel.
        /// </summary>
        public static readonly DependencyProperty UploadPersonnelListProperty
            = DependencyProperty.Register("UploadPersonnelList", typeof(ObservableCollection<MachinePersonnelRecordF396>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region DisplayOnlyDownload
        /// <summary>
        /// 显示只有下载
        /// </summary>
        public bool DisplayOnlyDownload
        {
            get { return (bool)GetValue(DisplayOnlyDownloadProperty); }
            set { this.SetValue(DisplayOnlyDownloadProperty, value); }
        }
        /// <summary>
        /// Rebuilds the visible grid from AllDownloadList whenever the flag changes. When true,
        /// only records with IsDownload set are kept; when false, all are shown. For example, three
        /// records with IsDownload true, false, true give two rows when on and three when off. The
        /// callback does nothing in the designer or before a query has put records into
        /// AllDownloadList.
        /// </summary>
        public static readonly DependencyProperty DisplayOnlyDownloadProperty
            = DependencyProperty.Register("DisplayOnlyDownload", typeof(bool), typeof(F396Control),
            new PropertyMetadata(false,
                (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    var sender = o as F396Control;
                    if (DesignerProperties.GetIsInDesignMode(sender) == false)
                    {
                        if (sender.AllDownloadList.Count > 0)
                        {
                            // Clearing and re-adding keeps the same collection instance, so
                            // bindings already attached to DownloadPersonnelList keep working.
                            sender.DownloadPersonnelList.Clear();
                            if ((bool)e.NewValue == true)
                            {
                                sender.AllDownloadList.ForEach(c =>
                                {
                                    if (c.IsDownload)
                                    {
                                        sender.DownloadPersonnelList.Add(c);
                                    }
                                });
                            }
                            else
                            {
                                sender.AllDownloadList.ForEach(c =>
                                {
                                    sender.DownloadPersonnelList.Add(c);
                                });
                            }
                        }
                    }
                }));
        #endregion

    
        #region LanguageList

        /// <summary>
        /// 语言
        /// </summary>
        public ObservableCollection<KeyValuePair<LanguageType, string>> LanguageList
        {
            get { return (ObservableCollection<KeyValuePair<LanguageType, string>>)GetValue(LanguageListProperty); }
            set { this.SetValue(LanguageListProperty, value); }
        }
        public static readonly DependencyProperty LanguageListProperty
            = DependencyProperty.Register("LanguageList", typeof(ObservableCollection<KeyValuePair<LanguageType, string>>), typeof(F396Control),
            new PropertyMetadata(null));

        #endregion

        #region SelectedLanguage

        public LanguageType SelectedLanguage
        {
            get { return (LanguageType)GetValue(SelectedLanguageProperty); }
            set { this.SetValue(SelectedLanguageProperty, value); }
        }
        /// <summary>
        /// Default EN. DownloadParams and ParseParams overwrite it with the device's or cache's
        /// language.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageProperty
            = DependencyProperty.Register("SelectedLanguage", typeof(LanguageType), typeof(F396Control),
            new PropertyMetadata(LanguageType.EN));
        #endregion

        #region UserTypeList

        /// <summary>
        /// 用户类型
        /// </summary>
        public ObservableCollection<KeyValuePair<UserType, string>> UserTypeList
        {
            get { return (ObservableCollection<KeyValuePair<UserType, string>>)GetValue(UserTypeListProperty); }
            set { this.SetValue(UserTypeListProperty, value); }
        }
        public static readonly DependencyProperty UserTypeListProperty
            = DependencyProperty.Register("UserTypeList", typeof(ObservableCollection<KeyValuePair<UserType, string>>), typeof(F396Control),
            new PropertyMetadata(null));

        #endregion

        #region SelectedUserType
        public UserType SelectedUserType
        {
            get { return (UserType)GetValue(SelectedUserTypeProperty); }
            set { this.SetValue(SelectedUserTypeProperty, value); }
        }
        public static readonly DependencyProperty SelectedUserTypeProperty
            = DependencyProperty.Register("SelectedUserType", typeof(UserType), typeof(F396Control),
            new PropertyMetadata(UserType.User));
        #endregion

        #region StartTime

        /// <summary>
        /// 有效期起始
        /// </summary>
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { this.SetValue(StartTimeProperty, value); }
        }
        /// <summary>
        /// The default is midnight of the day the type was first used, because DateTime.Now.Date is
        /// read once at registration.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty
            = DependencyProperty.Register("StartTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(DateTime.Now.Date));

        #endregion

        #region EndTime

        /// <summary>
        /// 有效期截止
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { this.SetValue(EndTimeProperty, value); }
        }
        public static readonly DependencyProperty EndTimeProperty
            = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(new DateTime(2099,12,31)));
        #endregion

        #region Week7

        /// <summary>
        /// 星期日
        /// </summary>
        public int Week7
        {
            get { return (int)GetValue(Week7Property); }
            set { this.SetValue(Week7Property, value); }
        }
        public static readonly DependencyProperty Week7Property
            = DependencyProperty.Register("Week7", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week6

        /// <summary>
        /// 星期六
        /// </summary>
        public int Week6
        {
            get { return (int)GetValue(Week6Property); }
            set { this.SetValue(Week6Property, value); }
        }
        public static readonly DependencyProperty Week6Property
            = DependencyProperty.Register("Week6", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week5

        /// <summary>
        /// 星期五
        /// </summary>
        public int Week5
        {
            get { return (int)GetValue(Week5Property); }
            set { this.SetValue(Week5Property, value); }
        }
        public static readonly DependencyProperty Week5Property
            = DependencyProperty.Register("Week5", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week4

        /// <summary>
        /// 星期四
        /// </summary>
        public int Week4
        {
            get { return (int)GetValue(Week4Property); }
            set { this.SetValue(Week4Property, value); }
        }
        public static readonly DependencyProperty Week4Property
            = DependencyProperty.Register("Week4", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week3

        /// <summary>
        /// 星期三
        /// </summary>
        public int Week3
        {
            get { return (int)GetValue(Week3Property); }
            set { this.SetValue(Week3Property, value); }
        }
        public static readonly DependencyProperty Week3Property
            = DependencyProperty.Register("Week3", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week2

        /// <summary>
        /// 星期二
        /// </summary>
        public int Week2
        {
            get { return (int)GetValue(Week2Property); }
            set { this.SetValue(Week2Property, value); }
        }
        public static readonly DependencyProperty Week2Property
            = DependencyProperty.Register("Week2", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region Week1

        /// <summary>
        /// 星期一
        /// </summary>
        public int Week1
        {
            get { return (int)GetValue(Week1Property); }
            set { this.SetValue(Week1Property, value); }
        }
        public static readonly DependencyProperty Week1Property
            = DependencyProperty.Register("Week1", typeof(int), typeof(F396Control),
            new PropertyMetadata(1));

        #endregion

        #region UseValidity

        public bool UseValidity
        {
            get { return (bool)GetValue(UseValidityProperty); }
            set { this.SetValue(UseValidityProperty, value); }
        }
        public static readonly DependencyProperty UseValidityProperty
            = DependencyProperty.Register("UseValidity", typeof(bool), typeof(F396Control),
            new PropertyMetadata(false));
        #endregion

        #region UseTimeInterval

        public bool UseTimeInterval
        {
            get { return (bool)GetValue(UseTimeIntervalProperty); }
            set { this.SetValue(UseTimeIntervalProperty, value); }
        }
        public static readonly DependencyProperty UseTimeIntervalProperty
            = DependencyProperty.Register("UseTimeInterval", typeof(bool), typeof(F396Control),
            new PropertyMetadata(false));
        #endregion

        #region AccessSignTypeList

        /// <summary>
        /// 验证方式
        /// </summary>
        public ObservableCollection<KeyValuePair<AccessSignType, string>> AccessSignTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AccessSignType, string>>)GetValue(AccessSignTypeListProperty); }
            set { this.SetValue(AccessSignTypeListProperty, value); }
        }
        public static readonly DependencyProperty AccessSignTypeListProperty
            = DependencyProperty.Register("AccessSignTypeList", typeof(ObservableCollection<KeyValuePair<AccessSignType, string>>), typeof(F396Control),
            new PropertyMetadata(null));

        #endregion

        #region SelectedAccessSignType

        public AccessSignType SelectedAccessSignType
        {
            get { return (AccessSignType)GetValue(SelectedAccessSignTypeProperty); }
            set { this.SetValue(SelectedAccessSignTypeProperty, value); }
        }
        public static readonly DependencyProperty SelectedAccessSignTypeProperty
            = DependencyProperty.Register("SelectedAccessSignType", typeof(AccessSignType), typeof(F396Control),
            new PropertyMetadata(AccessSignType.None));
        #endregion

        #region DoorStatusList

        /// <summary>
        /// 开关状态
        /// </summary>
        public ObservableCollection<KeyValuePair<DoorStatus, string>> DoorStatusList
        {
            get { return (ObservableCollection<KeyValuePair<DoorStatus, string>>)GetValue(DoorStatusListProperty); }
            set { this.SetValue(DoorStatusListProperty, value); }
        }
        public static readonly DependencyProperty DoorStatusListProperty
            = DependencyProperty.Register("DoorStatusList", typeof(ObservableCollection<KeyValuePair<DoorStatus, string>>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region SelectedDoorStatus

        public DoorStatus SelectedDoorStatus
        {
            get { return (DoorStatus)GetValue(SelectedDoorStatusProperty); }
            set { this.SetValue(SelectedDoorStatusProperty, value); }
        }
        public static readonly DependencyProperty SelectedDoorStatusProperty
            = DependencyProperty.Register("SelectedDoorStatus", typeof(DoorStatus), typeof(F396Control),
            new PropertyMetadata(DoorStatus.Open));
        #endregion

        #region EnterEnrollTypeList

        /// <summary>
        /// 指纹，人脸登记入口
        /// </summary>
        public ObservableCollection<KeyValuePair<EnterEnrollType, string>> EnterEnrollTypeList
        {
            get { return (ObservableCollection<KeyValuePair<EnterEnrollType, string>>)GetValue(EnterEnrollTypeListProperty); }
            set { this.SetValue(EnterEnrollTypeListProperty, value); }
        }
        public static readonly DependencyProperty EnterEnrollTypeListProperty
            = DependencyProperty.Register("EnterEnrollTypeList", typeof(ObservableCollection<KeyValuePair<EnterEnrollType, string>>), typeof(F396Control),
            new PropertyMetadata(null));

        #endregion

        #region SelectedEnterEnrollType

        public EnterEnrollType SelectedEnterEnrollType
        {
            get { return (EnterEnrollType)GetValue(SelectedEnterEnrollTypeProperty); }
            set { this.SetValue(SelectedEnterEnrollTypeProperty, value); }
        }
        public static readonly DependencyProperty SelectedEnterEnrollTypeProperty
            = DependencyProperty.Register("SelectedEnterEnrollType", typeof(EnterEnrollType), typeof(F396Control),
            new PropertyMetadata(EnterEnrollType.Face));
        #endregion

        #region WiegandTypeList

        /// <summary>
        /// 韦根类型
        /// </summary>
        public ObservableCollection<KeyValuePair<WGType, string>> WiegandTypeList
        {
            get { return (ObservableCollection<KeyValuePair<WGType, string>>)GetValue(WiegandTypeListProperty); }
            set { this.SetValue(WiegandTypeListProperty, value); }
        }
        public static readonly DependencyProperty WiegandTypeListProperty
            = DependencyProperty.Register("WiegandTypeList", typeof(ObservableCollection<KeyValuePair<WGType, string>>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region SelectedWiegandType

        public WGType SelectedWiegandType
        {
            get { return (WGType)GetValue(SelectedWiegandTypeProperty); }
            set { this.SetValue(SelectedWiegandTypeProperty, value); }
        }
        public static readonly DependencyProperty SelectedWiegandTypeProperty
            = DependencyProperty.Register("SelectedWiegandType", typeof(WGType), typeof(F396Control),
            new PropertyMetadata(WGType.WG34));

        #endregion

        #region ServerHost

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string ServerHost
        {
            get { return (string)GetValue(ServerHostProperty); }
            set { this.SetValue(ServerHostProperty, value); }
        }
        public static readonly DependencyProperty ServerHostProperty
            = DependencyProperty.Register("ServerHost", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region ServerPort

        /// <summary>
        /// 服务器Port
        /// </summary>
        public int ServerPort
        {
            get { return (int)GetValue(ServerPortProperty); }
            set { this.SetValue(ServerPortProperty, value); }
        }
        /// <summary>
        /// The default 5005 applies until the constructor finds a configured service, which sets
        /// the port to 7005, or until ParseParams or DownloadParams load a stored value.
        /// </summary>
        public static readonly DependencyProperty ServerPortProperty
            = DependencyProperty.Register("ServerPort", typeof(int), typeof(F396Control),
            new PropertyMetadata(5005));

        #endregion

        #region PushServerHost

        /// <summary>
        /// 推送服务器IP
        /// </summary>
        public string PushServerHost
        {
            get { return (string)GetValue(PushServerHostProperty); }
            set { this.SetValue(PushServerHostProperty, value); }
        }
        public static readonly DependencyProperty PushServerHostProperty
            = DependencyProperty.Register("PushServerHost", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region PushServerPort

        /// <summary>
        /// 推送服务器Port
        /// </summary>
        public int PushServerPort
        {
            get { return (int)GetValue(PushServerPortProperty); }
            set { this.SetValue(PushServerPortProperty, value); }
        }
        public static readonly DependencyProperty PushServerPortProperty
            = DependencyProperty.Register("PushServerPort", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region PushEnable

        /// <summary>
        /// 推送开关
        /// </summary>
        public bool PushEnable
        {
            get { return (bool)GetValue(PushEnableProperty); }
            set { this.SetValue(PushEnableProperty, value); }
        }
        public static readonly DependencyProperty PushEnableProperty
            = DependencyProperty.Register("PushEnable", typeof(bool), typeof(F396Control),
            new PropertyMetadata(true));

        #endregion

        #region Interval

        /// <summary>
        /// 重传次数
        /// </summary>
        public int Interval
        {
            get { return (int)GetValue(IntervalProperty); }
            set { this.SetValue(IntervalProperty, value); }
        }
        /// <summary>
        /// Sent to the device unchanged by UploadParams and overwritten by DownloadParams. No range
        /// check is applied to it here.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty
            = DependencyProperty.Register("Interval", typeof(int), typeof(F396Control),
            new PropertyMetadata(30));
        #endregion


        #region VolumeList

        public List<int> VolumeList
        {
            get { return (List<int>)GetValue(VolumeListProperty); }
            set { this.SetValue(VolumeListProperty, value); }
        }
        /// <summary>
        /// The default list is created once at registration. Every instance that keeps the default
        /// shares that single list object, so changing its contents through one control changes it
        /// for all of them. It offers volumes 1 to 10.
        /// </summary>
        public static readonly DependencyProperty VolumeListProperty
            = DependencyProperty.Register("VolumeList", typeof(List<int>), typeof(F396Control),
            new PropertyMetadata(new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }));
        #endregion

        #region SelectedVolume

        public int SelectedVolume
        {
            get { return (int)GetValue(SelectedVolumeProperty); }
            set { this.SetValue(SelectedVolumeProperty, value); }
        }
        /// <summary>
        /// The default of 7 lies inside VolumeList's 1 to 10, so the combo box starts with a listed
        /// value selected.
        /// </summary>
        public static readonly DependencyProperty SelectedVolumeProperty
            = DependencyProperty.Register("SelectedVolume", typeof(int), typeof(F396Control),
            new PropertyMetadata(7));

        #endregion

        #region AntiPass

        /// <summary>
        /// 防尾随
        /// </summary>
        public bool AntiPass
        {
            get { return (bool)GetValue(AntiPassProperty); }
            set { this.SetValue(AntiPassProperty, value); }
        }
        public static readonly DependencyProperty AntiPassProperty
            = DependencyProperty.Register("AntiPass", typeof(bool), typeof(F396Control),
            new PropertyMetadata(false));

        #endregion

        #region OpenDoorDelay

        /// <summary>
        /// 开锁脉冲
        /// </summary>
        public int OpenDoorDelay
        {
            get { return (int)GetValue(OpenDoorDelayProperty); }
            set { this.SetValue(OpenDoorDelayProperty, value); }
        }
        public static readonly DependencyProperty OpenDoorDelayProperty
            = DependencyProperty.Register("OpenDoorDelay", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region TamperAlarm

        /// <summary>
        /// 防拆报警
        /// </summary>
        public bool TamperAlarm
        {
            get { return (bool)GetValue(TamperAlarmProperty); }
            set { this.SetValue(TamperAlarmProperty, value); }
        }
        public static readonly DependencyProperty TamperAlarmProperty
            = DependencyProperty.Register("TamperAlarm", typeof(bool), typeof(F396Control),
            new PropertyMetadata(true));
        #endregion

        #region AlarmDelay

        /// <summary>
        /// 报警延时
        /// </summary>
        public int AlarmDelay
        {
            get { return (int)GetValue(AlarmDelayProperty); }
            set { this.SetValue(AlarmDelayProperty, value); }
        }
        public static readonly DependencyProperty AlarmDelayProperty
            = DependencyProperty.Register("AlarmDelay", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region ReverifyTime

        /// <summary>
        /// 重复认证时间
        /// </summary>
        public int ReverifyTime
        {
            get { return (int)GetValue(ReverifyTimeProperty); }
            set { this.SetValue(ReverifyTimeProperty, value); }
        }
        public static readonly DependencyProperty ReverifyTimeProperty
            = DependencyProperty.Register("ReverifyTime", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));

        #endregion

        #region ScreensaversTime

        /// <summary>
        /// 屏保时间
        /// </summary>
        public int ScreensaversTime
        {
            get { return (int)GetValue(ScreensaversTimeProperty); }
            set { this.SetValue(ScreensaversTimeProperty, value); }
        }
        public static readonly DependencyProperty ScreensaversTimeProperty
            = DependencyProperty.Register("ScreensaversTime", typeof(int), typeof(F396Control),
            new PropertyMetadata(10));
        #endregion

        #region SleepTime

        /// <summary>
        /// 休眠时间
        /// </summary>
        public int SleepTime
        {
            get { return (int)GetValue(SleepTimeProperty); }
            set { this.SetValue(SleepTimeProperty, value); }
        }
        public static readonly DependencyProperty SleepTimeProperty
            = DependencyProperty.Register("SleepTime", typeof(int), typeof(F396Control),
            new PropertyMetadata(0));
        #endregion

        #region VerifyModeList

        /// <summary>
        /// 认证方式
        /// </summary>
        public ObservableCollection<KeyValuePair<VerifyMode396, string>> VerifyModeList
        {
            get { return (ObservableCollection<KeyValuePair<VerifyMode396, string>>)GetValue(VerifyModeListProperty); }
            set { this.SetValue(VerifyModeListProperty, value); }
        }
        public static readonly DependencyProperty VerifyModeListProperty
            = DependencyProperty.Register("VerifyModeList", typeof(ObservableCollection<KeyValuePair<VerifyMode396, string>>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region SelectedVerifyMode

        public VerifyMode396 SelectedVerifyMode
        {
            get { return (VerifyMode396)GetValue(SelectedVerifyModeProperty); }
            set { this.SetValue(SelectedVerifyModeProperty, value); }
        }
        public static readonly DependencyProperty SelectedVerifyModeProperty
            = DependencyProperty.Register("SelectedVerifyMode", typeof(VerifyMode396), typeof(F396Control),
            new PropertyMetadata(VerifyMode396.FaceAndFinger));
        #endregion

        #region Living

        /// <summary>
        /// 活体检测
        /// </summary>
        public bool Living
        {
            get { return (bool)GetValue(LivingProperty); }
            set { this.SetValue(LivingProperty, value); }
        }
        public static readonly DependencyProperty LivingProperty
            = DependencyProperty.Register("Living", typeof(bool), typeof(F396Control),
            new PropertyMetadata(true));
        #endregion

        #region OldPwd

        /// <summary>
        /// 旧密码
        /// </summary>
        public string OldPwd
        {
            get { return (string)GetValue(OldPwdProperty); }
            set { this.SetValue(OldPwdProperty, value); }
        }
        public static readonly DependencyProperty OldPwdProperty
            = DependencyProperty.Register("OldPwd", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion

        #region NewPwd

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPwd
        {
            get { return (string)GetValue(NewPwdProperty); }
            set { this.SetValue(NewPwdProperty, value); }
        }
        public static readonly DependencyProperty NewPwdProperty
            = DependencyProperty.Register("NewPwd", typeof(string), typeof(F396Control),
            new PropertyMetadata(string.Empty));
        #endregion




        #region BrightLedTypeList
        /// <summary>
        /// 补光控制类型
        /// </summary>
        public ObservableCollection<KeyValuePair<BrightLedType, string>> BrightLedTypeList
        {
            get { return (ObservableCollection<KeyValuePair<BrightLedType, string>>)GetValue(BrightLedTypeListProperty); }
            set { this.SetValue(BrightLedTypeListProperty, value); }
        }


        public static readonly DependencyProperty BrightLedTypeListProperty
            = DependencyProperty.Register("BrightLedTypeList", typeof(ObservableCollection<KeyValuePair<BrightLedType, string>>), typeof(F396Control),
            new PropertyMetadata(null));
        #endregion

        #region BrightLedType

        /// <summary>
        /// 补光控制类型
        /// </summary>
        public BrightLedType BrightLedType
        {
            get { return (BrightLedType)GetValue(BrightLedTypeProperty); }
            set { this.SetValue(BrightLedTypeProperty, value); }
        }
        /// <summary>
        /// Keeps BrightEnable in step with the mode. Every change, including changes made by
        /// DownloadParams and ParseParams, sets BrightEnable true for BrightLedType.Timing and
        /// false for any other mode. WPF does not raise the callback for the registered default
        /// Off, and that case agrees with BrightEnable's own default of false.
        /// </summary>
        public static readonly DependencyProperty BrightLedTypeProperty
            = DependencyProperty.Register("BrightLedType", typeof(BrightLedType), typeof(F396Control),
            new PropertyMetadata(BrightLedType.Off,
                (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    var sender = o as F396Control;
                    BrightLedType type = (BrightLedType)e.NewValue;
                    if (type == BrightLedType.Timing)
                    {
                        sender.BrightEnable = true;
                    }
                    else
                    {
                        sender.BrightEnable = false;
                    }
                }));
        #endregion

        #region BrightStartTime

        /// <summary>
        /// 补光开启时间
        /// </summary>
        public DateTime BrightStartTime
        {
            get { return (DateTime)GetValue(BrightStartTimeProperty); }
            set { this.SetValue(BrightStartTimeProperty, value); }
        }
        /// <summary>
        /// Only the hour and minute matter to the device. FillParams stores them as HHmm and
        /// UploadParams sends only TimeOfDay, so the date part of this value is never used.
        /// </summary>
        public static readonly DependencyProperty BrightStartTimeProperty
            = DependencyProperty.Register("BrightStartTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(DateTime.Now.Date));

        #endregion

        #region BrightEndTime

        /// <summary>
        /// 补光结束时间
        /// </summary>
        public DateTime BrightEndTime
        {
            get { return (DateTime)GetValue(BrightEndTimeProperty); }
            set { this.SetValue(BrightEndTimeProperty, value); }
        }
        public static readonly DependencyProperty BrightEndTimeProperty
            = DependencyProperty.Register("BrightEndTime", typeof(DateTime), typeof(F396Control),
            new PropertyMetadata(DateTime.Now.Date));

        #endregion

        #region BrightEnable

        /// <summary>
        /// Written only by the BrightLedType change callback.
        /// </summary>
        public bool BrightEnable
        {
            get { return (bool)GetValue(BrightEnableProperty); }
            set { this.SetValue(BrightEnableProperty, value); }
        }
        public static readonly DependencyProperty BrightEnableProperty
            = DependencyProperty.Register("BrightEnable", typeof(bool), typeof(F396Control),
            new PropertyMetadata(false));

        #endregion

        #endregion

        #region 公开方法

        /// <summary>
        /// 检查参数的有效性
        /// </summary>
        private bool CheckParams()
        {
            //检查管理员人数
            if (ManagerCount > 10)
            {
                // Rejects more than 10 managers. For example, a ManagerCount of 11 shows the
                // message and returns false, while 10 passes. The value checked is the one
                // RefreshVolume last read from the device.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2441));
                return false;
            }
            //检查睡眠时间
            if (SleepTime > 60)
            {
                // A SleepTime above 60, such as 61, fails; 60 and below pass. The first failing
                // check returns at once, so at most one message appears.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2447));
                return false;
            }

            return true;
        }

        #endregion

        #region 私有方法

        #region RefreshVolume

        /// <summary>
        /// Reads the device's base info with Cmd0xF3960001 and copies each field into the matching
        /// display property. The callback runs first in the result handler, before any field is
        /// copied or any error shown, so the caller is released whether or not the read worked. A
        /// successful reply with a null record changes nothing and shows no message.
        /// </summary>
        private void RefreshVolume(Action callback)
        {
            if (DevObj != null)
            {
                // Only the IP is taken from the focused device, and the call is addressed by it
                // alone.
                string ip = DevObj.IP;
                YKTCmdHelper.Cmd0xF3960001(ip, (YKTResultCode resultCode, DevBaseInfoRecordF396 baseInfo) =>
                {
                    callback();

                    if (resultCode.IsOK())
                    {
                        if (baseInfo != null)
                        {
                            DevName = baseInfo.Name;
                            Firmware = baseInfo.Firmware;
                            FpVer = baseInfo.FpVer;
                            FaceVer = baseInfo.FaceVer;
                            PvVer = baseInfo.PvVer;
                            MaxBufferLen = baseInfo.MaxBufferLen;
                            UserLimit = baseInfo.UserLimit;
                            FpLimit = baseInfo.FpLimit;
                            FaceLimit = baseInfo.FaceLimit;
                            PwdLimit = baseInfo.PwdLimit;
                            CardLimit = baseInfo.CardLimit;
                            LogLimit = baseInfo.LogLimit;
                            UserCount = baseInfo.UserCount;
                            ManagerCount = baseInfo.ManagerCount;
                            FpCount = baseInfo.FpCount;
                            FaceCount = baseInfo.FaceCount;
                            PwdCount = baseInfo.PwdCount;
                            CardCount = baseInfo.CardCount;
                            LogCount = baseInfo.LogCount;
                            AllLogCount = baseInfo.AllLogCount;
                            DeviceUUID = baseInfo.DeviceId;
                        }
                    }
                    else
                    {
                        // On failure, the message combines a fixed prefix with the localized text
                        // for the result code, and no property is changed.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3224) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                // The caller is still released when no device is selected.
                callback();
            }
        }
        #endregion

        #region 查询门禁机人员（ 上传人员和下载人员）

        /// <summary>
        /// 查询机器中的人员信息
        /// </summary>
        private void RefreshQueryPersonnel(Action callback)
        {
            // Reads every user record from the device with Cmd0xF3960002, which can deliver them
            // in several batches. Each record is marked new or known by comparing its UserId with
            // the MachineID of each personnel in the local tree. New records get IsDownload set
            // and start checked, so DownloadPersonnel imports only those unless the user changes
            // the ticks.
            if (DevObj != null)
            {
                // Both lists are replaced before the first batch arrives, so rows from an earlier
                // query never mix with this one.
                this.AllDownloadList = new List<MachinePersonnelRecordF396>();
                this.DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecordF396>();

                // personnelList stays empty when the tree dictionary or its Personnel entry is
                // absent. In that case the else branch below treats every device record as new.
                List<Personnel> personnelList = new List<Personnel>();
                Dictionary<int, BaseViewNode> tmpDic;
                if (PersonnelTreeHelper.Single.AllNodeDic != null)
                {
                    if (PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out tmpDic))
                    {
                        // The tree is read once, before the device call. Personnel added while
                        // batches are still arriving are not matched.
                        personnelList = tmpDic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
                    }
                }

                // count is captured by the callback and grows across every batch. It ends as the
                // total number of records received.
                int count = 0;

                // The callback can run several times. isFinish marks the last run, and only that
                // run releases the expander and reports the totals.
                YKTCmdHelper.Cmd0xF3960002(DevObj.IP, (YKTResultCode resultCode, Dictionary<string, string> resultDic, bool isFinish) =>
                {
                    // succeedCount is local to each run of the callback. It is assigned only when
                    // that run carries records, by counting IsDownload over the whole
                    // AllDownloadList rather than over the current batch.
                    int succeedCount = 0;
                    if (resultDic != null && resultDic.Count > 0)
                    {
                        List<MachinePersonnelRecordF396> list = MachinePersonnelRecordF396.Create(resultDic);
              
                        if (personnelList.Count > 0)
                        {
                            foreach (var item in list)
                            {
                                count++;

                                // Worked example: tree MachineIDs {5, 7} and a batch with UserIds
                                // 5 and 6. Record 5 gets IsDownload false and stays unchecked.
                                // Record 6 gets IsDownload true and is checked.
                                var person = personnelList.Find(c => c.MachineID == item.UserId);
                                item.IsDownload = (person == null);
                                item.IsChecked = item.IsDownload;
                            }
                        }
                        else
                        {
                            foreach (var item in list)
                            {
                                count++;
                                item.IsDownload = true;
                                item.IsChecked = item.IsDownload;
                            }
                        }
                        // The whole batch is added to AllDownloadList before filtering, because
                        // the DisplayOnlyDownload callback rebuilds the view from the full set.
                        AllDownloadList.AddRange(list);

                        // The batch is appended to the visible list using the current filter, so
                        // the grid grows batch by batch while the query runs.
                        if (DisplayOnlyDownload)
                        {
                            foreach (var item in list)
                            {
                                if (item.IsDownload)
                                {
                                    DownloadPersonnelList.Add(item);
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in list)
                            {
                                DownloadPersonnelList.Add(item);
                            }
                        }

                        succeedCount = this.AllDownloadList.Count(c => c.IsDownload);

                        downloadGrid.ScrollIntoView(list);
                    }

                    if (isFinish)
                    {
                        callback();

                        // Reports the total received and the number marked as new.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key540), count, succeedCount));
                    }
                });
            }
            else
            {
                callback();
            }
        }
        /// <summary>
        /// Deletes the checked read-grid records from the device with Cmd0xF3960012. The checked
        /// set is taken once, when the button is clicked. In batch mode the same user IDs are sent
        /// to every device the batch dialog runs processAction for.
        /// </summary>
        private void btnDeletePersonnel_Click(object sendert, RoutedEventArgs e)
        {
            if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
            {
                List<MachinePersonnelRecordF396> recordList = DownloadPersonnelList.ToList().FindAll(c => c.IsChecked);
                if (recordList.Count > 0)
                {
                    //批量下发处理的方法
                    Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                    {
                        // processAction has the shape BatchDeviceParamsDialog takes: a device plus
                        // a completion action. A null device reports ObjectNotFound straight away
                        // without any device call.
                        if (device != null)
                        {
                            List<string> IDList = recordList.Select(c => c.UserId.ToString()).ToList();
                            string ip = device.IP;
                            YKTCmdHelper.Cmd0xF3960012(ip, IDList, (resultCode, machinePerID, isFinished) =>
                            {
                                // Cmd0xF3960012 calls back once per user with isFinished false and
                                // that user's ID, then once more with isFinished true. Only that
                                // last call reaches resultAction. Per-user codes are written to
                                // the rows only outside batch mode, where the rows belong to the
                                // single focused device.
                                if (isFinished == false)
                                {
                                    if (Mode != TreeMode.Batches)
                                    {
                                        foreach (var item in this.DownloadPersonnelList)
                                        {
                                            // UserId is an int while the callback supplies a
                                            // string, so the row's ID is converted before
                                            // comparing.
                                            if (machinePerID == item.UserId.ToString())
                                            {
                                                downloadGrid.ScrollIntoView(item);
                                                item.ResultCode = resultCode;
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    resultAction(resultCode);
                                }
                            });
                        }
                        else
                        {
                            resultAction(YKTResultCode.ObjectNotFound);
                        }
                    };

                    //统一处理
                    if (Mode != TreeMode.Batches)
                    {
                        // Single-device mode asks for confirmation and then runs against DevObj as
                        // focused when OK is pressed.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1901)
                        , MessageBoxButtons.OKCancel
                        , (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                processAction(DevObj, (resultCode) =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1902));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1903) + LanguageManager.GetString(resultCode));
                                    }

                                });
                            }
                        });
                    }
                    else
                    {
                        //批量下发
                        BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                        // No confirmation is asked in batch mode. The batch dialog chooses the
                        // devices and calls processAction for each one.
                        dialog.ShowDialog();
                    }
                }
                else
                {
                    // Rows exist but none is checked.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1904));
                }
            }
            else
            {
                // The grid is empty or has not been filled by a query yet.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1905));
            }



        }

        /// <summary>
        /// After confirmation, sends Cmd0xF396000A to the device. When it succeeds, every read-grid
        /// row with Privilege 1 is set to 0, so the grid matches without another query. In batch
        /// mode this local update runs after each device that succeeds.
        /// </summary>
        private void btnSetMachinePrivilege_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3233),
                MessageBoxButtons.OKCancel,
                (dialogResult2) =>
                {
                    if (dialogResult2 == DialogResultEx.OK)
                    {
                        Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                        {
                            if (device != null)
                            {
                                string ip = device.IP;
                                YKTCmdHelper.Cmd0xF396000A(ip, (resultCode) =>
                                {
                                    // Rows are changed only on success and only when the grid has
                                    // rows. resultAction runs in every case, so the single-device
                                    // handler or the batch dialog always gets a result.
                                    if (resultCode.IsOK() && this.DownloadPersonnelList != null && this.DownloadPersonnelList.Count > 0)
                                    {
                                        foreach (var item in this.DownloadPersonnelList)
                                        {
                                            if (item.Privilege == (byte)1)
                                            {
                                                item.Privilege = 0;
                                            }
                                        }
                                    }
                                    resultAction(resultCode);
                                });
                            }
                            else
                            {
                                resultAction(YKTResultCode.ObjectNotFound);
                            }
                        };

                        // Outside batch mode the action runs once on the focused device, and
                        // success or failure is shown with the result code text.
                        if (Mode != TreeMode.Batches)
                        {
                            processAction(DevObj, (resultCode) =>
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1908));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1909) + LanguageManager.GetString(resultCode));
                                }
                            });
                        }
                        else
                        {
                            //批量下发
                            BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                            dialog.ShowDialog();
                        }

                    }
                });
        }
        #endregion

        #region 【人员管理】

        #region 添加人员

        /// <summary>
        /// 下载人员  
        /// </summary>
        private void DownloadPersonnel(Action callback)
        {
            // Imports the checked device records into the local personnel and card data. For each
            // checked UserId it fetches the full record with Cmd0xF3960013, replaces that grid row
            // with the result, then creates or updates a personnel. Where a card number applies,
            // it also creates, rebinds or reuses a card. Records are handled one at a time, and
            // every branch below ends in exactly one nextAction call, which moves the loop on. A
            // branch without it would stall the loop and the summary would never appear.
            if (DevObj != null)
            {

                if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
                {
                    if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) > 0)
                    {
                        // The same tree snapshot as in RefreshQueryPersonnel. It is taken before
                        // the loop, so personnel created during this run are not in it and later
                        // records cannot match them.
                        List<Personnel> personnelList = new List<Personnel>();
                        Dictionary<int, BaseViewNode> tmpDic;
                        if (PersonnelTreeHelper.Single.AllNodeDic != null)
                        {
                            if (PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out tmpDic))
                            {
                                personnelList = tmpDic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
                            }
                        }

                        // Each row's ResultCode is first set to -1. Rows not processed in this
                        // run, or whose fetch fails, then show that value instead of a stale
                        // result from an earlier run.
                        DownloadPersonnelList.ToList().ForEach(c =>
                        {
                            c.ResultCode = (YKTResultCode)(-1);
                        });

                        // Only the IDs are captured. Each row is looked up again by UserId when
                        // its fetch returns, because earlier iterations replace row objects in the
                        // list.
                        List<int> recordIDList = DownloadPersonnelList.ToList().FindAll(c => c.IsChecked).Select(d => d.UserId).ToList();
                        // focusDevice pins the device for the whole run. Changing the tree
                        // selection mid-import does not redirect later fetches or change the
                        // UseReadCardMachine branching.
                        F396Device focusDevice = DevObj;

                        //添加成功的数量
                        int succeedCount = 0;

                        // AsynForeachList passes each ID together with a nextAction. The second
                        // lambda runs after the last ID has called nextAction and reports
                        // recordIDList.Count against succeedCount.
                        CommFunction.AsynForeachList(recordIDList, (tmpItem, nextAction) =>
                        {
                            YKTCmdHelper.Cmd0xF3960013(focusDevice.IP, tmpItem.ToString(), (resultCode, resultObj) =>
                            {
                                if (resultCode.IsOK())
                                {
                                    // The grid row is replaced with a record built from the
                                    // freshly fetched data. The import then works on full device
                                    // data instead of the summary row from the query.
                                    MachinePersonnelRecordF396 resultItem = MachinePersonnelRecordF396.Create(resultObj);
                                    // The lookup uses the UserId from the reply. A result of -1
                                    // means no row with that ID is in the grid any more.
                                    int index = this.DownloadPersonnelList.ToList().FindIndex(c => c.UserId == resultObj.UserId);
                                    if (index != -1)
                                    {
                                        //刷新列表
                                        this.downloadGrid.ScrollIntoView(index);
                                        this.DownloadPersonnelList[index] = resultItem;


                                        // action3 assigns a card only when focusDevice uses a
                                        // card-reading machine. For a positive personnelID, it
                                        // makes sure a card numbered cardNo exists and belongs to
                                        // that personnel. It creates the card with type 1 and
                                        // state 2, or rebinds an existing card and saves it with
                                        // Cmd0x0005. It sets resultItem.ResultCode and then calls
                                        // resultAction, never nextAction, so its caller decides
                                        // when to move on. With no card-reading machine, or a
                                        // personnelID of 0 or less, it only records OK.
                                        Action<string, int, Action> action3 = (cardNo, personnelID, resultAction) =>
                                        {
                                            //卡号分配
                                            if (focusDevice.UseReadCardMachine)
                                            {
                                                if (personnelID > 0)
                                                {
                                                    var cardNode = CardHelper.Single.GetCardInfo(cardNo);
                                                    if (cardNode == null)
                                                    {
                                                        Card card = BaseObject.Create(ObjectType.Card) as Card;
                                                        card.Name = cardNo.ToString();
                                                        card.CardNo = cardNo.ToString();
                                                        card.CardType = 1;
                                                        card.CardState = 2;
                                                        card.PersonnelID = personnelID;
                                                        CardHelper.Single.CreateCardObject(card, (resultCode5, newCard) =>
                                                        {
                                                            resultItem.ResultCode = resultCode5;
                                                            resultAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Card updateCard = cardNode.ObjectInfo as Card;
                                                        // A card already bound to this personnel is left
                                                        // alone and counts as OK. A card holding any other
                                                        // PersonnelID is moved to this personnel and saved.
                                                        if (updateCard.PersonnelID != personnelID)
                                                        {
                                                            updateCard.PersonnelID = personnelID;
                                                            YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                            {
                                                                resultItem.ResultCode = resultCode2;
                                                                resultAction();
                                                            }, updateCard);
                                                        }
                                                        else
                                                        {
                                                            resultItem.ResultCode = YKTResultCode.OK;
                                                            resultAction();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    resultItem.ResultCode = YKTResultCode.OK;
                                                    resultAction();
                                                }
                                            }
                                            else
                                            {
                                                resultItem.ResultCode = YKTResultCode.OK;
                                                resultAction();
                                            }
                                        };

                                        //按卡片查找绑定的人员
                                        Action<BaseViewNode> cardAction = (getCard) =>
                                        {
                                            // cardAction runs when the record's card number
                                            // already exists locally. The personnel bound to that
                                            // card number decides the outcome. If its MachineID
                                            // equals the record's UserId, that personnel gets
                                            // UpdateToPersonnel and is saved. If a different
                                            // personnel holds the card, the row gets
                                            // PersonnelExist and nothing changes. If nobody holds
                                            // it, a new personnel is created and the card is bound
                                            // to it. Only a successful save or bind adds to
                                            // succeedCount.
                                            var bindNode = PersonnelTreeHelper.Single.GetBindingPersonnel((getCard.ObjectInfo as Card).CardNo);
                                            if (bindNode != null)
                                            {
                                                Personnel bindPersonnel = bindNode.ObjectInfo as Personnel;
                                                if (bindPersonnel.MachineID == resultItem.UserId)
                                                {
                                                    resultItem.UpdateToPersonnel(bindPersonnel);
                                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                    {
                                                        if (resultCode2.IsOK())
                                                        {
                                                            succeedCount++;
                                                        }
                                                        resultItem.ResultCode = resultCode2;
                                                        nextAction();
                                                    }, bindPersonnel);
                                                }
                                                else
                                                {
                                                    resultItem.ResultCode = YKTResultCode.PersonnelExist;
                                                    nextAction();
                                                }
                                            }
                                            else
                                            {
                                                // Binding waits for creation to succeed, because it
                                                // needs newPersonnel.ID. A failed creation records
                                                // its code and skips the binding.
                                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(resultItem.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                {
                                                    if (resultCode3.IsOK())
                                                    {
                                                        PersonnelTreeHelper.Single.BindingCardInfo(getCard.ObjectInfo as Card, newPersonnel.ID, (resultCode4) =>
                                                        {
                                                            if (resultCode4.IsOK())
                                                            {
                                                                succeedCount++;
                                                            }
                                                            resultItem.ResultCode = resultCode4;
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        resultItem.ResultCode = resultCode3;
                                                        nextAction();
                                                    }
                                                }, default(IdentityGUID), true);
                                            }
                                        };

                                        //按机器编号查找人员
                                        Action personnelAction = () =>
                                        {
                                            // personnelAction runs when no local card matches. It
                                            // looks for the tree personnel whose MachineID equals
                                            // the record's UserId. If none is found, a new
                                            // personnel is created. If one is found, it is kept
                                            // unchanged and only its card link is adjusted.
                                            Personnel findPersonnel = personnelList.Find(c => c.MachineID == resultItem.UserId);
                                            if (findPersonnel == null)
                                            {
                                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(resultItem.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                {
                                                    if (resultCode3.IsOK())
                                                    {
                                                        int tmpInt;
                                                        // A card is created only when resultItem.Card parses
                                                        // as a positive int. For example, "12345" creates
                                                        // card 12345, while "0", an empty string, or
                                                        // "3000000000" (above int.MaxValue) creates none.
                                                        if (int.TryParse(resultItem.Card, out tmpInt) && tmpInt > 0)
                                                        {
                                                            Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                            newCard.Name = resultItem.Card;
                                                            newCard.CardNo = resultItem.Card;
                                                            newCard.CardType = 1;
                                                            newCard.CardState = 2;
                                                            newCard.PersonnelID = newPersonnel.ID;

                                                            CardHelper.Single.CreateCardObject(newCard, (resultCode4, newCard2) =>
                                                            {
                                                                //卡号分配
                                                                action3(resultItem.UserId.ToString(), newPersonnel.ID, () =>
                                                                {
                                                                    if (resultCode4.IsOK())
                                                                    {
                                                                        succeedCount++;
                                                                    }
                                                                    resultItem.ResultCode = resultCode4;
                                                                    nextAction();
                                                                });
                                                            });
                                                        }
                                                        else
                                                        {
                                                            //卡号分配
                                                            action3(resultItem.UserId.ToString(), newPersonnel.ID, () =>
                                                            {
                                                                // Without a usable card number, the new personnel
                                                                // counts as a success once action3 finishes,
                                                                // whatever code action3 recorded.
                                                                succeedCount++;

                                                                nextAction();
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        resultItem.ResultCode = resultCode3;

                                                        nextAction();
                                                    }
                                                }, default(IdentityGUID), true);
                                            }
                                            else
                                            {
                                                //只要人员存在，就不动人员；只要人员卡片关系正确，就不动卡片。
                                                List<Card> bindCard = CardHelper.Single.GetBindingCardInfo(findPersonnel.ID);
                                                // For an existing personnel, only the card link is
                                                // reconciled. A null bindCard creates a card from
                                                // resultItem.Card. A first bound card with the same
                                                // number leaves everything as it is and does not add
                                                // to succeedCount. A different number creates the
                                                // new card and, on success, releases the old first
                                                // card by setting CardState 1 and PersonnelID 0 and
                                                // saving it. Only bindCard[0] is compared or
                                                // released.
                                                action3(resultItem.UserId.ToString(), findPersonnel.ID, () =>
                                                {
                                                    if (bindCard == null)
                                                    {
                                                        Card card = BaseObject.Create(ObjectType.Card) as Card;
                                                        card.Name = resultItem.Card;
                                                        card.CardNo = resultItem.Card;
                                                        card.CardType = 1;
                                                        card.CardState = 2;
                                                        card.PersonnelID = findPersonnel.ID;
                                                        CardHelper.Single.CreateCardObject(card, (resultCode4, newCard) =>
                                                        {
                                                            resultItem.ResultCode = resultCode4;
                                                            if (resultCode4.IsOK())
                                                            {
                                                                succeedCount++;
                                                            }
                                                            nextAction();
                                                        });
                                                    }
                                                    else if (bindCard[0].CardNo == resultItem.Card)
                                                    {
                                                        nextAction();
                                                    }
                                                    else
                                                    {
                                                        Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                        newCard.Name = resultItem.Card;
                                                        newCard.CardNo = resultItem.Card;
                                                        newCard.CardType = 1;
                                                        newCard.CardState = 2;
                                                        newCard.PersonnelID = findPersonnel.ID;
                                                        CardHelper.Single.CreateCardObject(newCard, (resultCode4, newCard2) =>
                                                        {
                                                            resultItem.ResultCode = resultCode4;
                                                            if (resultCode4.IsOK())
                                                            {
                                                                succeedCount++;
                                                                if (bindCard != null)
                                                                {
                                                                    //解除旧卡绑定
                                                                    bindCard[0].CardState = 1;
                                                                    bindCard[0].PersonnelID = 0;
                                                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                                    {
                                                                        nextAction();
                                                                    }, bindCard[0]);
                                                                }
                                                                else
                                                                {
                                                                    nextAction();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                nextAction();
                                                            }
                                                        });
                                                    }
                                                });
                                            }
                                        };

                                        // Without a card-reading machine, the card number comes
                                        // from the record's Card field. A positive uint matching a
                                        // local card goes to cardAction; a positive uint with no
                                        // local card goes to personnelAction. Anything else
                                        // (empty, zero or non-numeric) skips cards and only
                                        // creates or updates the personnel by MachineID.
                                        if (focusDevice.UseReadCardMachine == false)
                                        {
                                            uint tmpUInt;
                                            if (uint.TryParse(resultItem.Card, out tmpUInt) && tmpUInt > 0)
                                            {
                                                var cardNode = CardHelper.Single.GetCardInfo(resultItem.Card);
                                                if (cardNode != null)
                                                {
                                                    cardAction(cardNode);
                                                }
                                                else
                                                {
                                                    personnelAction();
                                                }
                                            }
                                            else
                                            {
                                                Personnel findPersonnel = personnelList.Find(c => c.MachineID == resultItem.UserId);
                                                if (findPersonnel == null)
                                                {
                                                    PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(resultItem.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                    {
                                                        if (resultCode3.IsOK())
                                                        {
                                                            // On this path, success of the creation alone is
                                                            // counted, and no card is touched.
                                                            succeedCount++;
                                                        }
                                                        resultItem.ResultCode = resultCode3;
                                                        nextAction();
                                                    }, default(IdentityGUID), true);
                                                }
                                                else
                                                {
                                                    // An existing personnel gets UpdateToPersonnel and
                                                    // is saved. The save result decides both the success
                                                    // count and the row's ResultCode.
                                                    resultItem.UpdateToPersonnel(findPersonnel);
                                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                    {
                                                        if (resultCode2.IsOK())
                                                        {
                                                            succeedCount++;
                                                        }
                                                        resultItem.ResultCode = resultCode2;
                                                        nextAction();
                                                    }, findPersonnel);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With a card-reading machine, the UserId itself is
                                            // used as the card number to look up. For example,
                                            // UserId 42 looks up card "42".
                                            var cardNode = CardHelper.Single.GetCardInfo(resultItem.UserId.ToString());
                                            if (cardNode != null)
                                            {
                                                cardAction(cardNode);
                                            }
                                            else
                                            {
                                                personnelAction();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The fetched record no longer has a row in the grid, so
                                        // nothing is imported for it.
                                        resultItem.ResultCode = YKTResultCode.ObjectNotFound;
                                        nextAction();
                                    }
                                }
                                else
                                {
                                    // A failed fetch leaves the row's ResultCode at -1 and is not
                                    // counted.
                                    nextAction();
                                }
                            });
                        }, () =>
                        {
                            callback();

                            // Shows how many IDs were attempted and how many were counted as
                            // imported.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key542), recordIDList.Count, succeedCount));
                        });
                    }
                    else
                    {
                        // Rows exist but none is checked. The caller is released before the
                        // message.
                        callback();

                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
                    }
                }
                else
                {
                    // An empty or unfilled grid gets the same message as an unchecked one.
                    callback();

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
                }
            }
            else
            {
                // With no device selected, the caller is released and a different message is
                // shown.
                callback();

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key544));
            }
        }
        #endregion

        #region 【上传人员】


        /// <summary>
        /// 读取机器卡
        /// </summary>
        void UseReadCardMachineFunc1()
        {

        }

        /// <summary>
        /// Releases the caller at once, without any device call.
        /// </summary>
        private void UploadPersonnel(Action callback)
        {
            callback();
        }
        #endregion
        #endregion

        #region 设备参数管理

        /// <summary>
        ///  设备参数管理——下载
        /// </summary>
        private void DownloadParams(Action callback)
        {
            // After confirmation, reads the device's parameters with Cmd0xF396000D and shows them
            // in the bound properties. It then writes them into the cached F396Device through
            // FillParams, so the cache and the screen match the device. The callback runs as soon
            // as the reply arrives, before any field is copied. Cancelling, or having no device,
            // also releases the caller.
            if (DevObj != null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2509), MessageBoxButtons.OKCancel, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        //下载
                        string ip = DevObj.IP;
                        YKTCmdHelper.Cmd0xF396000D(ip, (resultCode, resultParams) =>
                        {
                            callback();
                            if (resultCode.IsOK())
                            {
                                DevName = resultParams.DevName;
                                
                                
                                SelectedWiegandType = resultParams.WiegandType;
                                
                                
                                ServerHost = resultParams.ServerHost;
                                ServerPort = resultParams.ServerPort;                                
                                PushServerHost = resultParams.PushServerHost;
                                PushServerPort = resultParams.PushServerPort;
                                PushEnable = resultParams.PushEnable;
                                Interval = resultParams.Interval;
                                SelectedLanguage = resultParams.Language;
                                SelectedVolume = resultParams.Volume;
                                AntiPass = resultParams.AntiPass;
                                
                                OpenDoorDelay = resultParams.OpenDoorDelay;
                                TamperAlarm = resultParams.TamperAlarm;
                                AlarmDelay = resultParams.AlarmDelay;
                                ReverifyTime = resultParams.ReverifyTime;
                                SelectedVerifyMode = resultParams.VerifyMode;
                                
                                ScreensaversTime = resultParams.ScreensaversTime;
                                SleepTime = resultParams.SleepTime;

                                //补光参数
                                BrightLedType = resultParams.Mode;
                                // The device supplies times of day, which are placed on today's
                                // date. For example, a Start of 07:30:00 becomes 07:30 today.
                                // Setting BrightLedType just before this also updates BrightEnable
                                // through its change callback.
                                BrightStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                    resultParams.Start.Hours, resultParams.Start.Minutes, resultParams.Start.Seconds);
                                BrightEndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                    resultParams.End.Hours, resultParams.End.Minutes, resultParams.End.Seconds);

                                // FillParams also copies SelectedAccessSignType and saves the
                                // cache with Cmd0x0005. Its result is ignored here because no
                                // resultAction is passed.
                                FillParams(DevObj);
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2510), LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2511), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key544));
            }
        }


        /// <summary>
        /// 设备参数管理——上传
        /// </summary>
        private void UploadParams(Action callback)
        {
            // After confirmation, packs the current property values into a DevParamsInfoRecordF396
            // and sends it with Cmd0xF396000C. The cached F396Device is updated through FillParams
            // only on success, so a rejected upload leaves the cache at its earlier values.
            if (DevObj != null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key472), MessageBoxButtons.OKCancel, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        DevParamsInfoRecordF396 device = new DevParamsInfoRecordF396();
                        device.DevName = DevName;
                        device.WiegandType = SelectedWiegandType;
                        device.ServerHost = ServerHost;
                        device.ServerPort = ServerPort;
                        device.PushServerHost = PushServerHost;
                        device.PushServerPort = PushServerPort;
                        device.PushEnable = PushEnable;
                        device.Interval = Interval;
                        device.Volume = SelectedVolume;
                        device.AntiPass = AntiPass;
                        device.OpenDoorDelay = OpenDoorDelay;
                        device.TamperAlarm = TamperAlarm;
                        device.AlarmDelay = AlarmDelay;
                        device.ReverifyTime = ReverifyTime;
                        device.VerifyMode = SelectedVerifyMode;
                        device.ScreensaversTime = ScreensaversTime;
                        device.SleepTime = SleepTime;

                        //补光参数
                        device.Mode = BrightLedType;
                        // Only the time of day is sent. A picker showing 19:45 on any date sends
                        // 19:45:00, including the seconds part, which FillParams drops.
                        device.Start = BrightStartTime.TimeOfDay;
                        device.End = BrightEndTime.TimeOfDay;
                        device.Language = SelectedLanguage;

                        string ip = DevObj.IP;
                        YKTCmdHelper.Cmd0xF396000C(ip, device, (resultCode) =>
                        {
                            callback();
                            if (resultCode.IsOK())
                            {
                                FillParams(DevObj);

                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2512), LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2513), LanguageManager.GetString(resultCode)));
                            }
                        });
                    }
                    else
                    {
                        callback();
                    }
                });
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key544));
            }
        }
        #endregion

        #region 系统管理

        /// <summary>
        /// 校时
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            // Time sync does nothing when no device is selected. On confirmation, Cmd0xF3960008 is
            // sent with only the IP. On success, the clock and both time displays restart from the
            // PC's current time.
            if (DevObj == null)
            {
                return;
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.OKCancel, (dialogResultEx) =>
            {
                if (dialogResultEx == DialogResultEx.OK)
                {
                    string ip = DevObj.IP;
                    YKTCmdHelper.Cmd0xF3960008(ip, (resultCode) =>
                    {
                        if (resultCode.IsOK())
                        {
                            clock.Start(DateTime.Now);
                            DevDateTime = DateTime.Now;
                            SysDateTime = DateTime.Now;
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(resultCode)));
                        }
                    });
                }
            });
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
            {
                return;
            }
            // The password dialog is given YKTCmdHelper.Communication.Password. The reset prompt
            // appears only when the dialog reports IsSuccessed, and Cmd0xF396000E is sent only
            // after a second OK. DevObj is read again inside the last callback, so the command
            // goes to the device focused at that moment.
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialog.IsSuccessed)
                {
                    string prompt = LanguageManager.GetString(CommKey.Comm_Key605);
                    MessageBoxEx.ShowDialog(prompt, MessageBoxButtons.OKCancel, (dialogResult) =>
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            string ip = DevObj.IP;
                            YKTCmdHelper.Cmd0xF396000E(ip, (resultCode) =>
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3222));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3223));
                                }
                            });
                        }
                    });

                }
            });
        }

        /// <summary>
        /// 远程重启
        /// </summary>
        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
            {
                return;
            }
            // Restart asks for one confirmation but no password, unlike reset and clear.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2506), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    //重启
                    string ip = DevObj.IP;
                    YKTCmdHelper.Cmd0xF3960009(ip, (resultCode) =>
                    {
                        if (resultCode.IsOK())
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2507));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2508) + LanguageManager.GetString(resultCode));
                        }
                    });
                }
            });
        }

        /// <summary>
        ///  清除所有数据
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
            {
                return;
            }
            // The same two-step guard as reset, a password dialog then a confirmation, comes
            // before Cmd0xF3960007. Neither outcome message includes the result code.
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialog.IsSuccessed)
                {
                    string prompt = LanguageManager.GetString(CommKey.Comm_Key552);
                    MessageBoxEx.ShowDialog(prompt, MessageBoxButtons.OKCancel, (dialogResult) =>
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            string ip = DevObj.IP;
                            YKTCmdHelper.Cmd0xF3960007(ip, (resultCode) =>
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key553));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key554));
                                }
                            });
                        }
                    });

                }
            });
        }

        #endregion

        #region 【上传界面】

        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // Adds one upload row for each personnel chosen in the multi-select tree dialog,
            // converting each with MachinePersonnelRecordF396.Create. There is no duplicate check,
            // so picking the same person in two runs adds two rows. A cancelled or empty selection
            // adds nothing.
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                {
                    foreach (var item in dialog.SelectedTreeNodeList)
                    {
                        var addItem = MachinePersonnelRecordF396.Create(item.Node.ObjectInfo as Personnel);
                        this.UploadPersonnelList.Add(addItem);
                    }
                }
            });
        }

        /// <summary>
        /// 获取整个checkbox
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the header check box so chk_Per_Checked can update it. Until this fires,
            // PerChkBox is null.
            PerChkBox = sender as CheckBox;
        }
        /// <summary>
        /// 单个人员全部选中
        /// </summary>
        private void chk_AllPer_Checked(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot, so the loop does not walk the live collection. Setting
            // IsChecked still changes the row objects themselves.
            DownloadPersonnelList.ToList().ForEach(c =>
            {
                c.IsChecked = true;
            });
        }
        /// <summary>
        /// 单个人员全部取消
        /// </summary>
        private void chk_AllPer_UnChecked(object sender, RoutedEventArgs e)
        {
            DownloadPersonnelList.ToList().ForEach(c =>
            {
                c.IsChecked = false;
            });
        }
        /// <summary>
        /// 按选中的个数决定按钮的状态
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            // Example with 3 rows: 3 checked ticks the header, 0 unticks it, and 1 or 2 leave the
            // header as it was.
            if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == DownloadPersonnelList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }

        /// <summary>
        /// 获取时段复选框
        /// </summary>
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // Keeps the time-interval check box once it loads in the template.
            TimeIntervalChkBox = sender as CheckBox;
        }
        #endregion

        #region 【门磁参数】
        /// <summary>
        /// 设置验证方式
        /// </summary>
        private void btnSetAccessSign_Click(object sender, RoutedEventArgs e)
        {
            // The access sign choice is applied to the cached F396Device only. FillParams copies
            // all current properties into it and saves with Cmd0x0005. The message appears
            // whatever result code the save returns, and nothing happens without a device.
            if (DevObj != null)
            {
                FillParams(DevObj, (resultCode2) =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                });
            }
        }
        /// <summary>
        /// 设置开关状态
        /// </summary>
        private void btnSetDoorStatus_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
            {
                return;
            }
            // Sends SelectedDoorStatus straight to the device. Unlike the parameter upload,
            // nothing is stored in the cached device.
            YKTCmdHelper.Cmd0xF396000F(DevObj.IP, SelectedDoorStatus, (resultCode) =>
            {
                if (resultCode.IsOK())
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key440) + LanguageManager.GetString(resultCode));
                }
            });
        }
        /// <summary>
        /// 指纹，人脸登记入口控制
        /// </summary>
        private void btnSetEnterEnroll_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
            {
                return;
            }
            // Only the Feature field of the new EnterEnrollRecord is set before sending. The other
            // fields keep the values the record's constructor gives them.
            EnterEnrollRecord record = new EnterEnrollRecord();
            record.Feature = this.SelectedEnterEnrollType;
            YKTCmdHelper.Cmd0xF396000B(DevObj.IP, record, (resultCode) =>
            {
                if (resultCode.IsOK())
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key440) + LanguageManager.GetString(resultCode));
                }
            });
        }

        #endregion

        /// <summary>
        /// 从界面上逐个填入属性到设备中
        /// </summary>
        private void FillParams(F396Device device, Action<YKTResultCode> resultAction = null)
        {
            // Copies the bound property values into the cached F396Device and saves it with
            // Cmd0x0005. The save result goes to resultAction when one is given. It sends nothing
            // to the door device itself. DownloadParams and UploadParams call it after a
            // successful device exchange, and btnSetAccessSign_Click calls it on its own. A null
            // device returns without calling resultAction.
            if (device == null)
            {
                return;
            }
            device.Language = SelectedLanguage;
            device.AccessSignType = SelectedAccessSignType;

            device.Name = DevName;
            device.WiegandType = SelectedWiegandType;
            
            
            device.ServerHost = ServerHost.ToString();
            device.ServerPort = ServerPort;
            device.PushServerHost = PushServerHost;
            device.PushServerPort = PushServerPort;
            device.PushEnable = PushEnable;
            device.Interval = Interval;
            device.Language = SelectedLanguage;
            device.Volume = SelectedVolume;
            device.AntiPass = AntiPass;
            device.OpenDoorDelay = OpenDoorDelay;
            device.TamperAlarm = TamperAlarm;
            device.AlarmDelay = AlarmDelay;
            device.ReverifyTime = ReverifyTime;
            device.VerifyMode = SelectedVerifyMode;
            device.ScreensaversTime = ScreensaversTime;
            device.SleepTime = SleepTime;

            // BrightLed is created on first save, so a cached device that has no light settings
            // can still take them.
            if (device.BrightLed == null)
            {
                device.BrightLed = new Selnetix.DataStructure.BrightLed();
            }
            device.BrightLed.Mode = BrightLedType;
            // Times are stored as four zero-padded digits HHmm, without seconds. For example,
            // 7:05:30 becomes "0705". ParseParams reads the same format back.
            device.BrightLed.Start = string.Format("{0}{1}",BrightStartTime.Hour.ToString().PadLeft(2,'0'), BrightStartTime.Minute.ToString().PadLeft(2, '0'));
            device.BrightLed.End = string.Format("{0}{1}", BrightEndTime.Hour.ToString().PadLeft(2, '0'), BrightEndTime.Minute.ToString().PadLeft(2, '0'));

            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
            {
                if (resultAction != null)
                {
                    resultAction(resultCode);
                }
            }, device);
        }

        /// <summary>
        /// 将设备参数 填入 界面中
        /// </summary>
        private void ParseParams(F396Device device)
        {
            // The reverse of FillParams: copies the cached F396Device's settings into the bound
            // properties when Init runs. A null device changes nothing.
            if (device == null)
            {
                return;
            }

            

            SelectedAccessSignType = device.AccessSignType;
            SelectedLanguage = device.Language;
            DevName = device.Name;
            SelectedWiegandType = device.WiegandType;
            ServerHost = device.ServerHost;
            ServerPort = device.ServerPort;
            PushServerHost = device.PushServerHost;
            PushServerPort = device.PushServerPort;
            PushEnable = device.PushEnable;
            Interval = device.Interval;
            SelectedLanguage = device.Language;
            SelectedVolume = device.Volume;
            AntiPass = device.AntiPass;
            OpenDoorDelay = device.OpenDoorDelay;
            TamperAlarm = device.TamperAlarm;
            AlarmDelay = device.AlarmDelay;
            ReverifyTime = device.ReverifyTime;
            SelectedVerifyMode = device.VerifyMode;
            ScreensaversTime = device.ScreensaversTime;
            SleepTime = device.SleepTime;

            // cmbBox indices follow the order LanguageList was built in the constructor, CHS at 0
            // and EN at 1. Any other language leaves the combo box selection as it was.
            switch (SelectedLanguage)
            {
                case LanguageType.EN:
                    cmbBox.SelectedIndex = 1;
                    break;
                case LanguageType.CHS:
                    cmbBox.SelectedIndex = 0;
                    break;
                default:
                    break;
            }
            //补光参数解析
            if (device.BrightLed != null)
            {
                //补光参数
                BrightLedType = device.BrightLed.Mode;

                int hh, mm;
                // Only a non-blank four-character string whose two halves both parse as ints is
                // used. For example, "0705" gives 07:05:00 today. "705" or "07:05" fails the
                // length test and keeps the previous BrightStartTime.
                if (!string.IsNullOrWhiteSpace(device.BrightLed.Start) && device.BrightLed.Start.Length == 4 &&
                    int.TryParse(device.BrightLed.Start.Substring(0, 2), out hh) &&
                    int.TryParse(device.BrightLed.Start.Substring(2, 2), out mm))
                {
                   
                    BrightStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                        hh, mm, 0);
                }

                // The same rule applies to the end time. Each time is checked separately, so a
                // valid start with an invalid end updates only the start.
                if (!string.IsNullOrWhiteSpace(device.BrightLed.End) && device.BrightLed.End.Length == 4 &&
                    int.TryParse(device.BrightLed.End.Substring(0, 2), out hh) &&
                    int.TryParse(device.BrightLed.End.Substring(2, 2), out mm))
                {
                   
                    BrightEndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                        hh, mm, 0);
                }
             

            }
        }


        #endregion
    }
}
