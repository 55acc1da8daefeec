/*
 * Drives the WPF panel for the device that has focus in the device tree, or for a batch of devices
 * of the same tree type. Almost all panel state sits in dependency properties bound from XAML.
 * Init fills model-specific option lists and loads stored settings through ParseParams, and
 * FillParams writes them back and saves the device object. Expander actions wired in the
 * constructor run YKTCmdHelper commands against a device IP, stream per-person results into grid
 * rows, and reconcile device personnel and cards with the local personnel tree and card store.
 * Setting handlers build one processAction that runs on DevObj directly or, in batch mode, goes to
 * BatchDeviceParamsDialog.
 */
namespace Selnetix.MJDeviceManager
{
    using Selnetix.Comm;
    using Selnetix.Config;
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.F370_390.SDK;
    using Selnetix.FC8800.Struct;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Windows;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.IO;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

    public partial class F390Control : UserControl, IBindingControl
    {
        /// <summary>
        /// The default is read from the clock once, when the class's static fields initialise, so
        /// every instance starts with that same moment. RefreshVolume replaces it with the time the
        /// device reports, and PathButton_Click replaces it with the local time after a successful
        /// sync.
        /// </summary>
        public static readonly DependencyProperty DevDateTimeProperty = DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(F390Control), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// Local time shown beside the device time. Init and PathButton_Click set it to
        /// DateTime.Now. Like DevDateTime, its registered default is fixed when the type
        /// initialises, not per instance.
        /// </summary>
        public static readonly DependencyProperty SysDateTimeProperty = DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(F390Control), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// This property and the next seven count properties are written only by RefreshVolume,
        /// each from its own key in the reply. A key missing from the reply leaves that count at
        /// its previous value, which starts at 0.
        /// </summary>
        public static readonly DependencyProperty AdminCountProperty = DependencyProperty.Register("AdminCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty UserCountProperty = DependencyProperty.Register("UserCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty FingerCountProperty = DependencyProperty.Register("FingerCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty FaceCountProperty = DependencyProperty.Register("FaceCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty PasswordCountProperty = DependencyProperty.Register("PasswordCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty CardCountProperty = DependencyProperty.Register("CardCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty AdminRecordCountProperty = DependencyProperty.Register("AdminRecordCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty UserRecordCountProperty = DependencyProperty.Register("UserRecordCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        /// <summary>
        /// Two-way by default, so the tree's mode flows in. When it equals TreeMode.Batches, the
        /// handlers give their processAction to BatchDeviceParamsDialog and skip per-row grid
        /// updates. Otherwise they act on DevObj, usually after a confirmation dialog.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TreeMode), typeof(F390Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Holds only the Pwd, IDCard and Face entries built in the constructor, all checked at
        /// first. DownloadPersonnel ORs the checked entries into the feature mask it sends.
        /// </summary>
        public static readonly DependencyProperty FeatureTypeListForDownloadProperty = DependencyProperty.Register("FeatureTypeListForDownload", typeof(ObservableCollection<FeatureTypeRecord>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Grid view of AllDownloadList: every queried row, or only rows with IsDownload when
        /// DisplayOnlyDownload is on. RefreshQueryPersonnel assigns a fresh collection, while the
        /// filter callback refills the existing one.
        /// </summary>
        public static readonly DependencyProperty DownloadPersonnelListProperty = DependencyProperty.Register("DownloadPersonnelList", typeof(ObservableCollection<MachinePersonnelRecord>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Rows come from a USB .dat file through RefreshUsbPersonnel, or from the personnel tree
        /// through btnSelectedPersonnel2_Click. DownloadUsbPersonnel consumes the checked rows.
        /// </summary>
        public static readonly DependencyProperty UsbPersonnelListProperty = DependencyProperty.Register("UsbPersonnelList", typeof(ObservableCollection<MachinePersonnelRecord>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Every FeatureType except None, all checked initially. UploadPersonnel ORs the checked
        /// entries onto a mask that already contains IDCard.
        /// </summary>
        public static readonly DependencyProperty FeatureTypeListForUploadProperty = DependencyProperty.Register("FeatureTypeListForUpload", typeof(ObservableCollection<FeatureTypeRecord>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Rows chosen by btnSelectedPersonnel_Click and sent by UploadPersonnel. Only rows with
        /// MachinePeronnelID above 0 are sent.
        /// </summary>
        public static readonly DependencyProperty UploadPersonnelListProperty = DependencyProperty.Register("UploadPersonnelList", typeof(ObservableCollection<MachinePersonnelRecord>), typeof(F390Control), new PropertyMetadata(null));
        public static readonly DependencyProperty NoEntryTimeIntervalListProperty = DependencyProperty.Register("NoEntryTimeIntervalList", typeof(ObservableCollection<TimeIntervalF390Record>), typeof(F390Control), new PropertyMetadata(null));
        public static readonly DependencyProperty AlarmClockListProperty = DependencyProperty.Register("AlarmClockList", typeof(ObservableCollection<AlarmClockF390Record>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// 仅显示可下载人员
        /// </summary>
        public static readonly DependencyProperty DisplayOnlyDownloadProperty = DependencyProperty.Register("DisplayOnlyDownload", typeof(bool), typeof(F390Control), new PropertyMetadata(false, (o, e) =>
        {
            // Rebuilds DownloadPersonnelList from AllDownloadList, the full result of the last
            // query, so switching the filter never queries the device again.
            var sender = o as F390Control;
            // The designer can raise this callback, and returning early keeps it from touching the
            // lists there.
            if (DesignerProperties.GetIsInDesignMode(sender))
                return;

            // With no query results yet, the callback returns before Clear, so an empty
            // AllDownloadList leaves DownloadPersonnelList as it was.
            if (sender.AllDownloadList.Count <= 0)
                return;

            // The bound collection is cleared rather than replaced, so the grid keeps the same
            // ItemsSource. The refill follows the order of AllDownloadList.
            sender.DownloadPersonnelList.Clear();
            if ((bool)e.NewValue)
            {
                // Example: three queried rows with IsDownload true, false, true give a two-row
                // list when the flag is on and all three rows when it is off.
                sender.AllDownloadList.ForEach(c =>
                {
                    if (c.IsDownload)
                        sender.DownloadPersonnelList.Add(c);
                });
            }
            else
            {
                sender.AllDownloadList.ForEach(c => sender.DownloadPersonnelList.Add(c));
            }
        }));
        /// <summary>
        /// 管理员登录次数
        /// </summary>
        public static readonly DependencyProperty AdminLoginCountProperty = DependencyProperty.Register("AdminLoginCount", typeof(int), typeof(F390Control), new PropertyMetadata(5));
        /// <summary>
        /// Refilled by Init with the languages the focused model offers, so the choice set changes
        /// as the tree focus moves between models.
        /// </summary>
        public static readonly DependencyProperty LanguageListProperty = DependencyProperty.Register("LanguageList", typeof(ObservableCollection<KeyValuePair<F390LanguageType, string>>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Holds the panel's language choice as an enum. btnGetting and btnSetting translate
        /// between it and the numeric code each model uses, and FillParams stores its numeric
        /// value.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageProperty = DependencyProperty.Register("SelectedLanguage", typeof(F390LanguageType), typeof(F390Control), new PropertyMetadata(F390LanguageType.Mode2));
        /// <summary>
        /// Filled once in the constructor with every F390BaudRate value. btnSetting (tag 4) sends
        /// the selected value as its integer.
        /// </summary>
        public static readonly DependencyProperty BaudRateListProperty = DependencyProperty.Register("BaudRateList", typeof(ObservableCollection<KeyValuePair<F390BaudRate, string>>), typeof(F390Control), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedBaudRateProperty = DependencyProperty.Register("SelectedBaudRate", typeof(F390BaudRate), typeof(F390Control), new PropertyMetadata(F390BaudRate.BPS_115200));
        /// <summary>
        /// Preset in the constructor to the address of the service entry whose name matches the
        /// last used service. ParseParams and btnGetService later overwrite it.
        /// </summary>
        public static readonly DependencyProperty TargetIPAddressProperty = DependencyProperty.Register("TargetIPAddress", typeof(string), typeof(F390Control), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty TargetPortProperty = DependencyProperty.Register("TargetPort", typeof(int), typeof(F390Control), new PropertyMetadata(7005));
        /// <summary>
        /// Sent to the device as mode 1 when true and 0 when false. btnGetService maps a returned
        /// mode of 1 back to true and any other value to false.
        /// </summary>
        public static readonly DependencyProperty UseTransmissionProperty = DependencyProperty.Register("UseTransmission", typeof(bool), typeof(F390Control), new PropertyMetadata(false));
        public static readonly DependencyProperty BackupNumberListProperty = DependencyProperty.Register("BackupNumberList", typeof(ObservableCollection<KeyValuePair<RemoveBackupNumber, string>>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Passed unchanged to the command in btnDeleteBackupNumber_Click for every checked
        /// download row.
        /// </summary>
        public static readonly DependencyProperty SelectedBackupNumberProperty = DependencyProperty.Register("SelectedBackupNumber", typeof(RemoveBackupNumber), typeof(F390Control), new PropertyMetadata(RemoveBackupNumber.All));
        public static readonly DependencyProperty MachinePrivilegeListProperty = DependencyProperty.Register("MachinePrivilegeList", typeof(ObservableCollection<KeyValuePair<MachinePrivilege, string>>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Privilege applied by btnSetMachinePrivilege_Click. Choosing MP_ALL adds a record-count
        /// limit for models other than F390.
        /// </summary>
        public static readonly DependencyProperty SelectedMachinePrivilegeProperty = DependencyProperty.Register("SelectedMachinePrivilege", typeof(MachinePrivilege), typeof(F390Control), new PropertyMetadata(MachinePrivilege.MP_NONE));
        /// <summary>
        /// Filled by RefreshUsbRecord from a USB log file. That method replaces the collection
        /// instance, so bindings follow the property rather than one list object.
        /// </summary>
        public static readonly DependencyProperty UsbSwingCardRecordListProperty = DependencyProperty.Register("UsbSwingCardRecordList", typeof(ObservableCollection<SwingCardInfo>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Set by ParseParams: Visible for every model except F390, and Collapsed for F390.
        /// </summary>
        public static readonly DependencyProperty ParamsVisibilityProperty = DependencyProperty.Register("ParamsVisibility", typeof(Visibility), typeof(F390Control), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty RequestSecondProperty = DependencyProperty.Register("RequestSecond", typeof(int), typeof(F390Control), new PropertyMetadata(5));
        public static readonly DependencyProperty BelateMinuteProperty = DependencyProperty.Register("BelateMinute", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty LeaveEarlyMinuteProperty = DependencyProperty.Register("LeaveEarlyMinute", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty ManagerCountProperty = DependencyProperty.Register("ManagerCount", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register("Volume", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty AttendanceRecordAlarmProperty = DependencyProperty.Register("AttendanceRecordAlarm", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty UIReturnTimeProperty = DependencyProperty.Register("UIReturnTime", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty RepeatConfirmationTimeProperty = DependencyProperty.Register("RepeatConfirmationTime", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty ScreenSaverTimeProperty = DependencyProperty.Register("ScreenSaverTime", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty SleepTimeProperty = DependencyProperty.Register("SleepTime", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        /// <summary>
        /// Filled only for F390 in Init, with entries 26 and 34. For other models it keeps its last
        /// value, which is null until an F390 has been shown.
        /// </summary>
        public static readonly DependencyProperty WiegandTypeProperty = DependencyProperty.Register("WiegandType", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(F390Control), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedWiegandTypeProperty = DependencyProperty.Register("SelectedWiegandType", typeof(int), typeof(F390Control), new PropertyMetadata(0, (o, e) =>
        {
            var sender = o as F390Control;
        }));
        public static readonly DependencyProperty UseWiegandOutputProperty = DependencyProperty.Register("UseWiegandOutput", typeof(bool), typeof(F390Control), new PropertyMetadata(true));
        public static readonly DependencyProperty UseWiegandInputProperty = DependencyProperty.Register("UseWiegandInput", typeof(bool), typeof(F390Control), new PropertyMetadata(true));
        public static readonly DependencyProperty OpenDoorDelayTimeProperty = DependencyProperty.Register("OpenDoorDelayTime", typeof(int), typeof(F390Control), new PropertyMetadata(0));
        public static readonly DependencyProperty ConfirmAtTheSameTimeProperty = DependencyProperty.Register("ConfirmAtTheSameTime", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty DoorStateTypeProperty = DependencyProperty.Register("DoorStateType", typeof(ObservableCollection<KeyValuePair<string, string>>), typeof(F390Control), new PropertyMetadata(null));
        /// <summary>
        /// Holds a key of DoorStateType: no, open or close. Init resets it to no each time an F390
        /// is shown.
        /// </summary>
        public static readonly DependencyProperty SelectedDoorStateTypeProperty = DependencyProperty.Register("SelectedDoorStateType", typeof(string), typeof(F390Control), new PropertyMetadata("no"));
        public static readonly DependencyProperty DoorDelayTimeProperty = DependencyProperty.Register("DoorDelayTime", typeof(int), typeof(F390Control), new PropertyMetadata(10));
        public static readonly DependencyProperty AlarmDelayTimeProperty = DependencyProperty.Register("AlarmDelayTime", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty UseFQHProperty = DependencyProperty.Register("UseFQH", typeof(bool), typeof(F390Control), new PropertyMetadata(false));
        public static readonly DependencyProperty UseAntiALarmProperty = DependencyProperty.Register("UseAntiALarm", typeof(bool), typeof(F390Control), new PropertyMetadata(true));
        /// <summary>
        /// Copied from DevObj.ObjectType by Init. Its registered default is F370.
        /// </summary>
        public static readonly DependencyProperty CurrentObjTypeProperty = DependencyProperty.Register("CurrentObjType", typeof(ObjectType), typeof(F390Control), new PropertyMetadata(ObjectType.F370));
        /// <summary>
        /// Start of the validity window that UploadPersonnel sends when UseValidity is on. The
        /// default date is captured once when the type initialises, not per instance.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof(DateTime), typeof(F390Control), new PropertyMetadata(DateTime.Now.Date));
        /// <summary>
        /// End of the validity window. When UseValidity is on, UploadPersonnel refuses to run
        /// unless StartTime is strictly earlier than this value.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(F390Control), new PropertyMetadata(new DateTime(2099, 12, 31)));
        /// <summary>
        /// Week7 and Week1 to Week6 feed WeekPassTimeBuffer slots 0 to 6, in that order, when
        /// UseTimeInterval is on. Each must then lie between 1 and 50. When the flag is off, every
        /// slot is sent as 1.
        /// </summary>
        public static readonly DependencyProperty Week7Property = DependencyProperty.Register("Week7", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week6Property = DependencyProperty.Register("Week6", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week5Property = DependencyProperty.Register("Week5", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week4Property = DependencyProperty.Register("Week4", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week3Property = DependencyProperty.Register("Week3", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week2Property = DependencyProperty.Register("Week2", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        public static readonly DependencyProperty Week1Property = DependencyProperty.Register("Week1", typeof(int), typeof(F390Control), new PropertyMetadata(1));
        /// <summary>
        /// When false, UploadPersonnel sends DateTime.MinValue for both ends of the validity window
        /// instead of StartTime and EndTime.
        /// </summary>
        public static readonly DependencyProperty UseValidityProperty = DependencyProperty.Register("UseValidity", typeof(bool), typeof(F390Control), new PropertyMetadata(false));
        /// <summary>
        /// When true, UploadPersonnel validates the seven Week values and writes them into each
        /// record's time-slot buffer.
        /// </summary>
        public static readonly DependencyProperty UseTimeIntervalProperty = DependencyProperty.Register("UseTimeInterval", typeof(bool), typeof(F390Control), new PropertyMetadata(false));
        /// <summary>
        /// Every AccessSignType from Fill except the first entry, which the constructor removes.
        /// FillParams copies the selection into the device object.
        /// </summary>
        public static readonly DependencyProperty AccessSignTypeListProperty = DependencyProperty.Register("AccessSignTypeList", typeof(ObservableCollection<KeyValuePair<AccessSignType, string>>), typeof(F390Control), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedAccessSignTypeProperty = DependencyProperty.Register("SelectedAccessSignType", typeof(AccessSignType), typeof(F390Control), new PropertyMetadata(AccessSignType.None));
        private CheckBox TimeIntervalChkBox;
        /// <summary>
        /// Header checkbox of the USB grid, captured from its Loaded event. chk_Per_Checked2 reads
        /// it without a null check, so it must load before any row checkbox is clicked.
        /// </summary>
        private CheckBox UsbChkBox;
        /// <summary>
        /// Backing field for ExpanderDic, built on first access.
        /// </summary>
        private Dictionary<int, BaseExpander> m_ExpanderDic = null;

        /// <summary>
        /// Fixed tree type passed to BatchDeviceParamsDialog by every batch-mode handler, whatever
        /// model has focus.
        /// </summary>
        public ObjectType TreeType
        {
            get
            {
                return ObjectType.F390CommDevice;
            }
        }

        /// <summary>
        /// Prepares the panel for the device now in focus, and returns without changing anything
        /// when DevObj is null. It swaps in new empty upload, download and USB collections and
        /// records the model. It then fills the model's language list, plus the Wiegand and
        /// door-state lists for F390. Finally it restarts the clock, copies stored settings in
        /// through ParseParams, and asks the device for its time and counts.
        /// </summary>
        public void Init()
        {
            if (DevObj == null)
                return;
            // Assigning new collections, rather than clearing the old ones, keeps rows from the
            // previously focused device out of the grids.
            UploadPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            UsbPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            CurrentObjType = DevObj.ObjectType;
            // Language choices per model: F390 gets Mode0 and Mode2, F392 gets Mode0 to Mode3,
            // F394Device gets Mode0 and Mode2, and any other model gets every F390LanguageType
            // value through Fill.
            if (DevObj.ObjectType == ObjectType.F390)
            {
                // Wiegand formats are keyed by the ints 26 and 34, and that int is what
                // SelectedWiegandType holds.
                WiegandType = new ObservableCollection<KeyValuePair<int, string>>();
                DoorStateType = new ObservableCollection<KeyValuePair<string, string>>();
                WiegandType.Add(new KeyValuePair<int, string>(26, "WG26"));
                WiegandType.Add(new KeyValuePair<int, string>(34, "WG34"));
                // Door-state keys are the fixed strings no, open and close; only the display text
                // comes from LanguageManager.
                DoorStateType.Add(new KeyValuePair<string, string>("no", LanguageManager.GetString(CommKey.Comm_Key2435)));
                DoorStateType.Add(new KeyValuePair<string, string>("open", LanguageManager.GetString(CommKey.Comm_Key2436)));
                DoorStateType.Add(new KeyValuePair<string, string>("close", LanguageManager.GetString(CommKey.Comm_Key2437)));
                SelectedDoorStateType = "no";
                LanguageList = new ObservableCollection<KeyValuePair<F390LanguageType, string>>();
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode0, LanguageManager.GetString(F390LanguageType.Mode0)));
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode2, LanguageManager.GetString(F390LanguageType.Mode2)));
            }
            else if (DevObj.ObjectType == ObjectType.F392)
            {
                LanguageList = new ObservableCollection<KeyValuePair<F390LanguageType, string>>();
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode0, LanguageManager.GetString(F390LanguageType.Mode0)));
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode1, LanguageManager.GetString(F390LanguageType.Mode1)));
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode2, LanguageManager.GetString(F390LanguageType.Mode2)));
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode3, LanguageManager.GetString(F390LanguageType.Mode3)));
            }
            else if (DevObj.ObjectType == ObjectType.F394Device)
            {
                LanguageList = new ObservableCollection<KeyValuePair<F390LanguageType, string>>();
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode0, LanguageManager.GetString(F390LanguageType.Mode0)));
                LanguageList.Add(new KeyValuePair<F390LanguageType, string>(F390LanguageType.Mode2, LanguageManager.GetString(F390LanguageType.Mode2)));
            }
            else
            {
                // Fill returns a new collection holding every enum value with its display text, so
                // unlisted models get the full language set.
                LanguageList = CommHelper.Fill<F390LanguageType>();
            }

            SysDateTime = DateTime.Now;
            clock.Start(DateTime.Now);
            // ParseParams runs first and fills the settings from the stored device object.
            // RefreshVolume then gets an empty callback, so its completion triggers nothing
            // further.
            if (DevObj != null)
            {
                ParseParams(DevObj);
                RefreshVolume(() => { });
            }
        }

        /// <summary>
        /// Clears the upload, download and USB rows in place. The constructor or Init always
        /// created these collections, so they are never null here, and a second call just clears
        /// empty lists.
        /// </summary>
        public void Exit()
        {
            UploadPersonnelList.Clear();
            DownloadPersonnelList.Clear();
            UsbPersonnelList.Clear();
        }

        /// <summary>
        /// Header checkbox of the download grid, set by CheckBox_Loaded. chk_Per_Checked reads it
        /// without a null check, so it must be loaded first.
        /// </summary>
        public CheckBox PerChkBox { get; private set; }

        /// <summary>
        /// Unfiltered rows from the last RefreshQueryPersonnel run, in the order the device
        /// returned them. DownloadPersonnelList is rebuilt from this list when DisplayOnlyDownload
        /// changes.
        /// </summary>
        public List<MachinePersonnelRecord> AllDownloadList { get; private set; }

        /// <summary>
        /// Read fresh on every access from the tree's focus node. It is null when nothing has focus
        /// or the focused object is not an F390CommDevice, so two reads in one method can return
        /// different devices.
        /// </summary>
        public F390CommDevice DevObj
        {
            get
            {
                if (DeviceTreeHelper.Single.TreeView.FocusNode != null)
                    return DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as F390CommDevice;
                return null;
            }
        }

        /// <summary>
        /// Lazily maps the keys 1 and 2 to expander1 and expander2. The map is built once and not
        /// changed afterwards.
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();
                    m_ExpanderDic.Add(1, expander1);
                    m_ExpanderDic.Add(2, expander2);
                }
                return m_ExpanderDic;
            }
        }

        public DateTime DevDateTime
        {
            get { return (DateTime)this.GetValue(DevDateTimeProperty); }
            set { this.SetValue(DevDateTimeProperty, value); }
        }

        public DateTime SysDateTime
        {
            get { return (DateTime)this.GetValue(SysDateTimeProperty); }
            set { this.SetValue(SysDateTimeProperty, value); }
        }

        public int AdminCount
        {
            get { return (int)this.GetValue(AdminCountProperty); }
            set { this.SetValue(AdminCountProperty, value); }
        }

        public int UserCount
        {
            get { return (int)this.GetValue(UserCountProperty); }
            set { this.SetValue(UserCountProperty, value); }
        }

        public int FingerCount
        {
            get { return (int)this.GetValue(FingerCountProperty); }
            set { this.SetValue(FingerCountProperty, value); }
        }

        public int FaceCount
        {
            get { return (int)this.GetValue(FaceCountProperty); }
            set { this.SetValue(FaceCountProperty, value); }
        }

        public int PasswordCount
        {
            get { return (int)this.GetValue(PasswordCountProperty); }
            set { this.SetValue(PasswordCountProperty, value); }
        }

        public int CardCount
        {
            get { return (int)this.GetValue(CardCountProperty); }
            set { this.SetValue(CardCountProperty, value); }
        }

        public int AdminRecordCount
        {
            get { return (int)this.GetValue(AdminRecordCountProperty); }
            set { this.SetValue(AdminRecordCountProperty, value); }
        }

        public int UserRecordCount
        {
            get { return (int)this.GetValue(UserRecordCountProperty); }
            set { this.SetValue(UserRecordCountProperty, value); }
        }

        public TreeMode Mode
        {
            get { return (TreeMode)this.GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }

        public ObservableCollection<FeatureTypeRecord> FeatureTypeListForDownload
        {
            get { return (ObservableCollection<FeatureTypeRecord>)this.GetValue(FeatureTypeListForDownloadProperty); }
            set { this.SetValue(FeatureTypeListForDownloadProperty, value); }
        }

        public ObservableCollection<MachinePersonnelRecord> DownloadPersonnelList
        {
            get { return (ObservableCollection<MachinePersonnelRecord>)this.GetValue(DownloadPersonnelListProperty); }
            set { this.SetValue(DownloadPersonnelListProperty, value); }
        }

        public ObservableCollection<MachinePersonnelRecord> UsbPersonnelList
        {
            get { return (ObservableCollection<MachinePersonnelRecord>)this.GetValue(UsbPersonnelListProperty); }
            set { this.SetValue(UsbPersonnelListProperty, value); }
        }

        public ObservableCollection<FeatureTypeRecord> FeatureTypeListForUpload
        {
            get { return (ObservableCollection<FeatureTypeRecord>)this.GetValue(FeatureTypeListForUploadProperty); }
            set { this.SetValue(FeatureTypeListForUploadProperty, value); }
        }

        public ObservableCollection<MachinePersonnelRecord> UploadPersonnelList
        {
            get { return (ObservableCollection<MachinePersonnelRecord>)this.GetValue(UploadPersonnelListProperty); }
            set { this.SetValue(UploadPersonnelListProperty, value); }
        }

        public ObservableCollection<TimeIntervalF390Record> NoEntryTimeIntervalList
        {
            get { return (ObservableCollection<TimeIntervalF390Record>)this.GetValue(NoEntryTimeIntervalListProperty); }
            set { this.SetValue(NoEntryTimeIntervalListProperty, value); }
        }

        public ObservableCollection<AlarmClockF390Record> AlarmClockList
        {
            get { return (ObservableCollection<AlarmClockF390Record>)this.GetValue(AlarmClockListProperty); }
            set { this.SetValue(AlarmClockListProperty, value); }
        }

        public bool DisplayOnlyDownload
        {
            get { return (bool)this.GetValue(DisplayOnlyDownloadProperty); }
            set { this.SetValue(DisplayOnlyDownloadProperty, value); }
        }

        public int AdminLoginCount
        {
            get { return (int)this.GetValue(AdminLoginCountProperty); }
            set { this.SetValue(AdminLoginCountProperty, value); }
        }

        public ObservableCollection<KeyValuePair<F390LanguageType, string>> LanguageList
        {
            get { return (ObservableCollection<KeyValuePair<F390LanguageType, string>>)this.GetValue(LanguageListProperty); }
            set { this.SetValue(LanguageListProperty, value); }
        }

        public F390LanguageType SelectedLanguage
        {
            get { return (F390LanguageType)this.GetValue(SelectedLanguageProperty); }
            set { this.SetValue(SelectedLanguageProperty, value); }
        }

        public ObservableCollection<KeyValuePair<F390BaudRate, string>> BaudRateList
        {
            get { return (ObservableCollection<KeyValuePair<F390BaudRate, string>>)this.GetValue(BaudRateListProperty); }
            set { this.SetValue(BaudRateListProperty, value); }
        }

        public F390BaudRate SelectedBaudRate
        {
            get { return (F390BaudRate)this.GetValue(SelectedBaudRateProperty); }
            set { this.SetValue(SelectedBaudRateProperty, value); }
        }

        public string TargetIPAddress
        {
            get { return (string)this.GetValue(TargetIPAddressProperty); }
            set { this.SetValue(TargetIPAddressProperty, value); }
        }

        public int TargetPort
        {
            get { return (int)this.GetValue(TargetPortProperty); }
            set { this.SetValue(TargetPortProperty, value); }
        }

        public bool UseTransmission
        {
            get { return (bool)this.GetValue(UseTransmissionProperty); }
            set { this.SetValue(UseTransmissionProperty, value); }
        }

        public ObservableCollection<KeyValuePair<RemoveBackupNumber, string>> BackupNumberList
        {
            get { return (ObservableCollection<KeyValuePair<RemoveBackupNumber, string>>)this.GetValue(BackupNumberListProperty); }
            set { this.SetValue(BackupNumberListProperty, value); }
        }

        public RemoveBackupNumber SelectedBackupNumber
        {
            get { return (RemoveBackupNumber)this.GetValue(SelectedBackupNumberProperty); }
            set { this.SetValue(SelectedBackupNumberProperty, value); }
        }

        public ObservableCollection<KeyValuePair<MachinePrivilege, string>> MachinePrivilegeList
        {
            get { return (ObservableCollection<KeyValuePair<MachinePrivilege, string>>)this.GetValue(MachinePrivilegeListProperty); }
            set { this.SetValue(MachinePrivilegeListProperty, value); }
        }

        public MachinePrivilege SelectedMachinePrivilege
        {
            get { return (MachinePrivilege)this.GetValue(SelectedMachinePrivilegeProperty); }
            set { this.SetValue(SelectedMachinePrivilegeProperty, value); }
        }

        public ObservableCollection<SwingCardInfo> UsbSwingCardRecordList
        {
            get { return (ObservableCollection<SwingCardInfo>)this.GetValue(UsbSwingCardRecordListProperty); }
            set { this.SetValue(UsbSwingCardRecordListProperty, value); }
        }

        public Visibility ParamsVisibility
        {
            get { return (Visibility)this.GetValue(ParamsVisibilityProperty); }
            set { this.SetValue(ParamsVisibilityProperty, value); }
        }

        public int RequestSecond
        {
            get { return (int)this.GetValue(RequestSecondProperty); }
            set { this.SetValue(RequestSecondProperty, value); }
        }

        public int BelateMinute
        {
            get { return (int)this.GetValue(BelateMinuteProperty); }
            set { this.SetValue(BelateMinuteProperty, value); }
        }

        public int LeaveEarlyMinute
        {
            get { return (int)this.GetValue(LeaveEarlyMinuteProperty); }
            set { this.SetValue(LeaveEarlyMinuteProperty, value); }
        }

        public int ManagerCount
        {
            get { return (int)this.GetValue(ManagerCountProperty); }
            set { this.SetValue(ManagerCountProperty, value); }
        }

        public int Volume
        {
            get { return (int)this.GetValue(VolumeProperty); }
            set { this.SetValue(VolumeProperty, value); }
        }

        public int AttendanceRecordAlarm
        {
            get { return (int)this.GetValue(AttendanceRecordAlarmProperty); }
            set { this.SetValue(AttendanceRecordAlarmProperty, value); }
        }

        public int UIReturnTime
        {
            get { return (int)this.GetValue(UIReturnTimeProperty); }
            set { this.SetValue(UIReturnTimeProperty, value); }
        }

        public int RepeatConfirmationTime
        {
            get { return (int)this.GetValue(RepeatConfirmationTimeProperty); }
            set { this.SetValue(RepeatConfirmationTimeProperty, value); }
        }

        public int ScreenSaverTime
        {
            get { return (int)this.GetValue(ScreenSaverTimeProperty); }
            set { this.SetValue(ScreenSaverTimeProperty, value); }
        }

        public int SleepTime
        {
            get { return (int)this.GetValue(SleepTimeProperty); }
            set { this.SetValue(SleepTimeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<int, string>> WiegandType
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)this.GetValue(WiegandTypeProperty); }
            set { this.SetValue(WiegandTypeProperty, value); }
        }

        public int SelectedWiegandType
        {
            get { return (int)this.GetValue(SelectedWiegandTypeProperty); }
            set { this.SetValue(SelectedWiegandTypeProperty, value); }
        }

        public bool UseWiegandOutput
        {
            get { return (bool)this.GetValue(UseWiegandOutputProperty); }
            set { this.SetValue(UseWiegandOutputProperty, value); }
        }

        public bool UseWiegandInput
        {
            get { return (bool)this.GetValue(UseWiegandInputProperty); }
            set { this.SetValue(UseWiegandInputProperty, value); }
        }

        public int OpenDoorDelayTime
        {
            get { return (int)this.GetValue(OpenDoorDelayTimeProperty); }
            set { this.SetValue(OpenDoorDelayTimeProperty, value); }
        }

        public int ConfirmAtTheSameTime
        {
            get { return (int)this.GetValue(ConfirmAtTheSameTimeProperty); }
            set { this.SetValue(ConfirmAtTheSameTimeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<string, string>> DoorStateType
        {
            get { return (ObservableCollection<KeyValuePair<string, string>>)this.GetValue(DoorStateTypeProperty); }
            set { this.SetValue(DoorStateTypeProperty, value); }
        }

        public string SelectedDoorStateType
        {
            get { return (string)this.GetValue(SelectedDoorStateTypeProperty); }
            set { this.SetValue(SelectedDoorStateTypeProperty, value); }
        }

        public int DoorDelayTime
        {
            get { return (int)this.GetValue(DoorDelayTimeProperty); }
            set { this.SetValue(DoorDelayTimeProperty, value); }
        }

        public int AlarmDelayTime
        {
            get { return (int)this.GetValue(AlarmDelayTimeProperty); }
            set { this.SetValue(AlarmDelayTimeProperty, value); }
        }

        public bool UseFQH
        {
            get { return (bool)this.GetValue(UseFQHProperty); }
            set { this.SetValue(UseFQHProperty, value); }
        }

        public bool UseAntiALarm
        {
            get { return (bool)this.GetValue(UseAntiALarmProperty); }
            set { this.SetValue(UseAntiALarmProperty, value); }
        }

        public ObjectType CurrentObjType
        {
            get { return (ObjectType)this.GetValue(CurrentObjTypeProperty); }
            set { this.SetValue(CurrentObjTypeProperty, value); }
        }

        public DateTime StartTime
        {
            get { return (DateTime)this.GetValue(StartTimeProperty); }
            set { this.SetValue(StartTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)this.GetValue(EndTimeProperty); }
            set { this.SetValue(EndTimeProperty, value); }
        }

        public int Week7
        {
            get { return (int)this.GetValue(Week7Property); }
            set { this.SetValue(Week7Property, value); }
        }

        public int Week6
        {
            get { return (int)this.GetValue(Week6Property); }
            set { this.SetValue(Week6Property, value); }
        }

        public int Week5
        {
            get { return (int)this.GetValue(Week5Property); }
            set { this.SetValue(Week5Property, value); }
        }

        public int Week4
        {
            get { return (int)this.GetValue(Week4Property); }
            set { this.SetValue(Week4Property, value); }
        }

        public int Week3
        {
            get { return (int)this.GetValue(Week3Property); }
            set { this.SetValue(Week3Property, value); }
        }

        public int Week2
        {
            get { return (int)this.GetValue(Week2Property); }
            set { this.SetValue(Week2Property, value); }
        }

        public int Week1
        {
            get { return (int)this.GetValue(Week1Property); }
            set { this.SetValue(Week1Property, value); }
        }

        public bool UseValidity
        {
            get { return (bool)this.GetValue(UseValidityProperty); }
            set { this.SetValue(UseValidityProperty, value); }
        }

        public bool UseTimeInterval
        {
            get { return (bool)this.GetValue(UseTimeIntervalProperty); }
            set { this.SetValue(UseTimeIntervalProperty, value); }
        }

        public ObservableCollection<KeyValuePair<AccessSignType, string>> AccessSignTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AccessSignType, string>>)this.GetValue(AccessSignTypeListProperty); }
            set { this.SetValue(AccessSignTypeListProperty, value); }
        }

        public AccessSignType SelectedAccessSignType
        {
            get { return (AccessSignType)this.GetValue(SelectedAccessSignTypeProperty); }
            set { this.SetValue(SelectedAccessSignTypeProperty, value); }
        }

        /// <summary>
        /// InitializeComponent must come first because the rest of the constructor uses the named
        /// expanders. Every collection property gets a non-null value here, so Exit, the checkbox
        /// handlers and the filter callback can run before Init.
        /// </summary>
        public F390Control()
        {
            InitializeComponent();

            FeatureTypeListForDownload = new ObservableCollection<FeatureTypeRecord>();
            DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            UsbPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            FeatureTypeListForUpload = new ObservableCollection<FeatureTypeRecord>();
            UploadPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
            NoEntryTimeIntervalList = new ObservableCollection<TimeIntervalF390Record>();
            AlarmClockList = new ObservableCollection<AlarmClockF390Record>();
            AllDownloadList = new List<MachinePersonnelRecord>();
            UsbSwingCardRecordList = new ObservableCollection<SwingCardInfo>();
            // Fill builds a key and display-text list from an enum. These lists are built once per
            // control, and Init does not touch them.
            BaudRateList = CommHelper.Fill<F390BaudRate>();
            BackupNumberList = CommHelper.Fill<RemoveBackupNumber>();
            MachinePrivilegeList = CommHelper.Fill<MachinePrivilege>();
            AccessSignTypeList = CommHelper.Fill<AccessSignType>();
            // Drops the first entry Fill produced, so the list offers one fewer choice than the
            // enum has values.
            AccessSignTypeList.RemoveAt(0);
            // When no service list is loaded, or no entry has the last used service name,
            // TargetIPAddress keeps its empty default.
            if (ServiceInfoConfig.Single.ServiceInfoList != null)
            {
                var targetCR = ServiceInfoConfig.Single.ServiceInfoList.Find(c => c.Name == ServiceInfoConfig.Single.LastServiceName);
                if (targetCR != null)
                    this.TargetIPAddress = targetCR.Address;
            }
            
            // The switch lets only Pwd, IDCard and Face through; every other value reaches
            // continue. The download list therefore holds those three entries in enum order.
            foreach (var item in Enum.GetValues(typeof(FeatureType)))
            {
                switch ((FeatureType)item)
                {
                    case FeatureType.Pwd:
                    case FeatureType.IDCard:
                    case FeatureType.Face:
                        break;
                    default:
                        continue;
                }
                var record = new FeatureTypeRecord();
                record.Name = LanguageManager.GetString((Enum)item);
                record.IsChecked = true;
                record.Feature = (FeatureType)item;
                FeatureTypeListForDownload.Add(record);
            }
            // Every value except None goes into the upload list pre-checked, so by default all
            // features are uploaded.
            foreach (var item in Enum.GetValues(typeof(FeatureType)))
            {
                if ((FeatureType)item == FeatureType.None)
                    continue;
                var record = new FeatureTypeRecord();
                record.Name = LanguageManager.GetString((Enum)item);
                record.IsChecked = true;
                record.Feature = (FeatureType)item;
                FeatureTypeListForUpload.Add(record);
            }
            // Each expander calls these handlers with a callback, and the handlers call it when
            // their work or dialog ends. expander2 shares RefreshVolume with Init.
            expander2.RefreshAction = RefreshVolume;
            expander5.RefreshAction = RefreshQueryPersonnel;
            expander5.DownloadAction = DownloadPersonnel;
            expander6.UploadAction = UploadPersonnel;
            expander8.RefreshAction = RefreshUsbPersonnel;
            expander8.DownloadAction = DownloadUsbPersonnel;
            expander9.RefreshAction = RefreshUsbRecord;
            expander9.DownloadAction = DownloadUsbRecord;
        }

        /// <summary>
        /// Checks the numeric settings in a fixed order and stops at the first failure, showing
        /// that field's message and returning false. Only RequestSecond has a lower bound (1 to
        /// 255); the others are checked only against a maximum, so negative values pass. Example:
        /// RequestSecond 5 with Volume 12 fails on Volume, while RequestSecond 0 fails before
        /// Volume is examined.
        /// </summary>
        private bool CheckParams()
        {
            if (RequestSecond > 255 || RequestSecond <= 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2438));
                return false;
            }
            if (BelateMinute > 60)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2439));
                return false;
            }
            if (LeaveEarlyMinute > 60)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2440));
                return false;
            }
            if (ManagerCount > 10)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2441));
                return false;
            }
            if (Volume > 10)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2442));
                return false;
            }
            if (AttendanceRecordAlarm > 1000)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2443));
                return false;
            }
            if (UIReturnTime > 30)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2444));
                return false;
            }
            if (RepeatConfirmationTime > 60)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2445));
                return false;
            }
            if (ScreenSaverTime > 60)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2446));
                return false;
            }
            if (SleepTime > 60)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2447));
                return false;
            }
            if (OpenDoorDelayTime > 200)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2448));
                return false;
            }
            if (ConfirmAtTheSameTime > 10)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2449));
                return false;
            }
            if (DoorDelayTime > 200)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2450));
                return false;
            }
            if (AlarmDelayTime > 255)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2451));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the device time and stored counts with two chained commands; the second starts
        /// only after the first replies with OK. A failed first command ends with callback() and no
        /// message. callback is also invoked when no device has focus.
        /// </summary>
        private void RefreshVolume(Action callback)
        {
            if (DevObj != null)
            {
                var machineIP = DevObj.IP;
                // DevObj follows the tree focus, so the IP captured before the request is reused
                // inside the callback rather than re-read.
                YKTCmdHelper.Cmd0xF3900003(machineIP, (resultCode, dTime) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        DevDateTime = dTime;
                        var machineIP2 = machineIP;
                        // Requests four amounts as a flag combination. The handling below also
                        // reads Admin, Face, Finger and Password, and assigns them only if the
                        // reply carries those keys.
                        var reqAmounts = GetAmountType.Personnel | GetAmountType.RegisterCard | GetAmountType.AllNormalRecord | GetAmountType.AllAdminRecord;
                        YKTCmdHelper.Cmd0xF3900007(machineIP2, reqAmounts, (resultTuple) =>
                        {
                            // callback runs before the counts are written, whatever the reply
                            // holds. A null reply, or one without an OK entry, changes no count.
                            callback();
                            if (resultTuple != null)
                            {
                                if (resultTuple.ContainsKey(YKTResultCode.OK))
                                {
                                    // The reply maps a result code to a dictionary of amounts, and
                                    // only the OK entry is used. Example: data holding Personnel
                                    // 120 and RegisterCard 80 sets UserCount to 120 and CardCount
                                    // to 80, and leaves the other six counts unchanged.
                                    var data = resultTuple[YKTResultCode.OK];
                                    if (data.ContainsKey(GetAmountType.Admin))
                                        this.AdminCount = data[GetAmountType.Admin];
                                    if (data.ContainsKey(GetAmountType.Face))
                                        this.FaceCount = data[GetAmountType.Face];
                                    if (data.ContainsKey(GetAmountType.Personnel))
                                        this.UserCount = data[GetAmountType.Personnel];
                                    if (data.ContainsKey(GetAmountType.Finger))
                                        this.FingerCount = data[GetAmountType.Finger];
                                    if (data.ContainsKey(GetAmountType.Password))
                                        this.PasswordCount = data[GetAmountType.Password];
                                    if (data.ContainsKey(GetAmountType.RegisterCard))
                                        this.CardCount = data[GetAmountType.RegisterCard];
                                    if (data.ContainsKey(GetAmountType.AllNormalRecord))
                                        this.UserRecordCount = data[GetAmountType.AllNormalRecord];
                                    if (data.ContainsKey(GetAmountType.AllAdminRecord))
                                        this.AdminRecordCount = data[GetAmountType.AllAdminRecord];
                                }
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
            }
        }

        /// <summary>
        /// Reads every personnel record from the device, one reply per person until isFinish. A row
        /// is marked IsDownload when the device data differs from the local person with the same
        /// MachineID. Both lists are replaced before the command is sent. When the run finishes,
        /// the callback runs and a message reports the total read and how many rows differ.
        /// </summary>
        private void RefreshQueryPersonnel(Action callback)
        {
            if (DevObj != null)
            {
                AllDownloadList = new List<MachinePersonnelRecord>();
                DownloadPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
                // Local personnel come from the personnel tree's node map. When that map, or its
                // Personnel entry, is missing, the list stays empty and no comparison is made.
                var personnelList = new List<Personnel>();
                Dictionary<int, BaseViewNode> personnnelNodeDic;
                if (PersonnelTreeHelper.Single.AllNodeDic != null && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnnelNodeDic))
                {
                    personnelList = personnnelNodeDic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
                }
                var count = 0;
                var downloadCount = 0;
                // The device's read-card setting is copied now, so every reply in this run is
                // compared with the same rule.
                var machineIP = this.DevObj.IP;
                var useReadCardMachine = this.DevObj.UseReadCardMachine;
                YKTCmdHelper.Cmd0xF390000E(machineIP, 500, (resultCode, resultObj, isFinish) =>
                {
                    if (!isFinish)
                    {
                        ++count;
                        var record = MachinePersonnelRecord.Create(resultObj);
                        // Skipped when there are no local personnel. IsDownload then keeps
                        // whatever MachinePersonnelRecord.Create set, and IsChecked is not forced
                        // on.
                        if (personnelList.Count > 0)
                        {
                            var targetPersonnel = personnelList.Find(c => c.MachineID == record.MachinePeronnelID);
                            if (targetPersonnel != null)
                            {
                                var bindCards = CardHelper.Single.GetBindingCardInfo(targetPersonnel.ID);
                                string password;

                                // A device password of 0 is treated as no password. Example:
                                // device 1234 compares as "1234", while device 0 compares as an
                                // empty string and so equals a local person with an empty
                                // Password.
                                if (resultObj.Password != 0)
                                    password = resultObj.Password.ToString();
                                else
                                    password = string.Empty;
                                // Normal mode: a row differs when feature, password or privilege
                                // differ, or when the person has bound cards and the first card's
                                // number differs from the device card. Example: first bound card
                                // 100 and device card 200 give IsDownload true. With no bound
                                // cards, the card is left out of the test.
                                if (!useReadCardMachine)
                                {
                                    record.IsDownload = targetPersonnel.FeatureType != (int)resultObj.Feature
                                        || targetPersonnel.Password != password
                                        || targetPersonnel.MachinePrivilege != (int)resultObj.MachinePrivilege
                                        || (bindCards != null && bindCards.Count > 0 && bindCards[0].CardNo != resultObj.CardNo.ToString());
                                }
                                else
                                {
                                    // Read-card mode: any bound card with the device's number
                                    // counts as a match. Example: bound cards 100 and 200 with
                                    // device card 200 match, while device card 300 does not.
                                    // Device card 0, or no bound cards, skips the check and counts
                                    // as a match.
                                    bool isMatchCard = true;
                                    if (bindCards != null && bindCards.Count > 0 && resultObj.CardNo > 0)
                                    {
                                        var targetCard = bindCards.Find(c => c.CardNo == resultObj.CardNo.ToString());
                                        isMatchCard = targetCard != null;
                                    }
                                    record.IsDownload = targetPersonnel.FeatureType != (int)resultObj.Feature
                                        || targetPersonnel.Password != password
                                        || targetPersonnel.MachinePrivilege != (int)resultObj.MachinePrivilege
                                        || !isMatchCard;
                                }
                            }
                            // Rows that differ are pre-checked, so a following DownloadPersonnel
                            // takes them by default.
                            if (record.IsDownload)
                                record.IsChecked = true;
                        }
                        // Every row goes into AllDownloadList. The grid copy gets a row only when
                        // it passes the current DisplayOnlyDownload filter, matching what the
                        // filter callback would build.
                        this.AllDownloadList.Add(record);
                        if (DisplayOnlyDownload)
                        {
                            if (record.IsDownload)
                                this.DownloadPersonnelList.Add(record);
                        }
                        else
                        {
                            this.DownloadPersonnelList.Add(record);
                        }
                        // Recounted over the whole list after each row, so the final message shows
                        // the total for the run.
                        downloadCount = this.AllDownloadList.Count(c => c.IsDownload);
                        // Keeps the newest row in view while replies stream in.
                        this.downloadGrid.ScrollIntoView(record);
                    }
                    else
                    {
                        // Completion: callback runs first, then the summary with the row count and
                        // the differing-row count as its two format arguments.
                        callback();
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key540), count, downloadCount));
                    }
                });
            }
            else
            {
                callback();
            }
        }

        /// <summary>
        /// 清空备份号
        /// </summary>
        private void btnDeleteBackupNumber_Click(object sendert, RoutedEventArgs e)
        {
            // Removes the backup-number data chosen in SelectedBackupNumber for every checked row
            // of the download grid. Nothing is sent when the grid is empty or no row is checked;
            // each case shows its own message. Rows become DevToPersonnelRecord values through
            // Create(false) before any device is contacted.
            if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
            {
                var recordList = new List<DevToPersonnelRecord>();
                foreach (var item in DownloadPersonnelList)
                {
                    if (item.IsChecked)
                        recordList.Add(item.Create(false));
                }
                if (recordList.Count > 0)
                {
                    // One processAction serves both modes. Given a device, it sends the records
                    // and reports the final code through resultAction. Given null, it reports
                    // PersonnelNoExist without sending anything. recordList is built once, so in
                    // batch mode every device gets the same records.
                    Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                    {
                        if (device != null)
                        {
                            var machineIP = device.IP;
                            YKTCmdHelper.Cmd0xF3900027(machineIP, recordList, this.SelectedBackupNumber, (machinePerID, resultCode, isFinished) =>
                            {
                                // Replies arrive one per person until isFinished. Outside batch
                                // mode, each interim reply sets ResultCode on the download rows
                                // with the same machine personnel ID.
                                if (!isFinished)
                                {
                                    if (this.Mode != TreeMode.Batches)
                                    {
                                        foreach (var item in this.DownloadPersonnelList)
                                        {
                                            if (machinePerID == item.MachinePeronnelID)
                                            {
                                                this.uploadGrid.ScrollIntoView(item);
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
                            resultAction(YKTResultCode.PersonnelNoExist);
                        }
                    };

                    // Single mode asks for confirmation and then runs on the focused device,
                    // showing either success or the failure text followed by the result code's
                    // name. Batch mode opens the device dialog without a confirmation here.
                    if (this.Mode != TreeMode.Batches)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1901), MessageBoxButtons.OKCancel, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                processAction(DevObj, resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1902));
                                    else
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1903) + LanguageManager.GetString(resultCode));
                                });
                            }
                        });
                    }
                    else
                    {
                        var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                        dialog.ShowDialog(null);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1904));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1905));
            }
        }

        /// <summary>
        /// 设置用户权限
        /// </summary>
        private void btnSetMachinePrivilege_Click(object sender, RoutedEventArgs e)
        {
            // Applies SelectedMachinePrivilege to the checked download rows, with the same single
            // and batch structure as the backup-number handler. Two count limits are checked
            // against the focused device's type before anything is sent.
            if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
            {
                var recordList = new List<DevToPersonnelRecord>();
                foreach (var item in DownloadPersonnelList)
                {
                    if (item.IsChecked)
                        recordList.Add(item.Create(false));
                }
                if (recordList.Count > 0)
                {
                    // Limits: more than 5 rows with MP_ALL are refused on any model other than
                    // F390, and more than 10 rows of any privilege are refused on F390. Example: 7
                    // rows with MP_ALL pass on F390 but are refused on F392, and 12 rows with
                    // MP_NONE are refused only on F390.
                    if (recordList.Count > 5 && this.SelectedMachinePrivilege == MachinePrivilege.MP_ALL)
                    {
                        var identityGUID = this.DevObj.Identity;
                        if (identityGUID.TypeID != ObjectType.F390)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1906));
                            return;
                        }
                    }

                    if (recordList.Count > 10)
                    {
                        if (this.DevObj.Identity.TypeID == ObjectType.F390)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2463));
                            return;
                        }
                    }

                    Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                    {
                        if (device != null)
                        {
                            var machineIP = device.IP;
                            // The whole record list and the privilege go out in one command.
                            // Replies report per person, and only the isFinished reply reaches
                            // resultAction.
                            YKTCmdHelper.Cmd0xF3900028(machineIP, recordList, this.SelectedMachinePrivilege, (machinePerID, resultCode, isFinished) =>
                            {
                                if (!isFinished)
                                {
                                    if (this.Mode != TreeMode.Batches)
                                    {
                                        foreach (var item in this.DownloadPersonnelList)
                                        {
                                            if (machinePerID == item.MachinePeronnelID)
                                            {
                                                this.uploadGrid.ScrollIntoView(item);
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
                            resultAction(YKTResultCode.PersonnelNoExist);
                        }
                    };

                    if (this.Mode != TreeMode.Batches)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1907), MessageBoxButtons.OKCancel, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                processAction(DevObj, resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1908));
                                    else
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1909) + LanguageManager.GetString(resultCode));
                                });
                            }
                        });
                    }
                    else
                    {
                        var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                        dialog.ShowDialog(null);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1910));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1911));
            }
        }

        /// <summary>
        /// 下载数据
        /// </summary>
        private void DownloadPersonnel(Action callback)
        {
            // Pulls the full data of each checked download row from the device, one person at a
            // time. It merges that data into the local personnel tree and card store: missing
            // people and cards are created, matches are updated and cards are rebound.
            // succeedCount counts rows whose final save returned OK. A missing device, an empty
            // grid or nothing checked ends with callback and a message.
            if (DevObj != null)
            {
                if (DownloadPersonnelList != null && DownloadPersonnelList.Count > 0)
                {
                    // At least one row must be checked; otherwise the same message as for an empty
                    // grid is shown.
                    if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) > 0)
                    {
                        var personnelList = new List<Personnel>();
                        Dictionary<int, BaseViewNode> personnnelNodeDic;
                        if (PersonnelTreeHelper.Single.AllNodeDic != null && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnnelNodeDic))
                        {
                            personnelList = personnnelNodeDic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
                        }
                        // Every row, checked or not, gets -1 cast to YKTResultCode, which clears
                        // codes left from an earlier run. A row whose device reply fails keeps
                        // this value.
                        DownloadPersonnelList.ToList().ForEach(c => { c.ResultCode = (YKTResultCode)(-1); });
                        // Snapshot of the checked rows' CurrentRecord values, taken now, so
                        // checking or unchecking rows during the run does not change what is
                        // processed.
                        var recordList = DownloadPersonnelList.ToList().FindAll(c => c.IsChecked).Select(d => d.CurrentRecord).ToList();
                        FeatureTypeListForDownload.ToList().Count(c => c.IsChecked);
                        var succeedCount = 0;
                        var machineIP = this.DevObj.IP;
                        var useReadCardMachine = this.DevObj.UseReadCardMachine;
                        // The feature mask starts empty and gains each checked feature. Example:
                        // Pwd and Face checked give FeatureType.Pwd | FeatureType.Face, and
                        // nothing checked sends FeatureType.None.
                        var m_FeatureType = FeatureType.None;
                        FeatureTypeListForDownload.ToList().ForEach(c =>
                        {
                            if (c.IsChecked)
                                m_FeatureType |= c.Feature;
                        });
                        // AsynForeachList hands each record to this body together with nextAction.
                        // Each branch below ends by calling nextAction once its asynchronous saves
                        // have answered, and the second lambda reports the totals.
                        recordList.AsynForeachList((tmpItem, nextAction) =>
                        {
                            // Asks the device for this person's stored data, limited to the
                            // feature mask. A failed reply goes straight to the next record with
                            // no code set.
                            YKTCmdHelper.Cmd0xF3900018(machineIP, tmpItem, m_FeatureType, (resultCode, resultObj) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // The reply is matched to a grid row by its PersonnelID. That
                                    // row, not the new record, receives ResultCode and drives
                                    // every later step.
                                    var record = MachinePersonnelRecord.Create(resultObj);
                                    MachinePersonnelRecord item = this.DownloadPersonnelList.ToList().Find(c => c.MachinePeronnelID == resultObj.PersonnelID);
                                    if (item != null)
                                    {
                                        this.downloadGrid.ScrollIntoView(item);
                                        record.Copy(item);
                                        // action3 reconciles a card in read-card mode. For a
                                        // positive personnel ID it creates the card when the
                                        // number is unknown, or rebinds and saves an existing card
                                        // bound to someone else. In every other case it sets
                                        // ResultCode to 0. resultAction follows on every path.
                                        Action<string, int, Action> action3 = (cardNo, personnelID, resultAction) =>
                                        {
                                            if (useReadCardMachine)
                                            {
                                                // A personnel ID of 0 or below skips card handling
                                                // and records code 0.
                                                if (personnelID > 0)
                                                {
                                                    var getCard = CardHelper.Single.GetCardInfo(cardNo);
                                                    if (getCard == null)
                                                    {
                                                        // New cards get CardType 1 and CardState 2, like
                                                        // every card created in this class, and the card
                                                        // number doubles as the card's name.
                                                        Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                        newCard.Name = cardNo.ToString();
                                                        newCard.CardNo = cardNo.ToString();
                                                        newCard.CardType = 1;
                                                        newCard.CardState = 2;
                                                        newCard.PersonnelID = personnelID;
                                                        // 创建卡
                                                        CardHelper.Single.CreateCardObject(newCard, (resultCode5, newCard5) =>
                                                        {
                                                            item.ResultCode = resultCode5;
                                                            resultAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        var cardInfo = getCard.ObjectInfo as Card;
                                                        // An existing card already bound to this person
                                                        // needs no save, and the row gets code 0.
                                                        if (cardInfo.PersonnelID != personnelID)
                                                        {
                                                            cardInfo.PersonnelID = personnelID;
                                                            YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                            {
                                                                item.ResultCode = resultCode2;
                                                                resultAction();
                                                            }, cardInfo);
                                                        }
                                                        else
                                                        {
                                                            item.ResultCode = 0;
                                                            resultAction();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    item.ResultCode = 0;
                                                    resultAction();
                                                }
                                            }
                                            else
                                            {
                                                item.ResultCode = 0;
                                                resultAction();
                                            }
                                        };

                                        // 卡已存在时按卡绑定的人员处理
                                        Action<BaseViewNode> cardAction = cardNode =>
                                        {
                                            // cardAction handles a card number already in the card
                                            // store. If the bound person has this row's machine
                                            // ID, that person is updated; if the card belongs to
                                            // someone else, the row gets CardAlreadyExist. If the
                                            // card is unbound, a new unassigned person is created
                                            // and the card is bound to it.
                                            var targetNode = PersonnelTreeHelper.Single.GetBindingPersonnel((cardNode.ObjectInfo as Card).CardNo);
                                            if (targetNode != null)
                                            {
                                                var targetPersonnel = targetNode.ObjectInfo as Personnel;
                                                if (targetPersonnel.MachineID == item.MachinePeronnelID)
                                                {
                                                    // UpdateToPersonnel copies the row onto the local
                                                    // person and Cmd0x0005 saves it. Only an OK save
                                                    // counts as a success.
                                                    item.UpdateToPersonnel(targetPersonnel);
                                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                                            succeedCount++;
                                                        item.ResultCode = resultCode2;
                                                        nextAction();
                                                    }, targetPersonnel);
                                                }
                                                else
                                                {
                                                    // The card belongs to a different machine ID, so
                                                    // nothing is saved.
                                                    item.ResultCode = YKTResultCode.CardAlreadyExist;
                                                    nextAction();
                                                }
                                            }
                                            else
                                            {
                                                // 创建人员
                                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                {
                                                    // A failed person creation stops here with its code,
                                                    // and the card stays unbound.
                                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                                    {
                                                        PersonnelTreeHelper.Single.BindingCardInfo(cardNode.ObjectInfo as Card, newPersonnel.ID, resultCode4 =>
                                                        {
                                                            if (YKTResultCodeHelper.IsOK(resultCode4))
                                                                succeedCount++;
                                                            item.ResultCode = resultCode4;
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        item.ResultCode = resultCode3;
                                                        nextAction();
                                                    }
                                                });
                                            }
                                        };

                                        // 卡不存在时按人员处理
                                        Action personnelAction = () =>
                                        {
                                            // personnelAction handles a card number not yet in the
                                            // store, matching the person by MachineID alone.
                                            var targetPersonnel = personnelList.Find(c => c.MachineID == item.MachinePeronnelID);
                                            if (targetPersonnel == null)
                                            {
                                                // 创建人员
                                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                                    {
                                                        // 创建卡
                                                        if (item.CardNo > 0)
                                                        {
                                                            // For a newly created person with a card number, a
                                                            // card is made for that person and then action3
                                                            // runs. The card creation's code decides both the
                                                            // success count and the row's code. action3 receives
                                                            // the machine personnel ID as its card number.
                                                            Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                            newCard.Name = item.CardNo.ToString();
                                                            newCard.CardNo = item.CardNo.ToString();
                                                            newCard.CardType = 1;
                                                            newCard.CardState = 2;
                                                            newCard.PersonnelID = newPersonnel.ID;
                                                            CardHelper.Single.CreateCardObject(newCard, (resultCode4, newCard4) =>
                                                            {
                                                                action3(item.MachinePeronnelID.ToString(), newPersonnel.ID, () =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode4))
                                                                        succeedCount++;
                                                                    item.ResultCode = resultCode4;
                                                                    nextAction();
                                                                });
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // Without a card number, the new person counts as a
                                                            // success once action3 finishes, and the row keeps
                                                            // whatever code action3 set.
                                                            action3(item.MachinePeronnelID.ToString(), newPersonnel.ID, () =>
                                                            {
                                                                succeedCount++;
                                                                nextAction();
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        item.ResultCode = resultCode3;
                                                        nextAction();
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // 获取人员绑定卡
                                                var findCard = CardHelper.Single.GetBindingCardInfo(targetPersonnel.ID);
                                                // Existing person: the bound cards are read before
                                                // action3 runs. Then a card is created if the person
                                                // has none, or, when the numbers differ, a new card
                                                // is created and the old first card released. An
                                                // equal number changes nothing.
                                                action3(item.MachinePeronnelID.ToString(), targetPersonnel.ID, () =>
                                                {
                                                    if (findCard == null)
                                                    {
                                                        Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                        newCard.Name = item.CardNo.ToString();
                                                        newCard.CardNo = item.CardNo.ToString();
                                                        newCard.CardType = 1;
                                                        newCard.CardState = 2;
                                                        newCard.PersonnelID = targetPersonnel.ID;
                                                        // 创建卡
                                                        CardHelper.Single.CreateCardObject(newCard, (resultCode4, newCard4) =>
                                                        {
                                                            item.ResultCode = resultCode4;
                                                            if (YKTResultCodeHelper.IsOK(resultCode4))
                                                                succeedCount++;
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // Only the first bound card is compared. Example:
                                                        // bound card 100 and row card 200 create card 200
                                                        // and then release card 100.
                                                        if (findCard[0].CardNo != item.CardNo.ToString())
                                                        {
                                                            Card newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                            newCard.Name = item.CardNo.ToString();
                                                            newCard.CardNo = item.CardNo.ToString();
                                                            newCard.CardType = 1;
                                                            newCard.CardState = 2;
                                                            newCard.PersonnelID = targetPersonnel.ID;
                                                            // 创建卡
                                                            CardHelper.Single.CreateCardObject(newCard, (resultCode4, newCard4) =>
                                                            {
                                                                item.ResultCode = resultCode4;
                                                                if (YKTResultCodeHelper.IsOK(resultCode4))
                                                                {
                                                                    succeedCount++;
                                                                    if (findCard != null)
                                                                    {
                                                                        // Releasing the old card sets CardState to 1 and
                                                                        // clears PersonnelID before saving. nextAction waits
                                                                        // for that save but ignores its result.
                                                                        findCard[0].CardState = 1;
                                                                        findCard[0].PersonnelID = 0;
                                                                        YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                                        {
                                                                            nextAction();
                                                                        }, findCard[0]);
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
                                                        else
                                                        {
                                                            nextAction();
                                                        }
                                                    }
                                                });
                                            }
                                        };

                                        // In normal mode, a positive card number picks cardAction
                                        // or personnelAction by whether the card is already known.
                                        // The return keeps the personnel-only path below from also
                                        // running.
                                        if (!useReadCardMachine)
                                        {
                                            // Card numbers are compared with the store as their
                                            // decimal text.
                                            if (item.CardNo > 0)
                                            {
                                                var getCard = CardHelper.Single.GetCardInfo(item.CardNo.ToString());
                                                if (getCard != null)
                                                    cardAction(getCard);
                                                else
                                                    personnelAction();
                                                return;
                                            }
                                            // A row with card number 0 touches only personnel: an
                                            // unknown machine ID creates an unassigned person, and
                                            // a known one is updated from the row and saved.
                                            var personnel = personnelList.Find(c => c.MachineID == item.MachinePeronnelID);
                                            if (personnel == null)
                                            {
                                                // 创建人员
                                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                                        succeedCount++;
                                                    item.ResultCode = resultCode3;
                                                    nextAction();
                                                });
                                            }
                                            else
                                            {
                                                // The row's data overwrites the local person before
                                                // the save, so device values win over local ones.
                                                item.UpdateToPersonnel(personnel);
                                                YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                                        succeedCount++;
                                                    item.ResultCode = resultCode2;
                                                    nextAction();
                                                }, personnel);
                                            }
                                        }
                                        else
                                        {
                                            // 配置卡
                                            var getCard2 = CardHelper.Single.GetCardInfo(item.MachinePeronnelID.ToString());
                                            // Read-card mode looks the card up by the machine
                                            // personnel ID as text, so that ID serves as the card
                                            // number in both branches.
                                            if (getCard2 != null)
                                                cardAction(getCard2);
                                            else
                                                personnelAction();
                                        }
                                    }
                                    else
                                    {
                                        record.ResultCode = YKTResultCode.PersonnelNoExist;
                                        nextAction();
                                    }
                                }
                                else
                                {
                                    // A failed device reply leaves the row's code at -1, and the
                                    // row is not counted.
                                    nextAction();
                                }
                            });
                        }, () =>
                        {
                            // Reports the checked-row count and the success count. Rows that
                            // failed on the device are included in the first number but not the
                            // second.
                            callback();
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key542), recordList.Count, succeedCount));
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
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key544));
            }
        }

        private void UseReadCardMachineFunc1()
        {
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        private void UploadPersonnel(Action callback)
        {
            // Sends the upload rows to the device, or in batch mode to each chosen device, with an
            // optional validity window and weekly time slots. Result codes are reset first, and
            // validation may then stop the run with a message. The selected rows are converted
            // once, and processAction fills the per-device fields each time it runs.
            UploadPersonnelList.ToList().ForEach(c => { c.ResultCode = (YKTResultCode)(-1); });
            // Validity requires StartTime strictly before EndTime, so equal values are refused
            // too.
            if (UseValidity && StartTime >= EndTime)
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                return;
            }

            // With time slots on, all seven Week values must lie between 1 and 50. Example: Week3
            // at 0 or Week6 at 51 stops the upload before anything is sent. With the flag off, the
            // values are not checked.
            if (UseTimeInterval && (Week7 < 1 || Week7 > 50 || Week1 < 1 || Week1 > 50
                || Week2 < 1 || Week2 > 50 || Week3 < 1 || Week3 > 50 || Week4 < 1 || Week4 > 50 || Week5 < 1 || Week5 > 50 || Week6 < 1 || Week6 > 50))
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2595));
                return;
            }

            List<DevToPersonnelRecord> tmpList;
            // Rows with MachinePeronnelID 0 or below are dropped. Create(true) is used only when a
            // focused device exists and has UseReadCardMachine set. The focused device decides
            // this once, for every target of a batch.
            if (DevObj == null || !DevObj.UseReadCardMachine)
                tmpList = UploadPersonnelList.ToList().FindAll(c => c.MachinePeronnelID > 0).Select(c => c.Create(false)).ToList();
            else
                tmpList = UploadPersonnelList.ToList().FindAll(c => c.MachinePeronnelID > 0).Select(c => c.Create(true)).ToList();
            // In single mode processAction receives DevObj; in batch mode BatchDeviceParamsDialog
            // receives it. A null device reports PersonnelNoExist.
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                if (device != null)
                {
                    var machineIP = device.IP;
                    // The mask always includes IDCard and then gains each checked upload feature.
                    // Example: only Face checked gives IDCard | Face, and nothing checked still
                    // sends IDCard.
                    var m_FeatureType = FeatureType.IDCard;
                    FeatureTypeListForUpload.ToList().ForEach(c =>
                    {
                        if (c.IsChecked)
                            m_FeatureType |= c.Feature;
                    });
                    if (tmpList.Count > 0)
                    {
                        // The records are changed in place, so each device in a batch receives the
                        // values the properties hold when its turn runs.
                        foreach (var item in tmpList)
                        {
                            if (UseValidity)
                            {
                                item.StartTime = this.StartTime;
                                item.EndTime = this.EndTime;
                            }
                            else
                            {
                                // With validity off, both ends are DateTime.MinValue rather than
                                // the picker values.
                                item.StartTime = DateTime.MinValue;
                                item.EndTime = DateTime.MinValue;
                            }
                            if (UseTimeInterval)
                            {
                                // Slot 0 holds Week7 and slots 1 to 6 hold Week1 to Week6.
                                // Example: Week7 = 3 and Week1 = 5 write 3 to slot 0 and 5 to slot
                                // 1. The 1 to 50 check keeps each value within a byte.
                                item.WeekPassTimeBuffer[0] = (byte)Week7;
                                item.WeekPassTimeBuffer[1] = (byte)Week1;
                                item.WeekPassTimeBuffer[2] = (byte)Week2;
                                item.WeekPassTimeBuffer[3] = (byte)Week3;
                                item.WeekPassTimeBuffer[4] = (byte)Week4;
                                item.WeekPassTimeBuffer[5] = (byte)Week5;
                                item.WeekPassTimeBuffer[6] = (byte)Week6;
                            }
                            else
                            {
                                // Time slots off: every slot is 1, which is also each Week
                                // property's default.
                                item.WeekPassTimeBuffer[0] = 1;
                                item.WeekPassTimeBuffer[1] = 1;
                                item.WeekPassTimeBuffer[2] = 1;
                                item.WeekPassTimeBuffer[3] = 1;
                                item.WeekPassTimeBuffer[4] = 1;
                                item.WeekPassTimeBuffer[5] = 1;
                                item.WeekPassTimeBuffer[6] = 1;
                            }
                        }
                        // Sends all records in one command. Outside batch mode, interim replies
                        // mark grid rows by machine personnel ID, and the isFinished reply carries
                        // the overall code.
                        YKTCmdHelper.Cmd0xF3900019(machineIP, tmpList, m_FeatureType, (machinePerID, resultCode, isFinished) =>
                        {
                            if (!isFinished)
                            {
                                if (this.Mode != TreeMode.Batches)
                                {
                                    foreach (var item in this.UploadPersonnelList)
                                    {
                                        if (machinePerID == item.MachinePeronnelID)
                                        {
                                            this.uploadGrid.ScrollIntoView(item);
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
                        // An empty list after filtering is reported as PersonnelNoExist instead of
                        // sending a command.
                        resultAction(YKTResultCode.PersonnelNoExist);
                    }
                }
                else
                {
                    resultAction(YKTResultCode.PersonnelNoExist);
                }
            };

            // In single mode, callback runs only after the confirmation is answered and, when
            // confirmed, after the device reply. Batch mode calls callback before opening the
            // device dialog.
            if (this.Mode != TreeMode.Batches)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key545), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        processAction(DevObj, resultCode =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key546));
                            else
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key547) + LanguageManager.GetString(resultCode));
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
                var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// 刷新usb数据
        /// </summary>
        private void RefreshUsbPersonnel(Action callback)
        {
            // Lets the user pick a .dat file and has YKTCmdHelper parse it into personnel rows for
            // the USB grid. The device IP goes along with the file path. On OK each dictionary
            // value becomes a row and the count is reported; otherwise the error's name is shown.
            if (DevObj != null)
            {
                // The grid gets a new empty collection before the file dialog opens, so cancelling
                // leaves it empty.
                UsbPersonnelList = new ObservableCollection<MachinePersonnelRecord>();
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "DAT Files (*.dat)|*.dat|All Files (*.*)|*.*";
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string strFileName = openFileDialog.FileName;
                    if (File.Exists(strFileName))
                    {
                        var machineIP = this.DevObj.IP;
                        var savePath = strFileName;
                        // The chosen file's path is passed unchanged, and its existence is checked
                        // just before the call.
                        YKTCmdHelper.Cmd0xF3900024(machineIP, savePath, (resultCode, resultDic) =>
                        {
                            // callback runs before the rows are added, whatever the result.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                foreach (var item in resultDic)
                                {
                                    var usbRecord = MachinePersonnelRecord.Create(item.Value);
                                    this.UsbPersonnelList.Add(usbRecord);
                                }
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key548), resultDic.Count));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key549), LanguageManager.GetString((Enum)resultCode)));
                            }
                        });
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
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key551));
            }
        }

        /// <summary>
        /// Merges the checked USB rows into the local personnel tree and card store without
        /// contacting the device. The branches follow DownloadPersonnel's normal mode: a known card
        /// decides by its bound person, an unknown card goes through the person matched by
        /// MachineID, and card number 0 only creates or updates the person. Rows are processed one
        /// at a time, and the summary shows checked rows and successes.
        /// </summary>
        private void DownloadUsbPersonnel(Action callback)
        {
            if (DevObj != null)
            {
                if (UsbPersonnelList != null && UsbPersonnelList.Count > 0)
                {
                    if (UsbPersonnelList.ToList().Count(c => c.IsChecked) > 0)
                    {
                        Dictionary<int, BaseViewNode> personnnelNodeDic;
                        var personnelList = new List<Personnel>();
                        if (PersonnelTreeHelper.Single.AllNodeDic != null && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnnelNodeDic))
                        {
                            personnelList = personnnelNodeDic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
                        }

                        // Every row's code is reset to -1 before the run, checked or not.
                        UsbPersonnelList.ToList().ForEach(c => { c.ResultCode = (YKTResultCode)(-1); });
                        var recordList = UsbPersonnelList.ToList().FindAll(c => c.IsChecked);
                        var succeedCount = 0;

                        // The checked rows themselves, not copies, are processed, so ResultCode
                        // updates show directly in the grid.
                        recordList.AsynForeachList((item, nextAction) =>
                        {
                            // Scrolls to each row as its turn starts, so the grid follows
                            // progress.
                            this.usbGrid.ScrollIntoView(item);
                            // 判断是否配置了卡
                            if (item.CardNo > 0)
                            {
                                // For a card number already in the store, success comes only when
                                // the card's bound person has this row's machine ID. Another
                                // person yields CardAlreadyExist, and no bound person leads to a
                                // new person with the card bound to it.
                                var getCard = CardHelper.Single.GetCardInfo(item.CardNo.ToString());
                                if (getCard != null)
                                {
                                    var targetNode = PersonnelTreeHelper.Single.GetBindingPersonnel((getCard.ObjectInfo as Card).CardNo);
                                    if (targetNode != null)
                                    {
                                        var targetPersonnel = targetNode.ObjectInfo as Personnel;
                                        // Matching is by machine ID, so a local person bound to
                                        // the card but holding a different MachineID is left
                                        // unchanged.
                                        if (targetPersonnel.MachineID == item.MachinePeronnelID)
                                        {
                                            item.UpdateToPersonnel(targetPersonnel);
                                            YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                            {
                                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                                    succeedCount++;
                                                item.ResultCode = resultCode2;
                                                nextAction();
                                            }, targetPersonnel);
                                        }
                                        else
                                        {
                                            item.ResultCode = YKTResultCode.CardAlreadyExist;
                                            nextAction();
                                        }
                                    }
                                    else
                                    {
                                        // 创建人员
                                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                            {
                                                PersonnelTreeHelper.Single.BindingCardInfo(getCard.ObjectInfo as Card, newPersonnel.ID, resultCode4 =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode4))
                                                        succeedCount++;
                                                    item.ResultCode = resultCode4;
                                                    nextAction();
                                                });
                                            }
                                            else
                                            {
                                                item.ResultCode = resultCode3;
                                                nextAction();
                                            }
                                        });
                                    }
                                }
                                else
                                {
                                    // 创建人员
                                    var personnel = personnelList.Find(c => c.MachineID == item.MachinePeronnelID);
                                    // Card unknown and no person with this machine ID: a person is
                                    // created, then a card for that person, and success follows
                                    // the card creation's code.
                                    if (personnel == null)
                                    {
                                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode4, newPersonnel) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode4))
                                            {
                                                Card newCard;
                                                newCard = BaseObject.Create(ObjectType.Card) as Card;
                                                newCard.Name = item.CardNo.ToString();
                                                newCard.CardNo = item.CardNo.ToString();
                                                newCard.CardType = 1;
                                                newCard.CardState = 2;
                                                newCard.PersonnelID = newPersonnel.ID;
                                                // 创建卡
                                                CardHelper.Single.CreateCardObject(newCard, (resultCode7, newCard2) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode7))
                                                        succeedCount++;
                                                    item.ResultCode = resultCode7;
                                                    nextAction();
                                                });
                                            }
                                            else
                                            {
                                                item.ResultCode = resultCode4;
                                                nextAction();
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // 获取人员绑定卡
                                        var bindCard = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                        // Person exists: with no bound card, a new card is
                                        // created. An equal first card number needs no change, so
                                        // the row keeps -1 and is not counted. A different number
                                        // creates the new card and then releases the old one.
                                        if (bindCard == null)
                                        {
                                            Card newCard;
                                            newCard = BaseObject.Create(ObjectType.Card) as Card;
                                            newCard.Name = item.CardNo.ToString();
                                            newCard.CardNo = item.CardNo.ToString();
                                            newCard.CardType = 1;
                                            newCard.CardState = 2;
                                            newCard.PersonnelID = personnel.ID;
                                            // 创建卡
                                            CardHelper.Single.CreateCardObject(newCard, (resultCode7, newCard2) =>
                                            {
                                                item.ResultCode = resultCode7;
                                                if (YKTResultCodeHelper.IsOK(resultCode7))
                                                    succeedCount++;
                                                nextAction();
                                            });
                                        }
                                        else if (bindCard[0].CardNo == item.CardNo.ToString())
                                        {
                                            nextAction();
                                        }
                                        else
                                        {
                                            Card newCard;
                                            newCard = BaseObject.Create(ObjectType.Card) as Card;
                                            newCard.Name = item.CardNo.ToString();
                                            newCard.CardNo = item.CardNo.ToString();
                                            newCard.CardType = 1;
                                            newCard.CardState = 2;
                                            newCard.PersonnelID = personnel.ID;
                                            // 创建卡
                                            CardHelper.Single.CreateCardObject(newCard, (resultCode7, newCard2) =>
                                            {
                                                item.ResultCode = resultCode7;
                                                if (YKTResultCodeHelper.IsOK(resultCode7))
                                                {
                                                    succeedCount++;
                                                    if (bindCard != null)
                                                    {
                                                        // The released card gets CardState 1 and PersonnelID
                                                        // 0 and is saved; its save result does not affect
                                                        // the count.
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
                                    }
                                }
                            }
                            else
                            {
                                // No card number: an unknown machine ID creates a person, and a
                                // known one is updated from the row and saved.
                                var personnel = personnelList.Find(c => c.MachineID == item.MachinePeronnelID);
                                if (personnel == null)
                                {
                                    PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(item.CreatePersonnel(), (resultCode3, newPersonnel) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode3))
                                            succeedCount++;
                                        item.ResultCode = resultCode3;
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    item.UpdateToPersonnel(personnel);
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode2) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                            succeedCount++;
                                        item.ResultCode = resultCode2;
                                        nextAction();
                                    }, personnel);
                                }
                            }
                        }, () =>
                        {
                            // The summary's first number is the checked-row count taken at the
                            // start, and the second is succeedCount.
                            callback();
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key542), recordList.Count, succeedCount));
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
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key544));
            }
        }

        /// <summary>
        /// 获取USB签到数据
        /// </summary>
        private void RefreshUsbRecord(Action callback)
        {
            if (DevObj != null)
            {
                // Loads a USB log .txt file through the F370_390_SDK functions and turns each log
                // entry into a SwingCardInfo row. The machine ID comes from the file name, and the
                // two model branches differ only in the character that comes before it. The list
                // is cleared first, so cancelling, a bad name or an empty log leave it empty.
                // callback runs on every path.
                UsbSwingCardRecordList.Clear();
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "Data（*.txt）|*.txt";
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string strFileName = openFileDialog.FileName;

                    int iPersonnelID = 0;
                    int iMode = 0;
                    int iReserved = 0;
                    DateTime dtTime = DateTime.MinValue;

                    var tmpRecordList = new List<SwingRecord>();
                    if (DevObj.ObjectType != ObjectType.F392 && DevObj.ObjectType != ObjectType.F394Device)
                    {
                        // The SDK load call runs before the name is checked, and its return value
                        // is examined only once the name has parsed.
                        int ret = F370_390_SDK.FK_USBLoadGeneralLogDataFromFile(0, strFileName);
                        var lastName = strFileName.Substring(strFileName.LastIndexOf("_") + 1);
                        var lastName2 = lastName.Substring(0, lastName.LastIndexOf("."));
                        int iMachineID = -1;
                        if (int.TryParse(lastName2, out iMachineID))
                        {
                            if ((ErrorCode)ret != ErrorCode.OK)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2261), LanguageManager.GetString((ErrorCode)ret)));
                            }
                            else
                            {
                                // Each call fills the ref variables with the next entry and
                                // returns 1 while entries remain; any other return ends the loop.
                                // The ref variables are reused, so each SwingRecord copies their
                                // values at once.
                                while ((ret = F370_390_SDK.FK_GetGeneralLogData(0, ref iPersonnelID, ref iMode, ref iReserved, ref dtTime)) == 1)
                                {
                                    var tmpRecord = new SwingRecord();
                                    // Every record from one file gets the machine ID parsed from
                                    // its name, which ConverToSwingCardInfo relies on.
                                    tmpRecord.MachineID = iMachineID;
                                    tmpRecord.PersonnelID = iPersonnelID;
                                    tmpRecord.Mode = (VerifyMode)iMode;
                                    tmpRecord.DTime = dtTime;
                                    tmpRecordList.Add(tmpRecord);
                                }
                                if (ret == -7)
                                    ret = 1;
                            }
                            // An empty record list converts to null and leaves the cleared grid; a
                            // non-empty result replaces the collection instance.
                            var swingCardInfoList = ConverToSwingCardInfo(tmpRecordList);
                            if (swingCardInfoList != null)
                                UsbSwingCardRecordList = new ObservableCollection<SwingCardInfo>(swingCardInfoList);
                            callback();
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2262)));
                        }

                    }
                    else
                    {
                        int ret = F370_390_SDK.FK_USBLoadGeneralLogDataFromFile(0, strFileName);
                        var lastName = strFileName.Substring(strFileName.LastIndexOf("l") + 1);
                        var lastName2 = lastName.Substring(0, lastName.LastIndexOf("."));
                        int iMachineID = -1;
                        if (int.TryParse(lastName2, out iMachineID))
                        {
                            if ((ErrorCode)ret != ErrorCode.OK)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2261), LanguageManager.GetString((ErrorCode)ret)));
                            }
                            else
                            {
                                while ((ret = F370_390_SDK.FK_GetGeneralLogData(0, ref iPersonnelID, ref iMode, ref iReserved, ref dtTime)) == 1)
                                {
                                    var tmpRecord = new SwingRecord();
                                    tmpRecord.MachineID = iMachineID;
                                    tmpRecord.PersonnelID = iPersonnelID;
                                    tmpRecord.Mode = (VerifyMode)iMode;
                                    tmpRecord.DTime = dtTime;
                                    tmpRecordList.Add(tmpRecord);
                                }
                                if (ret == -7)
                                    ret = 1;
                            }
                            var swingCardInfoList = ConverToSwingCardInfo(tmpRecordList);
                            if (swingCardInfoList != null)
                                UsbSwingCardRecordList = new ObservableCollection<SwingCardInfo>(swingCardInfoList);
                            callback();
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2262)));
                        }
                    }
                }
                else
                {
                    callback();
                }
            }
            else
            {
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key551));
            }
        }

        /// <summary>
        /// Sends the loaded swing records through Cmd0x0017 after confirmation; an empty list shows
        /// a message and sends nothing. The reply callback reports a result code, a finish flag and
        /// a count. An error code runs callback and shows its message, and so does the finish flag.
        /// </summary>
        private void DownloadUsbRecord(Action callback)
        {
            if (UsbSwingCardRecordList != null && UsbSwingCardRecordList.Count > 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2263), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // ToList copies the rows, so clearing the grid from its context menu
                        // during the send does not change what is sent.
                        var all = UsbSwingCardRecordList.ToList();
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
                        }, all);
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
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2264));
            }
        }

        /// <summary>
        /// Builds SwingCardInfo rows for records whose machine personnel ID maps to a local person.
        /// Records without such a person are skipped, and so are all records when the device node
        /// is not found. Null is returned for a null or empty input.
        /// </summary>
        private List<SwingCardInfo> ConverToSwingCardInfo(List<SwingRecord> swingRecordList)
        {
            if (swingRecordList == null || swingRecordList.Count == 0)
                return null;
            var list = new List<SwingCardInfo>();
            // The device node is resolved once, from the first record's MachineID.
            var DevNode = DeviceTreeHelper.Single.GetNode(swingRecordList[0].MachineID.ToString());
            foreach (var item in swingRecordList)
            {
                // Each record is looked up by its machine personnel ID, so a person unknown to the
                // local tree produces no row.
                var ResNodeFind = PersonnelTreeHelper.Single.GetNodeMachine(item.PersonnelID);
                if (ResNodeFind != null)
                {
                    if (DevNode != null)
                    {
                        // Card number and type come from the person's first bound card; with no
                        // bound cards they are left unset.
                        var cards = CardHelper.Single.GetBindingCardInfo(ResNodeFind.Identity.ID);
                        var swingCardInfo = new SwingCardInfo();
                        swingCardInfo.CreateDateTime = item.DTime;
                        swingCardInfo.DeviceGuid = DevNode.Identity;
                        swingCardInfo.State = (int)item.Mode;
                        swingCardInfo.MonitorType = MonitorType.Device;
                        // AccessSign and SDID are fixed at 1, and the door is the device node's
                        // first child, so every row is attributed to that first door.
                        swingCardInfo.AccessSign = 1;
                        swingCardInfo.DoorGuid = DevNode.FirstChild.Identity;
                        swingCardInfo.SDID = 1;
                        swingCardInfo.DevLocation = DevNode.LocationEasy;
                        if (cards != null)
                        {
                            swingCardInfo.CardNo = cards[0].CardNo;
                            swingCardInfo.CardType = cards[0].CardType;
                        }
                        var recordInfo = ResNodeFind.ObjectInfo as Personnel;
                        swingCardInfo.Name = recordInfo.Name;
                        swingCardInfo.PersonnelID = recordInfo.ID;
                        swingCardInfo.PhoneNumber = recordInfo.PhoneNumber;
                        swingCardInfo.CredentialsNum = recordInfo.CredentialsNum;
                        swingCardInfo.Sex = recordInfo.Sex;
                        swingCardInfo.Nation = LanguageManager.GetString(recordInfo.Nation);
                        swingCardInfo.PerLocation = ResNodeFind.Location;
                        // Location strings are cut to their last 190 characters. Example: a
                        // 250-character location keeps characters 60 to 249 and drops the leading
                        // part.
                        if (swingCardInfo.PerLocation.Length > 190)
                        {
                            swingCardInfo.PerLocation = swingCardInfo.PerLocation.Substring(swingCardInfo.PerLocation.Length - 190);
                        }
                        list.Add(swingCardInfo);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Sets the device clock to local time after confirmation. Nothing happens when no device
        /// has focus.
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
                return;
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.OKCancel, dialogResultEx =>
            {
                if (dialogResultEx == DialogResultEx.OK)
                {
                    var machineIP = DevObj.IP;
                    // The time sent is read once here. On success the clock restarts, and both
                    // shown times are set from a fresh DateTime.Now, not from this value.
                    var devDateTime = DateTime.Now;
                    YKTCmdHelper.Cmd0xF3900004(machineIP, devDateTime, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            clock.Start(DateTime.Now);
                            this.DevDateTime = DateTime.Now;
                            this.SysDateTime = DateTime.Now;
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
        /// Guards a device reset behind the communication password and a confirmation. Only a
        /// dialog that reports IsSuccessed continues. The reply is reported as success or failure,
        /// without the code's name.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj == null)
                return;
            // The password dialog is given YKTCmdHelper.Communication.Password to compare against.
            var dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialog.IsSuccessed)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key552), MessageBoxButtons.OKCancel, dialogResult =>
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            // DevObj is read here, after both dialogs have closed, so the reset
                            // goes to whatever device has focus at that moment.
                            YKTCmdHelper.Cmd0xF3900026(DevObj.IP, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key553));
                                else
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key554));
                            });
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Adds the chosen people to the upload grid. No duplicate check is made, so choosing a
        /// person who is already listed adds a second row.
        /// </summary>
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        // The second argument to Create is true for every model other than F390,
                        // F392 and F394Device.
                        var machinePerson = DevObj.ObjectType != ObjectType.F390 && DevObj.ObjectType != ObjectType.F392 && DevObj.ObjectType != ObjectType.F394Device;
                        foreach (var item in dialog.SelectedTreeNodeList)
                        {
                            var personnel = MachinePersonnelRecord.Create(item.Node.ObjectInfo as Personnel, machinePerson);
                            this.UploadPersonnelList.Add(personnel);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Same as btnSelectedPersonnel_Click, but it fills the USB grid and always passes true to
        /// Create, whatever the model.
        /// </summary>
        private void btnSelectedPersonnel2_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        foreach (var item in dialog.SelectedTreeNodeList)
                        {
                            var personnel = MachinePersonnelRecord.Create(item.Node.ObjectInfo as Personnel, true);
                            this.UsbPersonnelList.Add(personnel);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Captures the download grid's header checkbox for chk_Per_Checked.
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as System.Windows.Controls.CheckBox;
        }

        /// <summary>
        /// Header checked: every download row is checked. ToList iterates a copy while the row
        /// properties change.
        /// </summary>
        private void chk_AllPer_Checked(object sender, RoutedEventArgs e)
        {
            if (DownloadPersonnelList.Count <= 0)
                return;
            DownloadPersonnelList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_AllPer_UnChecked(object sender, RoutedEventArgs e)
        {
            if (DownloadPersonnelList.Count <= 0)
                return;
            DownloadPersonnelList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Syncs the header with the rows: all checked sets it checked, none checked sets it
        /// unchecked, and a mixed state leaves it as it is. Example: 3 of 5 rows checked changes
        /// nothing.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == DownloadPersonnelList.Count)
                PerChkBox.IsChecked = true;
            else if (DownloadPersonnelList.ToList().Count(c => c.IsChecked) == 0)
                PerChkBox.IsChecked = false;
        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            TimeIntervalChkBox = sender as System.Windows.Controls.CheckBox;
        }

        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            UsbChkBox = sender as System.Windows.Controls.CheckBox;
        }

        /// <summary>
        /// Same select-all pattern for the USB grid; an empty list returns at once.
        /// </summary>
        private void chk_AllPer_Checked2(object sender, RoutedEventArgs e)
        {
            if (UsbPersonnelList.Count <= 0)
                return;
            UsbPersonnelList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_AllPer_UnChecked2(object sender, RoutedEventArgs e)
        {
            if (UsbPersonnelList.Count <= 0)
                return;
            UsbPersonnelList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Same header sync as chk_Per_Checked, applied to UsbChkBox and the USB rows.
        /// </summary>
        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            if (UsbPersonnelList.ToList().Count(c => c.IsChecked) == UsbPersonnelList.Count)
                UsbChkBox.IsChecked = true;
            else if (UsbPersonnelList.ToList().Count(c => c.IsChecked) == 0)
                UsbChkBox.IsChecked = false;
        }

        /// <summary>
        /// Builds a fresh context menu on every right press: a clear-all entry always, plus a
        /// remove entry when the pointer is over a row.
        /// </summary>
        private void uploadGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = this.uploadGrid.GetRow(sender, e.GetPosition(sender as ItemsControl)) as object;
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();
            MenuItem menuFirstItem = null;
            menuFirstItem = new MenuItem();
            menuFirstItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            menuFirstItem.Click += (o, ex) =>
            {
                UploadPersonnelList.Clear();
            };
            contextMenu.Items.Add(menuFirstItem);
            var recordList = new List<MachinePersonnelRecord>();
            if (dataGrid != null)
            {
                // Target rows: the row under the pointer alone when one row is selected or that
                // row is outside the selection; otherwise every selected row. Example: with rows A
                // and B selected, a press on C removes only C, and a press on A removes A and B.
                if (this.uploadGrid.SelectedItems.Count == 1 || !this.uploadGrid.SelectedItems.Contains(dataGrid))
                    recordList.Add(dataGrid as MachinePersonnelRecord);
                else
                {
                    foreach (MachinePersonnelRecord item in this.uploadGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }
                if (recordList.Count >= 1)
                {
                    menuFirstItem = new MenuItem();
                    menuFirstItem.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                    var tmpItem = menuFirstItem;
                    tmpItem.Click += (o, ex) =>
                    {
                        recordList.ForEach(c =>
                        {
                            // Removal matches by PersonnelID and takes out the first match only,
                            // so a person added twice needs two removals.
                            var tIndex = UploadPersonnelList.ToList().FindIndex(d => d.PersonnelID == c.PersonnelID);
                            if (tIndex != -1)
                                UploadPersonnelList.RemoveAt(tIndex);
                        });
                    };
                    contextMenu.Items.Add(menuFirstItem);
                }
            }

            this.uploadGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Reads the service address, port and mode from the device. In single mode the values
        /// appear in the panel. In either mode, FillParams then stores the panel's current service,
        /// language, baud rate and access values in the device object and saves it.
        /// </summary>
        private void btnGetService_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                if (device != null)
                {
                    var machineIP = device.IP;
                    YKTCmdHelper.Cmd0xF3900022(machineIP, (resultCode, targetIP, port, mode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Outside batch mode, the reply fills the panel before FillParams
                            // runs, so the stored values are the device's. In batch mode the panel
                            // is not updated, and FillParams stores whatever the panel shows.
                            if (this.Mode != TreeMode.Batches)
                            {
                                this.TargetIPAddress = targetIP;
                                this.TargetPort = port;
                                this.UseTransmission = mode == 1 ? true : false;
                            }
                            FillParams(device as F390CommDevice);
                        }
                        resultAction(resultCode);
                    });
                }
                else
                {
                    resultAction(YKTResultCode.PersonnelNoExist);
                }
            };

            // Single mode calls FillParams again on DevObj before the success message.
            if (this.Mode != TreeMode.Batches)
            {
                processAction(DevObj, resultCode =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        FillParams(DevObj, null);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key555));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key556) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// Sends TargetIPAddress, TargetPort and UseTransmission (as 1 or 0) to the device. On OK
        /// it saves the same values into the device object through FillParams.
        /// </summary>
        private void btnSetService_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                if (device != null)
                {
                    // The mode is read from the panel each time processAction runs, so every
                    // device in a batch gets the current value.
                    var mode = this.UseTransmission ? 1 : 0;
                    var machineIP = device.IP;
                    YKTCmdHelper.Cmd0xF3900023(machineIP, this.TargetIPAddress, this.TargetPort, mode, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as F390CommDevice);
                        }
                        resultAction(resultCode);
                    });
                }
                else
                {
                    resultAction(YKTResultCode.PersonnelNoExist);
                }
            };

            if (this.Mode != TreeMode.Batches)
            {
                processAction(DevObj, resultCode =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        FillParams(DevObj, null);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key558) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// Reads one device setting chosen by the clicked button's Tag: 1 reads DI_MANAGERS, 2
        /// DI_MACHINENUM, 3 DI_LANGAUGE and 4 DI_RSCOM_BPS. Outside batch mode, tags 1, 3 and 4
        /// copy the value into the matching property. On OK, FillParams then stores the panel
        /// values.
        /// </summary>
        private void btnGetting_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                if (device != null)
                {
                    var tag = 0;
                    var machineIndex = DeviceInfoIndex.DI_MANAGERS;
                    // sender is captured by processAction, so in batch mode every device is read
                    // at the same index.
                    tag = System.Convert.ToInt32((sender as PathButton).Tag);
                    switch (tag)
                    {
                        case 1:
                            machineIndex = DeviceInfoIndex.DI_MANAGERS;
                            break;
                        case 2:
                            machineIndex = DeviceInfoIndex.DI_MACHINENUM;
                            break;
                        case 3:
                            machineIndex = DeviceInfoIndex.DI_LANGAUGE;
                            break;
                        case 4:
                            machineIndex = DeviceInfoIndex.DI_RSCOM_BPS;
                            break;
                    }
                    var machineIP = device.IP;
                    YKTCmdHelper.Cmd0xF3900020(machineIP, machineIndex, (resultCode, tmpValue) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (this.Mode != TreeMode.Batches)
                            {
                                switch (tag)
                                {
                                    case 1:
                                        this.AdminLoginCount = tmpValue;
                                        break;
                                    case 3:
                                        // With no focused device, the language value is dropped
                                        // and SelectedLanguage keeps its value.
                                        if (DevObj == null)
                                            break;
                                        if (DevObj.ObjectType == ObjectType.F390)
                                        {
                                            // F390 uses two codes: 0 selects Mode2, and any other
                                            // value selects Mode0.
                                            SelectedLanguage = tmpValue == 0 ? F390LanguageType.Mode2 : F390LanguageType.Mode0;
                                        }
                                        else if (DevObj.ObjectType == ObjectType.F392 || DevObj.ObjectType == ObjectType.F394Device)
                                        {
                                            // F392 and F394Device codes 0 to 3 select Mode0 to
                                            // Mode3; any other code leaves SelectedLanguage
                                            // unchanged.
                                            switch (tmpValue)
                                            {
                                                case 0:
                                                    this.SelectedLanguage = F390LanguageType.Mode0;
                                                    break;
                                                case 1:
                                                    this.SelectedLanguage = F390LanguageType.Mode1;
                                                    break;
                                                case 2:
                                                    this.SelectedLanguage = F390LanguageType.Mode2;
                                                    break;
                                                case 3:
                                                    this.SelectedLanguage = F390LanguageType.Mode3;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Other models take the code as the enum value
                                            // directly.
                                            this.SelectedLanguage = (F390LanguageType)tmpValue;
                                        }
                                        break;
                                    case 4:
                                        this.SelectedBaudRate = (F390BaudRate)tmpValue;
                                        break;
                                }
                            }
                            FillParams(device as F390CommDevice);
                        }
                        resultAction(resultCode);
                    });
                }
                else
                {
                    resultAction(YKTResultCode.PersonnelNoExist);
                }
            };

            if (this.Mode != TreeMode.Batches)
            {
                processAction(DevObj, resultCode =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        FillParams(DevObj, null);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key555));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key556) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// Writes one setting chosen by the Tag: 1 sends AdminLoginCount, 3 sends the language
        /// code, and 4 sends the baud rate as its integer. On OK, FillParams stores the panel
        /// values.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
            {
                if (device != null)
                {
                    int tag;
                    int noTransValue;
                    var machineIndex = DeviceInfoIndex.DI_MANAGERS;
                    tag = noTransValue = 0;
                    tag = System.Convert.ToInt32((sender as PathButton).Tag);
                    switch (tag)
                    {
                        case 1:
                            machineIndex = DeviceInfoIndex.DI_MANAGERS;
                            noTransValue = this.AdminLoginCount;
                            break;
                        case 3:
                            machineIndex = DeviceInfoIndex.DI_LANGAUGE;
                            if (DevObj != null)
                            {
                                // Language codes mirror btnGetting: F390 sends 0 for Mode2 and 1
                                // for any other choice, F392 and F394Device send 0 to 3 for Mode0
                                // to Mode3, and other models send the enum value. With no focused
                                // device the code stays 0. Example: an F390 read of 0 shows Mode2,
                                // and setting Mode2 sends 0 back.
                                if (DevObj.ObjectType == ObjectType.F390)
                                {
                                    var thisLanguageValue = this.SelectedLanguage;
                                    if (thisLanguageValue == F390LanguageType.Mode2)
                                        noTransValue = 0;
                                    else
                                        noTransValue = 1;
                                }
                                else if (DevObj.ObjectType == ObjectType.F392 || DevObj.ObjectType == ObjectType.F394Device)
                                {
                                    switch (this.SelectedLanguage)
                                    {
                                        case F390LanguageType.Mode0:
                                            noTransValue = 0;
                                            break;
                                        case F390LanguageType.Mode1:
                                            noTransValue = 1;
                                            break;
                                        case F390LanguageType.Mode2:
                                            noTransValue = 2;
                                            break;
                                        case F390LanguageType.Mode3:
                                            noTransValue = 3;
                                            break;
                                    }
                                }
                                else
                                {
                                    noTransValue = (int)this.SelectedLanguage;
                                }
                            }
                            break;
                        case 4:
                            machineIndex = DeviceInfoIndex.DI_RSCOM_BPS;
                            noTransValue = (int)this.SelectedBaudRate;
                            break;
                    }
                    var machineIP = device.IP;
                    YKTCmdHelper.Cmd0xF3900021(machineIP, machineIndex, noTransValue, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            FillParams(device as F390CommDevice);
                        }
                        resultAction(resultCode);
                    });
                }
                else
                {
                    resultAction(YKTResultCode.PersonnelNoExist);
                }
            };

            if (this.Mode != TreeMode.Batches)
            {
                processAction(DevObj, resultCode =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        FillParams(DevObj, null);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key558) + LanguageManager.GetString(resultCode));
                    }
                });
            }
            else
            {
                var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// Stores the panel values in the device object only; nothing is sent to a device. The
        /// callback shows the saved message once Cmd0x0005 answers.
        /// </summary>
        private void btnSetAccessSign_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj != null)
            {
                FillParams(DevObj, resultCode2 =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                });
            }
        }

        /// <summary>
        /// The USB grid's menu offers only the clear-all entry, whatever row is under the pointer.
        /// </summary>
        private void usbGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = this.usbGrid.GetRow(sender, e.GetPosition(sender as ItemsControl)) as object;
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();
            MenuItem menuFirstItem = null;
            menuFirstItem = new MenuItem();
            menuFirstItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            menuFirstItem.Click += (o, ex) =>
            {
                UsbPersonnelList.Clear();
            };
            contextMenu.Items.Add(menuFirstItem);
            this.usbGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Same single clear-all menu for the swing-record grid, emptying UsbSwingCardRecordList in
        /// place.
        /// </summary>
        private void usbGrid2_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = this.usbGrid2.GetRow(sender, e.GetPosition(sender as ItemsControl)) as object;
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();
            MenuItem menuFirstItem = null;
            menuFirstItem = new MenuItem();
            menuFirstItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            menuFirstItem.Click += (o, ex) =>
            {
                UsbSwingCardRecordList.Clear();
            };
            contextMenu.Items.Add(menuFirstItem);
            this.usbGrid2.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Copies seven panel values into the device object and saves it through Cmd0x0005. When
        /// resultAction is given, it receives the save's code. A null device does nothing, and
        /// resultAction is then not called.
        /// </summary>
        private void FillParams(F390CommDevice device, Action<YKTResultCode> resultAction = null)
        {
            if (device == null)
                return;
            device.ServiceIP = this.TargetIPAddress;
            device.ServicePort = this.TargetPort;
            device.UseTransmission = this.UseTransmission;
            device.AdminLoginCount = this.AdminLoginCount;
            // Language and baud rate are stored as their enum integers, not as the device codes
            // btnSetting sends; ParseParams reads them back by casting.
            device.Language = (int)this.SelectedLanguage;
            device.BaudRate = (int)this.SelectedBaudRate;
            device.AccessSignType = this.SelectedAccessSignType;
            // The panel values are written into the device object before the save is sent.
            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
            {
                if (resultAction != null)
                    resultAction(resultCode);
            }, device);
        }

        /// <summary>
        /// Reverse of FillParams: loads the stored values into the panel and sets ParamsVisibility
        /// from the model. A null device does nothing.
        /// </summary>
        private void ParseParams(F390CommDevice device)
        {
            if (device == null)
                return;
            // F390 hides the extra parameter block, and every other model shows it.
            ParamsVisibility = device.ObjectType != ObjectType.F390 ? Visibility.Visible : Visibility.Collapsed;
            TargetIPAddress = device.ServiceIP;
            TargetPort = device.ServicePort;
            UseTransmission = device.UseTransmission;
            AdminLoginCount = device.AdminLoginCount;
            SelectedBaudRate = (F390BaudRate)device.BaudRate;
            SelectedAccessSignType = device.AccessSignType;
            // An F390 with stored language 0 is shown as Mode2, matching btnGetting's reading of
            // device code 0. Any other stored value is cast directly.
            if (device.ObjectType == ObjectType.F390 && device.Language == 0)
                SelectedLanguage = F390LanguageType.Mode2;
            else
                SelectedLanguage = (F390LanguageType)device.Language;
        }
    }
}
