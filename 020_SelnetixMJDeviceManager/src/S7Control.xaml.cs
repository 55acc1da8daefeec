/*
 * A WPF user control for one S7-type access-control device, the one focused in the device tree. It
 * reads and syncs the device clock, sets the time-check mode, changes four kinds of passwords, and
 * exchanges personnel and swipe-record data through .DAT files. Loaded fills the option lists and
 * wires the expanders' refresh, download and upload actions to the personnel and record methods;
 * Init copies the device's stored passwords into dependency properties and asks the device for its
 * time. Device commands go through YKTCmdHelper with result callbacks, and the password handlers
 * call FillParams on success to copy all four password properties back into the CU_S7 object and
 * save it. DevNode is read from the tree's focus node on every access, so each handler and
 * callback acts on whatever device is focused when it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.Config;
using Selnetix.Comm;
using System.IO;
using System.Media;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Collections.ObjectModel;
using Selnetix.Mellatro.Struct;
using Selnetix.S7.Struct;
using TimeCheckMode = Selnetix.S7.Struct.TimeCheckMode;
using UseType = Selnetix.S7.Struct.UseType;
using StateType = Selnetix.S7.Struct.StateType;
using AuthorizeGroup = Selnetix.Mellatro.Struct.AuthorizeGroup;
using System.Linq;
using Selnetix.Language;
using Selnetix.CustomControl;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// S7Control
    /// </summary>
    public partial class S7Control : UserControl, IBindingControl
    {
        #region 依赖属性===============================================

        /// <summary>
        /// The DateTime.Now defaults here are evaluated once, when the static fields are
        /// initialised, so a fresh control shows that moment until Init or PathButton_Click sets
        /// real values.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty = DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(S7Control), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty SysDateTimeProperty = DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(S7Control), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// The option-list properties start as null and are only filled in S7Control_Loaded by
        /// CommHelper.Fill, so bindings see no items before the control has loaded.
        /// </summary>
        public static readonly DependencyProperty OutputSignalListProperty = DependencyProperty.Register("OutputSignalList", typeof(ObservableCollection<KeyValuePair<OutputSignalType, string>>), typeof(S7Control), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedSignalProperty = DependencyProperty.Register("SelectedSignal", typeof(OutputSignalType), typeof(S7Control), new PropertyMetadata(OutputSignalType.DriveLock));
        public static readonly DependencyProperty TimeModeListProperty = DependencyProperty.Register("TimeModeList", typeof(ObservableCollection<KeyValuePair<TimeCheckMode, string>>), typeof(S7Control), new PropertyMetadata(null));
        /// <summary>
        /// SelectedTimeMode is cast to int and sent as SpeedMode together with SetSecond in
        /// btnSetTimeValid_Click.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeModeProperty = DependencyProperty.Register("SelectedTimeMode", typeof(TimeCheckMode), typeof(S7Control), new PropertyMetadata(TimeCheckMode.Fast));
        public static readonly DependencyProperty SetSecondProperty = DependencyProperty.Register("SetSecond", typeof(int), typeof(S7Control), new PropertyMetadata(0));
        /// <summary>
        /// Mode is the only property registered to bind two-way by default, so a plain binding in
        /// XAML writes changes back to its source.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TreeMode), typeof(S7Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The four password properties mirror the CommPassword, CommunicationPwd, SysPassword and
        /// CodePassword fields of CU_S7: Init loads them from the device object and FillParams
        /// writes all four back after any successful password command.
        /// </summary>
        public static readonly DependencyProperty CommPasswordProperty = DependencyProperty.Register("CommPassword", typeof(string), typeof(S7Control), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CommunicationPasswordProperty = DependencyProperty.Register("CommunicationPassword", typeof(string), typeof(S7Control), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SysPasswordProperty = DependencyProperty.Register("SysPassword", typeof(string), typeof(S7Control), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CodePasswordProperty = DependencyProperty.Register("CodePassword", typeof(string), typeof(S7Control), new PropertyMetadata(string.Empty));
        /// <summary>
        /// UploadPersonnelList holds people chosen in the app and is the source for ConvertDATFile;
        /// DownloadPersonnelList holds records parsed from PERSON*.DAT files by RefreshPersonnel
        /// and consumed by DownloadPersonnel.
        /// </summary>
        public static readonly DependencyProperty UploadPersonnelListProperty = DependencyProperty.Register("UploadPersonnelList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(S7Control), new PropertyMetadata(null));
        public static readonly DependencyProperty DownloadPersonnelListProperty = DependencyProperty.Register("DownloadPersonnelList", typeof(ObservableCollection<S7AuthorizeRecord>), typeof(S7Control), new PropertyMetadata(null));
        public static readonly DependencyProperty UserCardTypeS7ListProperty = DependencyProperty.Register("UserCardTypeS7List", typeof(ObservableCollection<KeyValuePair<UserCardTypeS7, string>>), typeof(S7Control), new PropertyMetadata(null));
        /// <summary>
        /// SelectedUserCardTypeS7 decides in ConvertDATFile which of the three personnel file
        /// layouts is written and which file name it gets.
        /// </summary>
        public static readonly DependencyProperty SelectedUserCardTypeS7Property = DependencyProperty.Register("SelectedUserCardTypeS7", typeof(UserCardTypeS7), typeof(S7Control), new PropertyMetadata(UserCardTypeS7.NumOfTime));
        /// <summary>
        /// TimeIntervalListS7 is filled in S7Control_Loaded with one entry per AuthorizeGroup
        /// value, and ConvertDATFile turns the whole list into the bytes written after the holiday
        /// flag in each record.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListS7Property = DependencyProperty.Register("TimeIntervalListS7", typeof(ObservableCollection<PassageOfTimeRecord>), typeof(S7Control), new PropertyMetadata(null));
        public static readonly DependencyProperty UseHolidayLimitToS7Property = DependencyProperty.Register("UseHolidayLimitToS7", typeof(bool), typeof(S7Control), new PropertyMetadata(true));
        /// <summary>
        /// NumOfTime is written as a single byte in the Main file layout, so only 0 to 255 survive;
        /// in the default unchecked context a value of 300 becomes 44.
        /// </summary>
        public static readonly DependencyProperty NumOfTimeProperty = DependencyProperty.Register("NumOfTime", typeof(int), typeof(S7Control), new PropertyMetadata(10));
        /// <summary>
        /// The default validity date is 30 December, 23:59:59, of the year fifty years after type
        /// initialisation; ConvertDATFile writes its last two year digits, month and day as
        /// hex-digit bytes.
        /// </summary>
        public static readonly DependencyProperty ValidityToS7Property = DependencyProperty.Register("ValidityToS7", typeof(DateTime), typeof(S7Control), new PropertyMetadata(new DateTime(DateTime.Now.AddYears(50).Year, 12, 30, 23, 59, 59)));
        public static readonly DependencyProperty AuthorizeRecordListProperty = DependencyProperty.Register("AuthorizeRecordList", typeof(ObservableCollection<S7AuthorizeRecord>), typeof(S7Control), new PropertyMetadata(null));
        /// <summary>
        /// RecordList is replaced with a new collection on each RefreshRecord, so the new instance
        /// reaches the grid through the dependency property rather than through collection events.
        /// </summary>
        public static readonly DependencyProperty RecordListProperty = DependencyProperty.Register("RecordList", typeof(ObservableCollection<S7Record>), typeof(S7Control), new PropertyMetadata(null));

                /// <summary>
        /// 门禁的类型(而且这个在加载树的时候就已经知道Device了)
        /// </summary>
        public ObjectType TreeType
        {
            // FunctionConfig compares this fixed S7 value with each FunctionInfo.DevTypeID to find
            // the feature switches that apply to this control.
            get
            {
                return ObjectType.S7;
            }
        }

        #endregion

        /// <summary>
        /// SwingCardList is rebuilt by RefreshRecord alongside RecordList and is what
        /// DownloadRecord sends; records for which S7Record.CreateRecord returns null appear in the
        /// grid but are not in this list.
        /// </summary>
        private List<SwingCardInfo> SwingCardList;

        /// <summary>
        /// DEFAULT_PWD is only used in btnSetCommPwd_Click, where a new communication password
        /// equal to it is rejected when no repair password is set.
        /// </summary>
        public const string DEFAULT_PWD = "123456";//默认操作密码
        /// <summary>
        /// RefreshPersonnel and RefreshRecord match these names exactly against FileInfo.Name, so
        /// files with other names or a different letter case are skipped; ConvertDATFile writes the
        /// first three under these names.
        /// </summary>
        public const string PERSONNEL1 = "PERSON1.DAT";
        public const string PERSONNEL2 = "PERSON2.DAT";
        public const string PERSONNEL3 = "PERSON3.DAT";
        public const string ACCESS = "ACCESS.DAT";

        /// <summary>
        /// Backing field for ExpanderDic, created on first access.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic;

        #region 构造函数=============================================

        public S7Control()
        {
            InitializeComponent();
            // S7Control_Loaded detaches itself on its first run, so the list setup and the
            // ConfigChanged subscription happen once per control instance even if Loaded fires
            // again.
            this.Loaded += S7Control_Loaded;
        }

        /// <summary>
        /// FunctionConfig runs first so expander visibility is set even when no device is focused;
        /// the rest needs a focused node.
        /// </summary>
        public void Init()
        {
            FunctionConfig();
            #region 读取参数
            if (DevNode != null)
            {
                // The node's ObjectInfo is cast to CU_S7 with as, and the next lines read from it
                // without a null check, so the focused object is expected to be a CU_S7.
                var Cu = DevNode.ObjectInfo as CU_S7;
                var newInfo = new S7CommInfo() { Device = DevNode.ObjectInfo };
                CommPassword = Cu.CommPassword;
                CommunicationPassword = Cu.CommunicationPwd;
                SysPassword = Cu.SysPassword;
                CodePassword = Cu.CodePassword;
                // SysDateTime takes the PC's current time right away, while DevDateTime is only
                // updated once the device answers.
                SysDateTime = DateTime.Now;
                // Cmd0xS700002 reads the device clock asynchronously; only a successful result
                // with a non-null info starts the on-screen clock from the device's StartTime and
                // stores it in DevDateTime.
                YKTCmdHelper.Cmd0xS700002(newInfo, (resultCode, resultInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode) && resultInfo != null)
                    {
                        clock.Start(resultInfo.StartTime);
                        DevDateTime = resultInfo.StartTime;
                    }
                });
            }
            #endregion
        }

        public void Exit()
        {
        }
        #endregion


        #region 属性==========================================
        /// <summary>
        /// Tree mode shown by the control; stored in a dependency property so it can be bound.
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// Not cached: each read returns the tree's current focus node, which can be null and can
        /// differ between the start of a handler and its callbacks.
        /// </summary>
        public BaseViewNode DevNode
        {
            get { return DeviceTreeHelper.Single.TreeView.FocusNode; }
        }
        /// <summary>
        /// Set by CheckBox_Loaded from the header check box of the download grid; chk_Per_Checked
        /// uses it to mirror the rows' state.
        /// </summary>
        public CheckBox PerChkBox
        {
            get;
            private set;
        }
        /// <summary>
        /// Set by CheckBox_Loaded2 from the header check box of the record grid; chk_Record_Checked
        /// uses it the same way.
        /// </summary>
        public CheckBox RecordChkBox
        {
            get;
            private set;
        }
        /// <summary>
        /// Maps the feature Tag values 1 and 2 to expander1 and expander2; FunctionConfig only
        /// toggles tags found here, so other tags have no effect on this control.
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add(1, this.expander1);
                    m_ExpanderDic.Add(2, this.expander2);
                }
                return m_ExpanderDic;
            }
        }

        public DateTime DevDateTime
        {
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { SetValue(DevDateTimeProperty, value); }
        }
        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { SetValue(SysDateTimeProperty, value); }
        }
        public ObservableCollection<KeyValuePair<OutputSignalType, string>> OutputSignalList
        {
            get { return (ObservableCollection<KeyValuePair<OutputSignalType, string>>)GetValue(OutputSignalListProperty); }
            set { SetValue(OutputSignalListProperty, value); }
        }
        public OutputSignalType SelectedSignal
        {
            get { return (OutputSignalType)GetValue(SelectedSignalProperty); }
            set { SetValue(SelectedSignalProperty, value); }
        }
        public ObservableCollection<KeyValuePair<TimeCheckMode, string>> TimeModeList
        {
            get { return (ObservableCollection<KeyValuePair<TimeCheckMode, string>>)GetValue(TimeModeListProperty); }
            set { SetValue(TimeModeListProperty, value); }
        }
        public TimeCheckMode SelectedTimeMode
        {
            get { return (TimeCheckMode)GetValue(SelectedTimeModeProperty); }
            set { SetValue(SelectedTimeModeProperty, value); }
        }
        public int SetSecond
        {
            get { return (int)GetValue(SetSecondProperty); }
            set { SetValue(SetSecondProperty, value); }
        }

        public string CommPassword
        {
            get { return (string)GetValue(CommPasswordProperty); }
            set { SetValue(CommPasswordProperty, value); }
        }
        public string CommunicationPassword
        {
            get { return (string)GetValue(CommunicationPasswordProperty); }
            set { SetValue(CommunicationPasswordProperty, value); }
        }
        public string SysPassword
        {
            get { return (string)GetValue(SysPasswordProperty); }
            set { SetValue(SysPasswordProperty, value); }
        }
        public string CodePassword
        {
            get { return (string)GetValue(CodePasswordProperty); }
            set { SetValue(CodePasswordProperty, value); }
        }
        public ObservableCollection<PersonnelInfoRecord> UploadPersonnelList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(UploadPersonnelListProperty); }
            set { SetValue(UploadPersonnelListProperty, value); }
        }
        public ObservableCollection<S7AuthorizeRecord> DownloadPersonnelList
        {
            get { return (ObservableCollection<S7AuthorizeRecord>)GetValue(DownloadPersonnelListProperty); }
            set { SetValue(DownloadPersonnelListProperty, value); }
        }
        public ObservableCollection<KeyValuePair<UserCardTypeS7, string>> UserCardTypeS7List
        {
            get { return (ObservableCollection<KeyValuePair<UserCardTypeS7, string>>)GetValue(UserCardTypeS7ListProperty); }
            set { SetValue(UserCardTypeS7ListProperty, value); }
        }
        public UserCardTypeS7 SelectedUserCardTypeS7
        {
            get { return (UserCardTypeS7)GetValue(SelectedUserCardTypeS7Property); }
            set { SetValue(SelectedUserCardTypeS7Property, value); }
        }
        public ObservableCollection<PassageOfTimeRecord> TimeIntervalListS7
        {
            get { return (ObservableCollection<PassageOfTimeRecord>)GetValue(TimeIntervalListS7Property); }
            set { SetValue(TimeIntervalListS7Property, value); }
        }
        public bool UseHolidayLimitToS7
        {
            get { return (bool)GetValue(UseHolidayLimitToS7Property); }
            set { SetValue(UseHolidayLimitToS7Property, value); }
        }
        public int NumOfTime
        {
            get { return (int)GetValue(NumOfTimeProperty); }
            set { SetValue(NumOfTimeProperty, value); }
        }
        public DateTime ValidityToS7
        {
            get { return (DateTime)GetValue(ValidityToS7Property); }
            set { SetValue(ValidityToS7Property, value); }
        }
        public ObservableCollection<S7AuthorizeRecord> AuthorizeRecordList
        {
            get { return (ObservableCollection<S7AuthorizeRecord>)GetValue(AuthorizeRecordListProperty); }
            set { SetValue(AuthorizeRecordListProperty, value); }
        }
        public ObservableCollection<S7Record> RecordList
        {
            get { return (ObservableCollection<S7Record>)GetValue(RecordListProperty); }
            set { SetValue(RecordListProperty, value); }
        }

        #endregion


        #region 事件处理=========================================
        /// <summary>
        /// One-time setup: fills the enum option lists, creates the working collections and hands
        /// the expanders the methods they call back into.
        /// </summary>
        private void S7Control_Loaded(object sender, RoutedEventArgs e)
        {

            this.Loaded -= S7Control_Loaded;

            // CommHelper.Fill builds key/description pairs for an enum, which the combo boxes bind
            // to.
            OutputSignalList = CommHelper.Fill<OutputSignalType>();//输出信号方式
            TimeModeList = CommHelper.Fill<TimeCheckMode>();//调速模式
            UserCardTypeS7List = CommHelper.Fill<UserCardTypeS7>();
            TimeIntervalListS7 = new ObservableCollection<PassageOfTimeRecord>();
            UploadPersonnelList = new ObservableCollection<PersonnelInfoRecord>();
            DownloadPersonnelList = new ObservableCollection<S7AuthorizeRecord>();
            RecordList = new ObservableCollection<S7Record>();
            SwingCardList = new List<SwingCardInfo>();
            // Each expander action receives a callback that the method must call when it finishes;
            // every exit path in the five methods calls it.
            expander3.RefreshAction = RefreshPersonnel;
            expander3.DownloadAction = DownloadPersonnel;
            expander4.UploadAction = ConvertDATFile;
            expander5.RefreshAction = RefreshRecord;
            expander5.DownloadAction = DownloadRecord;

            // Each AuthorizeGroup value gets one time-interval row, named with a localised prefix
            // plus a running number, e.g. the third enum value becomes prefix + "3".
            int num = 1;
            foreach (AuthorizeGroup item in Enum.GetValues(typeof(AuthorizeGroup)))
            {
                var d = new PassageOfTimeRecord();
                d.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key1061), num);
                d.Group = item;
                TimeIntervalListS7.Add(d);
                num++;
            }
          
            // Later changes to the function configuration re-run FunctionConfig so expander
            // visibility stays in step.
            DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
        }

        #endregion

        #region 设备参数设置

        /// <summary>
        /// 设置参数
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.YesNO, dialogResultEx =>
            {
                if (dialogResultEx == DialogResultEx.Yes)
                {
                    // StartTime carries the PC's time at the moment of confirmation; the device's
                    // answer supplies the time that is then shown.
                    S7CommInfo info = new S7CommInfo() {Device = DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo, StartTime = DateTime.Now};

                    YKTCmdHelper.Cmd0xS700001(info, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success both DevDateTime and SysDateTime take the time returned
                            // by the device, so the two displays match right after a sync.
                            clock.Start(resultInfo.StartTime);
                            DevDateTime = resultInfo.StartTime;
                            SysDateTime = resultInfo.StartTime;
                            MessageBoxEx.ShowDialog((LanguageManager.GetString(CommKey.Comm_Key439)));
                        }
                        else
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key440), LanguageManager.GetString(resultCode)));
                    });
                }
            });
        }
        /// <summary>
        /// Sends the selected time-check mode and the seconds value to the device after the user
        /// confirms.
        /// </summary>
        private void btnSetTimeValid_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key604), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    // The focus node is read again inside the dialog callback, so nothing is sent
                    // if no device is focused when the user answers.
                    var d = DeviceTreeHelper.Single.TreeView.FocusNode;
                    if (d == null)
                        return;
                    var info = new S7SysInfo() { Device = d.ObjectInfo, SpeedMode = (int)SelectedTimeMode, Second = SetSecond };
                    YKTCmdHelper.Cmd0xS700003(info, (resultCode2, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439));
                        }
                        else
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key441), LanguageManager.GetString(resultCode2)));
                    });
                }
            });
        }

        #endregion

        #region 功能配置

        /// <summary>
        /// Handler for DeviceFunctionConfig.ConfigChanged, subscribed in S7Control_Loaded.
        /// </summary>
        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            FunctionConfig();
        }

        /// <summary>
        /// Sets each expander's visibility from the DevFuncItems of every FunctionInfo whose
        /// DevTypeID matches TreeType; if several entries match, later ones win for the same Tag.
        /// </summary>
        private void FunctionConfig()
        {
            foreach (FunctionInfo item in DeviceFunctionConfig.Single.FuncList)
            {
                if (item.DevTypeID == (int)this.TreeType)
                {
                    item.DevFuncItems.ToList().ForEach(c =>
                    {
                        if (ExpanderDic.ContainsKey(c.Tag))
                        {
                            // A checked item shows its expander and an unchecked one collapses it,
                            // so the expander takes up no layout space.
                            ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                        }
                    });
                }
            }
        }

        #endregion

        #region 密码设置
        /// <summary>
        /// 复位密码
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {

            // The reset only proceeds if the user first passes ValidataPasswordDialog against the
            // communication password held by YKTCmdHelper.Communication.
            var dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialog.IsSuccessed)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key605), MessageBoxButtons.YesNO, dialogResult =>
                    {
                        if (dialogResult == DialogResultEx.Yes)
                        {
                            var current_Cu = DevNode.ObjectInfo as CU_S7;
                            // SCODE is the device object's stored system password, or, if that is
                            // blank, the value CU_S7.GetSysPassword derives for the device.
                            var info = new S7SysInfo() { Device = current_Cu, SCODE = string.IsNullOrWhiteSpace(current_Cu.SysPassword) ? CU_S7.GetSysPassword(current_Cu) : current_Cu.SysPassword };
                            // Cmd0xS70001C reports only a result code; success and failure each
                            // show their own localised message.
                            YKTCmdHelper.Cmd0xS70001C(info, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key304));
                                }
                                else
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key305));
                            });
                        }
                    });
                }
            });
        }

        /// <summary>
        /// 设置通讯密码
        /// </summary>
        private void btnSetCommPwd_Click(object sender, RoutedEventArgs e)
        {
            ulong i = 0;
            // TryParse rejects empty text and anything that is not an unsigned whole number before
            // the later checks run.
            if (!ulong.TryParse(CommPassword, out i))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key606));
                return;
            }
            if (string.IsNullOrWhiteSpace(CommPassword))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key607));
                return;
            }
            // The password must be exactly six characters, e.g. 12345 (five) is refused.
            if (CommPassword.Length != 6)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key471));
                return;
            }
            // The communication password may not equal the repair password, and when no repair
            // password is set it may not equal DEFAULT_PWD.
            if ((string.IsNullOrWhiteSpace(CodePassword) && CommPassword == DEFAULT_PWD) || CommPassword == CodePassword)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2405));
                return;
            }
            // AginInputPasswordDialog makes the user type the value again; only DialogResultEx.OK
            // continues.
            var dialog = new AginInputPasswordDialog(CommPassword);
            dialog.ShowDialog(dialogResult =>
            {
                if (dialogResult.DialogResult == DialogResultEx.OK)
                {
                    // The property is read again when the dialog closes, so the value sent is
                    // whatever the field holds at that point.
                    var newInfo = new S7SysInfo() { Device = DevNode.ObjectInfo, NewPasswod = CommPassword };
                    YKTCmdHelper.Cmd0xS700019(newInfo, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // FillParams copies all four password fields, not only this one, into
                            // the device object and saves it, so edits in the other fields are
                            // saved too.
                            FillParams();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key608));
                        }
                        else
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key504), LanguageManager.GetString(resultCode)));
                    });
                }
            });
        }
        /// <summary>
        /// 设置通讯密钥 
        /// </summary>
        private void btnSetCommunicationPwd_Click(object sender, RoutedEventArgs e)
        {
            // Same checks as btnSetCommPwd_Click but without the comparison against the repair
            // password or DEFAULT_PWD.
            ulong i = 0;
            if (!ulong.TryParse(CommunicationPassword, out i))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key609));
                return;
            }
            if (string.IsNullOrWhiteSpace(CommunicationPassword))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key610));
                return;
            }
            if (CommunicationPassword.Length != 6)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key611));
                return;
            }

            if (DevNode != null)
            {
                if (DevNode != null)
                {
                    var dialog = new AginInputPasswordDialog(CommunicationPassword);
                    dialog.ShowDialog(dialogResult =>
                    {
                        if (dialogResult.DialogResult == DialogResultEx.OK)
                        {
                            var current_Cu = DevNode.ObjectInfo as CU_S7;
                            // The command carries the device serial number, the new key and SCODE,
                            // which falls back to CU_S7.GetSysPassword when the stored system
                            // password is blank.
                            var newInfo = new S7SysInfo() { Device = DevNode.ObjectInfo, SerialNumber = current_Cu.SerialNumber, NewPasswod = CommunicationPassword, SCODE = string.IsNullOrWhiteSpace(current_Cu.SysPassword) ? CU_S7.GetSysPassword(current_Cu) : current_Cu.SysPassword };
                            // When SCODE is still blank after the fallback, nothing is sent and an
                            // error message is shown instead.
                            if (!string.IsNullOrWhiteSpace(newInfo.SCODE))
                            {
                                // Cmd0xS700013 sends the new communication key; success saves the
                                // password fields through FillParams.
                                YKTCmdHelper.Cmd0xS700013(newInfo, resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        FillParams();
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key612));
                                    }
                                    else
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key613), LanguageManager.GetString(resultCode)));
                                });
                            }
                            else
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key614));
                        }
                    });
                }
            }
        }
        /// <summary>
        /// 复位系统密码
        /// </summary>
        private void btnResetSysPwd_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation, then asks the device to reset its system password.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1912), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    // The object is cast to MJNetDevice with as, and its SerialNumber is read
                    // right away.
                    var device = DevNode.ObjectInfo as MJNetDevice;
                    var info = new S7SysInfo() { Device = DevNode.ObjectInfo, SerialNumber = device.SerialNumber };
                    YKTCmdHelper.Cmd0xS700015(info, (resultCode, resultInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // A successful command is only treated as a completed reset when
                            // ParamTag equals 0x31; any other value shows a separate message and
                            // nothing is saved.
                            if (resultInfo.ParamTag == 0x31)
                            {
                                // After a reset the field takes the system password that
                                // CU_S7.GetSysPassword derives for this device, and FillParams
                                // saves it with the other three.
                                SysPassword = CU_S7.GetSysPassword(device);
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key615));
                            }
                            else
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key616));
                        }
                        else
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key617), LanguageManager.GetString(resultCode)));
                    });
                }
            });
        }

        /// <summary>
        /// 设置系统密码
        /// </summary>
        private void btnSetSysPwd_Click(object sender, RoutedEventArgs e)
        {
            // Same input checks as the other password handlers: numeric, not blank, exactly six
            // characters.
            ulong i = 0;
            if (!ulong.TryParse(SysPassword, out i))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key618));
                return;
            }
            if (string.IsNullOrWhiteSpace(SysPassword))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key619));
                return;
            }
            if (SysPassword.Length != 6)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key620));
                return;
            }
            if (DevNode != null)
            {
                if (DevNode != null)
                {
                    var dialog = new AginInputPasswordDialog(SysPassword);
                    dialog.ShowDialog(dialogResult =>
                    {
                        if (dialogResult.DialogResult == DialogResultEx.OK)
                        {
                            var current_Cu = DevNode.ObjectInfo as CU_S7;
                            // SCODE is the system password before the change: the stored one, or
                            // the derived one if none is stored; NewPasswod carries the new value.
                            var newInfo = new S7SysInfo() { Device = DevNode.ObjectInfo, NewPasswod = SysPassword, SerialNumber = current_Cu.SerialNumber, SCODE = string.IsNullOrWhiteSpace(current_Cu.SysPassword) ? CU_S7.GetSysPassword(current_Cu) : current_Cu.SysPassword };
                            if (!string.IsNullOrWhiteSpace(newInfo.SCODE))
                            {
                                // Cmd0xS700014 sends the new system password; success saves the
                                // password fields through FillParams.
                                YKTCmdHelper.Cmd0xS700014(newInfo, resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        FillParams();
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key621));
                                    }
                                    else
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key622), LanguageManager.GetString(resultCode)));
                                });
                            }
                            else
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key614));
                        }
                    });
                }
            }
        }
        /// <summary>
        /// 设置维修密码 
        /// </summary>
        private void btnSetCodePwd_Click(object sender, RoutedEventArgs e)
        {
            // Repair password handler: same numeric and length checks, plus a rule that it must
            // differ from the communication password.
            ulong i = 0;
            if (!ulong.TryParse(CodePassword, out i))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key623));
                return;
            }
            if (string.IsNullOrWhiteSpace(CodePassword))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key624));
                return;
            }
            if (CodePassword.Length != 6)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key625));
                return;
            }
            // The same clash rule is enforced from both sides: here the repair password against
            // CommPassword, and in btnSetCommPwd_Click the reverse.
            if (CommPassword == CodePassword)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2405));
                return;
            }
            if (DevNode != null)
            {
                if (DevNode != null)
                {
                    var dialog = new AginInputPasswordDialog(CodePassword);
                    dialog.ShowDialog(dialogResult =>
                    {
                        if (dialogResult.DialogResult == DialogResultEx.OK)
                        {
                            var current_Cu = DevNode.ObjectInfo as CU_S7;
                            // Unlike the communication-key and system-password commands, this one
                            // sends no serial number, only the new value and SCODE.
                            var newInfo = new S7SysInfo() { Device = DevNode.ObjectInfo, NewPasswod = CodePassword, SCODE = string.IsNullOrWhiteSpace(current_Cu.SysPassword) ? CU_S7.GetSysPassword(current_Cu) : current_Cu.SysPassword };
                            if (!string.IsNullOrWhiteSpace(newInfo.SCODE))
                            {

                                // Cmd0xS70001A sends the new repair password; success saves the
                                // password fields through FillParams.
                                YKTCmdHelper.Cmd0xS70001A(newInfo, resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        FillParams();
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key626));
                                    }
                                    else
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key627), LanguageManager.GetString(resultCode)));
                                });
                            }
                            else
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key628));
                        }
                    });
                }
            }
        }

        #endregion

        #region 人员管理

        /// <summary>
        /// 上传DataGrid右键单击事件
        /// </summary>
        private void uploadGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow finds the data item under the mouse position; it is null when the click is
            // not on a row, in which case only the clear item is offered.
            var currentRow = uploadGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu contextMenu = new ContextMenu();
            MenuItem menuItem = null;

            #region 清空

            List<PersonnelInfoRecord> recordList = new List<PersonnelInfoRecord>();
            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            // Clearing removes every person from the upload list, not just the selection.
            menuItem.Click += (o, ex) =>//清空
            {
                this.UploadPersonnelList.Clear();
            };

            contextMenu.Items.Add(menuItem);

            #endregion

            #region 删除

            if (null != currentRow)
            {
                // With one selected row, or when the clicked row is outside a multi-selection,
                // only the clicked row is deleted; otherwise all selected rows are, e.g. clicking
                // inside a 3-row selection deletes all 3.
                if (this.uploadGrid.SelectedItems.Count == 1 || !this.uploadGrid.SelectedItems.Contains(currentRow))
                    recordList.Add(currentRow as PersonnelInfoRecord);
                else
                {
                    foreach (PersonnelInfoRecord item in this.uploadGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                    menuItem.Click += (o, ex) =>//删除
                    {
                        // Each record is removed by ID rather than by reference; FindIndex takes
                        // the first match, so when two entries share an ID, one entry is removed
                        // per matching record.
                        recordList.ForEach(c =>
                        {
                            int index = this.UploadPersonnelList.ToList().FindIndex(d => d.ID == c.ID);
                            if (index != -1)
                            {
                                this.UploadPersonnelList.RemoveAt(index);
                            }
                        });
                    };

                    contextMenu.Items.Add(menuItem);
                }
            }

            #endregion

            // The menu is attached to the grid during PreviewMouseRightButtonDown, before the
            // grid's own right-click handling opens it.
            this.uploadGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// 导入DataGrid右键单击事件
        /// </summary>
        private void download_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var currentRow = importGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));

            ContextMenu contextMenu = new ContextMenu();
            MenuItem menuItem = null;

            #region 清空

            List<S7AuthorizeRecord> recordList = new List<S7AuthorizeRecord>();
            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            menuItem.Click += (o, ex) =>//清空
            {
                this.DownloadPersonnelList.Clear();
            };

            contextMenu.Items.Add(menuItem);

            #endregion

            this.importGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Record grid menu: only a clear action, which empties RecordList but leaves
        /// SwingCardList, so DownloadRecord still sends the last parsed records.
        /// </summary>
        private void download_PreviewMouseRightButtonDown2(object sender, MouseButtonEventArgs e)
        {
            var currentRow = importGrid2.GetRow(sender, e.GetPosition(sender as ItemsControl));

            ContextMenu contextMenu = new ContextMenu();
            MenuItem menuItem = null;

            #region 清空

            List<S7Record> recordList = new List<S7Record>();
            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            menuItem.Click += (o, ex) =>//清空
            {
                this.RecordList.Clear();
            };

            contextMenu.Items.Add(menuItem);

            #endregion

            this.importGrid2.ContextMenu = contextMenu;
        }

        /// <summary>
        /// 选择人员点击事件
        /// </summary>
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (DialogResultEx.OK == dialogResultArgs.DialogResult && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                {
                    foreach (var item in dialog.SelectedTreeNodeList)
                    {
                       // ConvertToPersonnelInfo turns a tree node into the PersonnelInfoRecord
                       // whose CardList and Name ConvertDATFile later writes.
                       var info =  PersonnelInfoRecord.ConvertToPersonnelInfo(item.Node);
                       UploadPersonnelList.Add(info);
                    }
                }
            });

        }

        /// <summary>
        /// CheckBox加载
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            this.PerChkBox = checkBox;
        }


        /// <summary>
        /// Checks every row of the download list; the ToList copy means the loop works on a
        /// snapshot of the collection.
        /// </summary>
        private void chk_AllPer_Checked(object sender, RoutedEventArgs e)
        {
            DownloadPersonnelList.ToList().ForEach((c) => { c.IsChecked = true; });
        }
        private void chk_AllPer_UnChecked(object sender, RoutedEventArgs e)
        {
            DownloadPersonnelList.ToList().ForEach((c) => { c.IsChecked = false; });
        }
        /// <summary>
        /// Keeps the header box in step with the rows: all checked sets it, none checked clears it,
        /// and a mixed state leaves it as it was. With an empty list the counts are 0 and 0, so the
        /// header is set to checked.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == this.DownloadPersonnelList.Count)
            {
                this.PerChkBox.IsChecked = true;
            }
            else
            {
                if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == 0)
                {
                    this.PerChkBox.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Stores the record grid's header check box for chk_Record_Checked.
        /// </summary>
        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            this.RecordChkBox = checkBox;
        }
        /// <summary>
        /// Checks every row of RecordList; DownloadRecord sends SwingCardList regardless of these
        /// marks.
        /// </summary>
        private void chk_AllRecord_Checked(object sender, RoutedEventArgs e)
        {
            RecordList.ToList().ForEach((c) => { c.IsChecked = true; });
        }

        private void chk_AllRecord_UnChecked(object sender, RoutedEventArgs e)
        {
            RecordList.ToList().ForEach((c) => { c.IsChecked = false; });
        }
        /// <summary>
        /// Same header rule as chk_Per_Checked, applied to RecordList.
        /// </summary>
        private void chk_Record_Checked(object sender, RoutedEventArgs e)
        {
            if (RecordList.ToList().Count(c => c.IsChecked) == this.RecordList.Count)
            {
                this.RecordChkBox.IsChecked = true;
            }
            else
            {
                if (RecordList.ToList().Count(c => c.IsChecked) == 0)
                {
                    this.RecordChkBox.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Lets the user pick a folder, scans it for .DAT files and parses the three personnel file
        /// layouts into DownloadPersonnelList. All three share one shape: a 4-byte marker of 0xff
        /// bytes, a fixed pattern, fixed-size records from there on, and a footer at the end whose
        /// first four bytes hold the record count.
        /// </summary>
        private void RefreshPersonnel(Action callback)
        {
            try
            {
                // A new collection is assigned before the dialog opens, so the grid is emptied
                // even when the user cancels.
                this.DownloadPersonnelList = new ObservableCollection<S7AuthorizeRecord>();
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string dirPath = dialog.SelectedPath;
                    if (System.IO.Directory.Exists(dirPath))
                    {
                        var fileList = new List<FileInfo>();
                        // FileHelper.GetAllFile fills fileList with files matching the .DAT
                        // extension; an empty result shows the no-file message rather than
                        // parsing.
                        FileHelper.GetAllFile(dirPath, ".DAT", ref fileList);
                        if (fileList.Count > 0)
                        {
                            foreach (var file in fileList)
                            {
                                int currentIndex = 0;
                                byte[] bytes = null;
                                byte[] endBytes = null;

                                // Each file gets its own currentIndex starting at 0, and the
                                // switch picks the layout by exact file name; a continue inside a
                                // case moves on to the next file.
                                switch (file.Name)
                                {
                                    case PERSONNEL1:
                                        bytes = File.ReadAllBytes(file.FullName);
                                        // A file must be longer than the 14-byte header (4 marker
                                        // bytes + 10 pattern bytes) or it is skipped.
                                        if (bytes == null || bytes.Length <= 14)
                                        {
                                            continue;
                                        }

                                        // The two header fields are read in order and advance
                                        // currentIndex, which then sits at the first user record.
                                        var groupNo1 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 4);
                                        var groupOfTime1 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 10);

                                        endBytes = new byte[14];
                                        // The footer is the last 14 bytes: a 4-byte count followed
                                        // by a 10-byte pattern, the same parts ConvertDATFile
                                        // writes at the end of PERSON1.DAT.
                                        Array.Copy(bytes, bytes.Length - 14, endBytes, 0, 14);

                                        // Both header fields must match the patterns
                                        // ConvertDATFile writes for this layout; otherwise the
                                        // file is ignored without an error.
                                        bool isEquals = BaseParseUtility.ByteArrayEquals(groupNo1, new byte[] { 0xff, 0xff, 0xff, 0xff });
                                        bool isEquals2 = BaseParseUtility.ByteArrayEquals(groupOfTime1, new byte[] { 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01 });
                                        if (isEquals && isEquals2)
                                        {
                                            int index1 = 0;
                                            // The count is read with ReadInt32Rev, matching
                                            // WriteObjectRev in ConvertDATFile; the loop trusts
                                            // this count, not the file length.
                                            var userQuantity1 = BaseParseUtility.ReadInt32Rev(endBytes, ref index1);
                                            int index2 = 0;
                                            while (index2 < userQuantity1)
                                            {
                                                // Each record in this layout is 14 bytes: a 4-byte
                                                // card number followed by a 10-byte name.
                                                uint number = BaseParseUtility.ReadUInt32(bytes, ref currentIndex);
                                                string name = BaseParseUtility.ReadASCIIV2(bytes, ref currentIndex, 10);
                                                var record = new S7AuthorizeRecord();
                                                // Names are padded with zero bytes to 10 bytes when
                                                // written, so the padding is stripped and the result
                                                // trimmed.
                                                record.PersonnelName = name.Replace("\0", "").Trim();
                                                record.CardNo = number.ToString();
                                                // Records from this file are always marked as User
                                                // type with no holiday limit, since the layout
                                                // carries neither field.
                                                record.AuthorizeType = UserCardTypeS7.User;
                                                record.UseHolidayLimit = UseType.No;
                                                if (!string.IsNullOrWhiteSpace(number.ToString()))
                                                    DownloadPersonnelList.Add(record);
                                                index2++;
                                            }
                                        }
                                        break;//用户类型为局部卡
                                    // PERSON2.DAT header is 19 bytes: 4 marker bytes, 5 bytes of
                                    // 0xff and 10 pattern bytes; the footer is also 19 bytes.
                                    case PERSONNEL2:
                                        bytes = File.ReadAllBytes(file.FullName);
                                        // A file must be longer than its 19-byte header or it is
                                        // skipped.
                                        if (bytes == null || bytes.Length <= 19)
                                        {
                                            continue;
                                        }

                                        var groupNo2 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 4);
                                        var groupOfTime2 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 5);
                                        var residualTime = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 10);

                                        endBytes = new byte[19];
                                        Array.Copy(bytes, bytes.Length - 19, endBytes, 0, 19);
                                        isEquals = BaseParseUtility.ByteArrayEquals(groupNo2, new byte[] { 0xff, 0xff, 0xff, 0xff });
                                        bool isEquals3 = BaseParseUtility.ByteArrayEquals(groupOfTime2, new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff });
                                        bool isEquals4 = BaseParseUtility.ByteArrayEquals(residualTime, new byte[] { 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02 });
                                        if (isEquals && isEquals3 && isEquals4)
                                        {
                                            int index1 = 0;
                                            var userQuantity1 = BaseParseUtility.ReadInt32Rev(endBytes, ref index1);
                                            int index2 = 0;
                                            while (index2 < userQuantity1)
                                            {
                                                // Each record is 19 bytes: card number (4), five
                                                // bytes of settings (5) and name (10).
                                                uint number = BaseParseUtility.ReadUInt32(bytes, ref currentIndex);
                                                var use_Holiday = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 5);
                                                string name = BaseParseUtility.ReadASCIIV2(bytes, ref currentIndex, 10);
                                                var record = new S7AuthorizeRecord();
                                                record.PersonnelName = name.Replace("\0", "").Trim();
                                                record.CardNo = number.ToString();
                                                record.AuthorizeType = UserCardTypeS7.NumOfTime;
                                                // The first settings byte is the holiday flag; only
                                                // 0x31 means Yes, matching the 0x31/0x30 byte
                                                // ConvertDATFile writes.
                                                record.UseHolidayLimit = use_Holiday[0] == 0x31 ? UseType.Yes : UseType.No;
                                                // The second settings byte is the one ConvertDATFile
                                                // fills from the time-interval list.
                                                record.PermissionLimit = (int)use_Holiday[1];
                                                // The date bytes are read as hex-digit pairs: 0x25
                                                // becomes the text "25" and then the number 25,
                                                // giving year 2025. A byte with a letter digit, e.g.
                                                // 0x1A, makes int.Parse throw, which ends the whole
                                                // refresh in the catch block with the records parsed
                                                // so far left in the list.
                                                var year = Convert.ToString(use_Holiday[2], 16);
                                                var month = Convert.ToString(use_Holiday[3], 16);
                                                var day = Convert.ToString(use_Holiday[4], 16);
                                                // An invalid combination such as day 31 in a 30-day
                                                // month makes the DateTime constructor throw, with
                                                // the same result as a bad digit.
                                                record.ValidTime = new DateTime(int.Parse(year) + 2000, int.Parse(month), int.Parse(day));


                                                if (!string.IsNullOrWhiteSpace(number.ToString()))
                                                    DownloadPersonnelList.Add(record);
                                                index2++;
                                            }

                                        }
                                        break;//用户类型为时段卡
                                    // PERSON3.DAT header is 17 bytes: 4 marker bytes, 3 bytes of
                                    // 0xff and 10 pattern bytes; the footer is also 17 bytes.
                                    case PERSONNEL3:
                                        bytes = File.ReadAllBytes(file.FullName);
                                        // A file must be longer than its 17-byte header or it is
                                        // skipped.
                                        if (bytes == null || bytes.Length <= 17)
                                        {
                                            continue;
                                        }

                                        var groupNo3 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 4);
                                        var groupOfTime3 = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 3);
                                        var times = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 10);

                                        endBytes = new byte[17];
                                        // The footer is the last 17 bytes, of which only the first
                                        // four, the count, are read.
                                        Array.Copy(bytes, bytes.Length - 17, endBytes, 0, 17);
                                        isEquals = BaseParseUtility.ByteArrayEquals(groupNo3, new byte[] { 0xff, 0xff, 0xff, 0xff });
                                        isEquals3 = BaseParseUtility.ByteArrayEquals(groupOfTime3, new byte[] { 0xff, 0xff, 0xff });
                                        isEquals4 = BaseParseUtility.ByteArrayEquals(times, new byte[] { 0x03, 0x03, 0x03, 0x03, 0x03, 0x03, 0x03, 0x03, 0x03, 0x03 });
                                        if (isEquals && isEquals3 && isEquals4)
                                        {
                                            int index1 = 0;
                                            var userQuantity1 = BaseParseUtility.ReadInt32Rev(endBytes, ref index1);
                                            int index2 = 0;
                                            while (index2 < userQuantity1)
                                            {
                                                uint number = BaseParseUtility.ReadUInt32(bytes, ref currentIndex);
                                                var use_Holiday = BaseParseUtility.ReadByteArray(bytes, ref currentIndex, 3);
                                                string name = BaseParseUtility.ReadASCIIV2(bytes, ref currentIndex, 10);
                                                var record = new S7AuthorizeRecord();
                                                record.PersonnelName = name.Replace("\0", "").Trim();
                                                record.CardNo = number.ToString();
                                                record.AuthorizeType = UserCardTypeS7.Main;
                                                record.UseHolidayLimit = use_Holiday[0] == 0x31 ? UseType.Yes : UseType.No;
                                                record.PermissionLimit = (int)use_Holiday[1];
                                                // The third settings byte holds the count value,
                                                // matching the single (byte)NumOfTime that
                                                // ConvertDATFile writes for the Main layout; it is
                                                // kept as text.
                                                record.NumOfTime = use_Holiday[2].ToString();
                                                if (!string.IsNullOrWhiteSpace(number.ToString()))
                                                    DownloadPersonnelList.Add(record);
                                                index2++;
                                            }

                                        }
                                        break;//用户类型为次数卡
                                }
                            }
                            // After every matching file is processed the callback runs, then the
                            // done message shows, even when no file matched a known name or
                            // pattern.
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2622));
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key550));
                        }
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key550));
                    }
                }
                else
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading or parsing ends the refresh here; the callback still
                // runs and the exception message is appended to the localised error text.
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2623) + ex.Message);
            }
        }

        /// <summary>
        /// Creates a personnel entry and a card in the application for each checked record of
        /// DownloadPersonnelList, storing a result code on each row.
        /// </summary>
        private void DownloadPersonnel(Action callback)
        {
            if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
            {
                // Only rows ticked in the grid are processed; an empty selection shows its own
                // message and calls the callback.
                var recordList = DownloadPersonnelList.ToList().FindAll(c => c.IsChecked);
                if (recordList != null && recordList.Count > 0)
                {
                    // AsynForeachList drives the loop through nextAction; every branch of the
                    // per-item callback calls nextAction exactly once, and the final callback runs
                    // the expander callback and shows the done message.
                    CommFunction.AsynForeachList(recordList, (item, nextAction) =>
                    {
                        var info = item.CreatePersonnelRecord();
                        var newPersonnel = info.ConvertToPersonnel();
                        // A card number already known to CardHelper marks the row PersonnelExist
                        // and skips creation, so re-importing the same file does not duplicate
                        // people.
                        var cardInfo = CardHelper.Single.GetCardInfo(item.CardNo);
                        // Scrolls the grid to the row being processed so progress is visible.
                        importGrid.ScrollIntoView(item);
                        if (cardInfo == null)
                        {
                            // The person is created first, because the card needs the new
                            // personnel ID.
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode, Personnel) =>
                            {
                                item.ResultCode = resultCode;
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // The first card of the converted record is bound to the new
                                    // person and given fixed type and state values before it is
                                    // created.
                                    info.CardList[0].PersonnelID = Personnel.ID;
                                    info.CardList[0].CardType = 1;
                                    info.CardList[0].CardState = 2;
                                    CardHelper.Single.CreateCardObject(info.CardList[0], (resultCode2, newCard) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode2))
                                        {
                                            Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                        }
                                        // The row ends up with the card-creation code, which
                                        // replaces the personnel result; a card failure is also
                                        // written to the log.
                                        item.ResultCode = resultCode2;
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    nextAction();
                                }
                            });
                        }
                        else
                        {
                            item.ResultCode = YKTResultCode.PersonnelExist; nextAction();
                        }
                    }, () =>
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key295));
                    });
                }
                else
                {
                    callback();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2624));
            }
        }

        /// <summary>
        /// Serialises the upload list into one personnel .DAT file whose layout depends on
        /// SelectedUserCardTypeS7, then writes it to a G7\DAT subfolder of a folder the user picks.
        /// The header and footer written here are the ones RefreshPersonnel checks when reading.
        /// </summary>
        private void ConvertDATFile(Action callback)
        {
            if (UploadPersonnelList.Count > 0)
            {
                // Only people with at least one card count toward validCount; if none qualify,
                // nothing is written and a message is shown.
                var validPersonnelList = UploadPersonnelList.ToList().FindAll(c => c.CardList != null && c.CardList.Count > 0);

                int groupOfQuantity = 0;
                MemoryStream memory = new MemoryStream();
                var validCount = validPersonnelList.Count(c => c.CardList != null && c.CardList.Count > 0);
                if (validCount > 0)
                {
                    // The time-interval rows are converted once and the same bytes are written
                    // into every record of the time and Main layouts.
                    var groupOfDayByte = PassageOfTimeRecord.ConvertToByte(TimeIntervalListS7.ToList());
                    switch (this.SelectedUserCardTypeS7)
                    {
                        case UserCardTypeS7.User:
                            // User layout header: 4 bytes of 0xff and 10 bytes of 1, 14 bytes in
                            // all, exactly what RefreshPersonnel compares for PERSON1.DAT.
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });
                            // The loop covers the whole upload list; people whose first card
                            // number does not parse as int are skipped, get a message in ResultStr
                            // and are not counted.
                            foreach (var item in UploadPersonnelList)
                            {
                                int cardNumber = 0;
                                // Only the first card of each person is written.
                                if (item.CardList != null && item.CardList.Count > 0 && int.TryParse(item.CardList[0].CardNo, out cardNumber))
                                {
                                    groupOfQuantity++;
                                    BaseParseUtility.WriteObject(memory, cardNumber);

                                    string nameStr = string.Empty;
                                    // The name is fixed at 10 bytes in Encoding.Default: a longer
                                    // name is cut to its first 10 bytes, a shorter one is padded
                                    // with zero bytes, e.g. a 4-byte name gets 6 zero bytes.
                                    var nameByte = new byte[10];
                                    var currentNameBytes = System.Text.Encoding.Default.GetBytes(item.Name);
                                    Array.Copy(currentNameBytes, nameByte, currentNameBytes.Length > 10 ? 10 : currentNameBytes.Length);

                                    for (int j = currentNameBytes.Length; j < nameByte.Length; j++)
                                    {
                                        nameByte[j] = 0x00;
                                    }
                                    // The padded bytes are turned back into a string before
                                    // WriteObjectASCIIV2 writes them.
                                    nameStr = System.Text.Encoding.Default.GetString(nameByte);
                                    BaseParseUtility.WriteObjectASCIIV2(memory, nameStr);
                                }
                                else
                                    item.ResultStr = LanguageManager.GetString(CommKey.Comm_Key2618);
                            }
                            // The footer repeats the pattern after a count of the records actually
                            // written, so the count read back equals the number of records in the
                            // body, e.g. 5 people with one unparsable card give a count of 4.
                            BaseParseUtility.WriteObjectRev(memory, groupOfQuantity);
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });
                            var fileBytes = memory.ToArray();
                            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                var dirPath = dialog.SelectedPath;
                                // Directory.CreateDirectory creates the nested G7\DAT folders as
                                // needed and does nothing if they exist; an existing file of the
                                // same name is overwritten by WriteAllBytes.
                                var dir = System.IO.Directory.CreateDirectory(string.Format(@"{0}\{1}", dirPath, @"G7\DAT"));
                                var filePath = string.Format(@"{0}\{1}", dir.FullName, PERSONNEL1);
                                File.WriteAllBytes(filePath, fileBytes);
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2620));
                            }
                            // The callback runs whether the user saved or cancelled the folder
                            // dialog.
                            callback();
                            break;
                        case UserCardTypeS7.NumOfTime:
                            // Time layout header: 4 bytes of 0xff, 5 bytes of 0xff and 10 bytes of
                            // 2, the 19 bytes RefreshPersonnel checks for PERSON2.DAT.
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 });

                            foreach (var item in UploadPersonnelList)
                            {
                                int cardNumber = 0;
                                if (item.CardList != null && item.CardList.Count > 0 && int.TryParse(item.CardList[0].CardNo, out cardNumber))
                                {
                                    groupOfQuantity++;
                                    BaseParseUtility.WriteObject(memory, cardNumber);
                                    // The holiday flag is one byte, 0x31 when UseHolidayLimitToS7
                                    // is on and 0x30 otherwise; the reader treats only 0x31 as
                                    // Yes.
                                    BaseParseUtility.WriteObject(memory, (byte)(UseHolidayLimitToS7 ? 0x31 : 0x30));
                                    BaseParseUtility.WriteObject(memory, groupOfDayByte);
                                    // The validity date is written as hex-digit bytes: year 2075
                                    // keeps "75" and becomes 0x75, month 12 becomes 0x12, day 30
                                    // becomes 0x30. The same date applies to every record.
                                    var time = ValidityToS7.Year.ToString();
                                    time = time.Substring(time.Length - 2);
                                    memory.WriteByte(Convert.ToByte(time, 16));
                                    memory.WriteByte(Convert.ToByte(ValidityToS7.Month.ToString(), 16));
                                    memory.WriteByte(Convert.ToByte(ValidityToS7.Day.ToString(), 16));

                                    string nameStr = string.Empty;
                                    var nameByte = new byte[10];
                                    var currentNameBytes = System.Text.Encoding.Default.GetBytes(item.Name);
                                    Array.Copy(currentNameBytes, nameByte, currentNameBytes.Length > 10 ? 10 : currentNameBytes.Length);

                                    for (int j = currentNameBytes.Length; j < nameByte.Length; j++)
                                    {
                                        nameByte[j] = 0x00;
                                    }
                                    nameStr = System.Text.Encoding.Default.GetString(nameByte);
                                    BaseParseUtility.WriteObjectASCIIV2(memory, nameStr);
                                }
                                else
                                    item.ResultStr = LanguageManager.GetString(CommKey.Comm_Key2618);
                            }
                            // Footer for this layout: the written count, then the same 0xff and
                            // pattern bytes as the header.
                            BaseParseUtility.WriteObjectRev(memory, groupOfQuantity);
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 });

                            var fileBytes2 = memory.ToArray();
                            System.Windows.Forms.FolderBrowserDialog dialog2 = new System.Windows.Forms.FolderBrowserDialog();
                            if (dialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                var dirPath = dialog2.SelectedPath;
                                var dir = System.IO.Directory.CreateDirectory(string.Format(@"{0}\{1}", dirPath, @"G7\DAT"));
                                var filePath = string.Format(@"{0}\{1}", dir.FullName, PERSONNEL2);
                                File.WriteAllBytes(filePath, fileBytes2);
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2620));
                            }
                            callback();
                            break;
                        // Main layout header: 4 bytes of 0xff, 3 bytes of 0xff and 10 bytes of 3,
                        // the 17 bytes RefreshPersonnel checks for PERSON3.DAT.
                        case UserCardTypeS7.Main:
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 });
                            foreach (var item in UploadPersonnelList)
                            {
                                int cardNumber = 0;
                                if (item.CardList != null && item.CardList.Count > 0 && int.TryParse(item.CardList[0].CardNo, out cardNumber))
                                {
                                    groupOfQuantity++;
                                    BaseParseUtility.WriteObject(memory, cardNumber);
                                    BaseParseUtility.WriteObject(memory, (byte)(UseHolidayLimitToS7 ? 0x31 : 0x30));
                                    BaseParseUtility.WriteObject(memory, groupOfDayByte);

                                    // One byte for the count value shared by every record; values
                                    // above 255 do not fit.
                                    BaseParseUtility.WriteObject(memory, (byte)NumOfTime);


                                    string nameStr = string.Empty;
                                    var nameByte = new byte[10];
                                    var currentNameBytes = System.Text.Encoding.Default.GetBytes(item.Name);
                                    Array.Copy(currentNameBytes, nameByte, currentNameBytes.Length > 10 ? 10 : currentNameBytes.Length);

                                    for (int j = currentNameBytes.Length; j < nameByte.Length; j++)
                                    {
                                        nameByte[j] = 0x00;
                                    }
                                    nameStr = System.Text.Encoding.Default.GetString(nameByte);
                                    BaseParseUtility.WriteObjectASCIIV2(memory, nameStr);
                                }
                                else
                                    item.ResultStr = LanguageManager.GetString(CommKey.Comm_Key2618);
                            }

                            BaseParseUtility.WriteObjectRev(memory, groupOfQuantity);

                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 0xff, 0xff, 0xff });
                            BaseParseUtility.WriteByteArrayV2(memory, new byte[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 });

                            var fileBytes3 = memory.ToArray();
                            System.Windows.Forms.FolderBrowserDialog dialog3 = new System.Windows.Forms.FolderBrowserDialog();
                            if (dialog3.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                var dirPath = dialog3.SelectedPath;
                                var dir = System.IO.Directory.CreateDirectory(string.Format(@"{0}\{1}", dirPath, @"G7\DAT"));
                                var filePath = string.Format(@"{0}\{1}", dir.FullName, PERSONNEL3);
                                File.WriteAllBytes(filePath, fileBytes3);
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2620));
                            }
                            callback();
                            break;
                        // Any other card type writes no file and only runs the callback.
                        default:
                            callback();
                            break;
                    }
                }
                else
                {
                    // The list has entries but none with a card, so no file is produced.
                    callback();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2619));
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2617));
            }
        }

        #endregion

        #region 记录管理

        /// <summary>
        /// Lets the user pick a folder, parses ACCESS.DAT files found there into RecordList, and
        /// builds SwingCardList from them for DownloadRecord.
        /// </summary>
        private void RefreshRecord(Action callback)
        {
            try
            {
                // Both lists are replaced before the folder dialog, so cancelling leaves them
                // empty.
                this.RecordList = new ObservableCollection<S7Record>();
                SwingCardList = new List<SwingCardInfo>();
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string dirPath = dialog.SelectedPath;
                    if (System.IO.Directory.Exists(dirPath))
                    {
                        var fileList = new List<FileInfo>();
                        FileHelper.GetAllFile(dirPath, ".DAT", ref fileList);
                        if (fileList.Count > 0)
                        {
                            foreach (var file in fileList)
                            {
                                int currentIndex = 0;
                                byte[] bytes = null;
                                // ACCESS.DAT has a 9-byte header, a body of 9-byte records and a
                                // 9-byte footer; these buffers receive the header and footer.
                                byte[] DevMac = new byte[9];
                                byte[] endBytes = null;
                                byte[] footBytes = new byte[9];
                                switch (file.Name)
                                {
                                    case ACCESS:
                                        bytes = File.ReadAllBytes(file.FullName);
                                        // A file must be longer than 18 bytes, so that header and
                                        // footer leave at least one body byte; shorter files are
                                        // skipped silently.
                                        if (bytes.Length > 18)
                                        {
                                            // The body is everything between header and footer,
                                            // e.g. a 36-byte file gives an 18-byte body, enough
                                            // for two records.
                                            endBytes = new byte[bytes.Length - 18];
                                            Array.Copy(bytes, 0, DevMac, 0, 9);
                                            Array.Copy(bytes, 9, endBytes, 0, endBytes.Length);
                                            Array.Copy(bytes, bytes.Length - 9, footBytes, 0, 9);
                                            // The header is read as 2 bytes, 6 bytes and 1 byte;
                                            // only the 6-byte part is used, as the MAC text on
                                            // each record.
                                            var de1 = BaseParseUtility.ReadByteArray(DevMac, ref currentIndex, 2);
                                            var de2 = BaseParseUtility.ReadByteArray(DevMac, ref currentIndex, 6);
                                            var de3 = BaseParseUtility.ReadByte(DevMac, ref currentIndex);
                                            currentIndex = 0;
                                            // The record count comes from the footer's first four
                                            // bytes; currentIndex is reset before and after so
                                            // body parsing starts at 0.
                                            var groupOfQuantity = BaseParseUtility.ReadInt32Rev(footBytes, ref currentIndex);
                                            currentIndex = 0;
                                            // The six bytes become colon-separated two-digit hex,
                                            // e.g. 0A:1B:2C:3D:4E:5F.
                                            var BeName = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", de2[0], de2[1], de2[2], de2[3], de2[4], de2[5]);
                                            var type = ObjectType.S7;
                                            DeviceTreeHelper.Single.GetNode(type, true);
                                            // Records are only parsed when the focused node is an
                                            // MJNetDevice or a subclass; otherwise the file adds
                                            // nothing, but the done message still shows.
                                            if (DevNode != null && BaseObject.IsSubclassOf(DevNode.ObjectInfo.ObjectType, ObjectType.MJNetDevice))
                                                for (int j = 0; j < groupOfQuantity; j++)
                                                {
                                                    CustomControl.BaseViewNode treeNode = null;
                                                    var s7Record = new S7Record();
                                                    s7Record.MAC = BeName;
                                                    s7Record.DevLoction = DevNode.LocationEasy;
                                                    // Each record is a 4-byte card number, a 4-byte time
                                                    // value and a 1-byte state, read in that order from
                                                    // the body.
                                                    uint number = BaseParseUtility.ReadUInt32(endBytes, ref currentIndex);
                                                    var dateTimeBytes = BaseParseUtility.ReadUInt32(endBytes, ref currentIndex);
                                                    s7Record.CardNo = number.ToString();
                                                    // A zero card number skips the personnel lookup, so
                                                    // the record has no name and treeNode stays null for
                                                    // CreateRecord.
                                                    if (number > 0)
                                                    {
                                                        treeNode = PersonnelTreeHelper.Single.GetBindingPersonnel(s7Record.CardNo);
                                                        if (treeNode != null)
                                                        {
                                                            s7Record.PersonnelName = treeNode.ObjectInfo.Name;
                                                        }
                                                    }

                                                    // The time value's decimal digits are passed as text
                                                    // to FormatConvertHelper.ConvertDateTimeV2.
                                                    s7Record.CreateTime = FormatConvertHelper.ConvertDateTimeV2(dateTimeBytes.ToString());
                                                    // The state byte is cast straight to StateType.
                                                    s7Record.State = (StateType)(int)BaseParseUtility.ReadByte(endBytes, ref currentIndex);
                                                    RecordList.Add(s7Record);
                                                    // Every parsed record is shown in the grid, but only
                                                    // those for which S7Record.CreateRecord returns a
                                                    // value are added to SwingCardList.
                                                    var swingCardInfo = S7Record.CreateRecord(DevNode, treeNode, s7Record);
                                                    if (swingCardInfo != null)
                                                        SwingCardList.Add(swingCardInfo);
                                                }
                                        }
                                        break;
                                }
                            }
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2622));
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key550));
                        }
                    }
                    else
                    {
                        callback();
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key550));
                    }
                }
                else
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2623) + ex.Message);
            }
        }

        /// <summary>
        /// Sends the swipe records from the last RefreshRecord after a confirmation; with no
        /// records it shows a message and runs the callback.
        /// </summary>
        private void DownloadRecord(Action callback)
        {
            if (SwingCardList != null && SwingCardList.Count > 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2263), MessageBoxButtons.YesNO, dialogResult =>
                    {
                        if (dialogResult == DialogResultEx.Yes)
                        {
                            // Cmd0x0017 reports through a callback with a result code and a
                            // finished flag; an error and completion each run the expander
                            // callback and show their own message.
                            YKTCmdHelper.Cmd0x0017((resultCode, isFinish, count) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    callback();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2265));
                                }
                                if (isFinish)
                                {
                                    callback();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key295));
                                }
                            }, SwingCardList);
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
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2975));
            }
        }
        #endregion
        /// <summary>
        /// Copies the four password fields into the focused CU_S7 object and saves it with
        /// Cmd0x0005; nothing happens when the focused object is not a CU_S7.
        /// </summary>
        private void FillParams(Action<YKTResultCode> resultAction = null)
        {
            if (DevNode != null && DevNode.ObjectInfo != null && DevNode.ObjectInfo is CU_S7)
            {
                var current_S7 = DevNode.ObjectInfo as CU_S7;
                // The device object is changed in memory before the save command is sent, so it
                // holds the new values even if the save later fails.
                current_S7.CommPassword = this.CommPassword;
                current_S7.CommunicationPwd = this.CommunicationPassword;
                current_S7.SysPassword = this.SysPassword;
                current_S7.CodePassword = this.CodePassword;
                // resultAction is optional; the password handlers pass none and ignore the save
                // result.
                YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                {
                    if (resultAction != null)
                    {
                        resultAction(resultCode);
                    }
                }, current_S7);
            }
        }

    }
}
