/*
 * Edits the settings of the device that has focus in the device tree and exchanges them with the
 * hardware through YKTCmdHelper commands, keeping a stored copy on the device object. Init first
 * shows the stored values through ParseParams, then asks the device for live values and parses
 * them with ParseToDeviceInfo. The reverse path is ConvertToDeviceInfo for upload and FillParams
 * to save into the stored object through Cmd0x0005. The constructor hands download, upload and
 * refresh handlers to the expanders, and each handler gets a callback to run when its asynchronous
 * work ends. Personnel read from the device go into AllDownloadList, with DownloadPersonnelList as
 * its filtered view, while AlreadyUploadPersonnelList mirrors the device object's
 * UploadPersonnelIDDic.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommHelper = Selnetix.YKT.Windows.CommHelper;
namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// F398Control.xaml 的交互逻辑
    /// </summary>
    public partial class F398Control : UserControl,IBindingControl
    {
        /// <summary>
        /// Page size for the paged personnel read in GetPersonnelF395. It is both the largest
        /// number of records asked for per request and the step by which the offset moves on, so
        /// changing it changes how many round trips a refresh takes.
        /// </summary>
        public const int GET_PERSONNEL_COUNT = 50;
        /// <summary>
        /// Upper bound on FillLightTimesList rows, enforced only by btnAddFillLightTime_Click. Row
        /// 0 is treated as the low-power interval and any later rows as fill-light intervals by
        /// FillParams and ConvertToDeviceInfo, so at most three fill-light intervals can be
        /// entered.
        /// </summary>
        private const int FILLLIGHT_TIME_COUNT = 4;


        /// <summary>
        /// Creates every collection the XAML binds to before any handler can run, so bindings never
        /// see null lists. Init later replaces the upload and download lists with new instances,
        /// while the visitor, access-sign, system-function and language lists are built only here
        /// and persist across device switches.
        /// </summary>
        public F398Control()
        {
            InitializeComponent();
            this.AllDownloadList = new List<PersonnelRecordF398>();
            this.DownloadPersonnelList = new ObservableCollection<PersonnelRecordF398>();
            this.UploadPersonnelList = new ObservableCollection<PersonnelRecordF398>();
            this.VisitorTypeList = CommHelper.Fill<PassType>();
            this.F395SysFuncList = new ObservableCollection<F395SysFuncRecord>(F395SysFuncRecord.CreateEmptyList(false));
            this.AlreadyUploadPersonnelList = new ObservableCollection<PersonnelRecordF398>();
            this.AccessSignTypeList = CommHelper.Fill<AccessSignType>();
            // Drops the first pair that CommHelper.Fill returned, so that AccessSignType value
            // cannot be picked in the combo box even though SelectedAccessSignType may still hold
            // it when a device reports it.
            this.AccessSignTypeList.RemoveAt(0);
            this.LanguageList = new ObservableCollection<KeyValuePair<F395LanguageType, string>>();
            LanguageList.Add(new KeyValuePair<F395LanguageType, string>(F395LanguageType.language_chinese, LanguageManager.GetString(F395LanguageType.language_chinese)));
            LanguageList.Add(new KeyValuePair<F395LanguageType, string>(F395LanguageType.language_english, LanguageManager.GetString(F395LanguageType.language_english)));
            // The expanders call these handlers with a completion callback. Each handler runs the
            // callback when it ends, after the device reply where one is awaited, so the expander
            // knows the operation has finished.
            expander2.DownloadAction = DownloadDeviceParams;
            expander2.UploadAction = UploadDeviceParams;
            expander3.RefreshAction = RefreshPersonnel;
            expander3.DownloadAction = DownloadPersonnel;
            expander5.DownloadAction = DownloadVisitorConfig;
            expander5.UploadAction = UploadVisitorConfig;
        }

        #region 属性
        /// <summary>
        /// Fixed tree type of this control. It is passed to BatchDeviceParamsDialog so the batch
        /// dialog works on devices of this kind.
        /// </summary>
        public ObjectType TreeType { get { return ObjectType.F398CommDevice; } }
        /// <summary>
        /// Select-all check box of the download grid, captured in CheckBox_Loaded once the header
        /// template loads. chk_Per_Checked writes to it, so it must have loaded before row check
        /// boxes change.
        /// </summary>
        public CheckBox PerChkBox
        {
            get;
            private set;
        }

        /// <summary>
        /// Select-all check box of the already-uploaded grid, captured in CheckBox_Loaded3 and kept
        /// in step by chk_Per_Checked3.
        /// </summary>
        public CheckBox PerChkBox3
        {
            get;
            private set;
        }
        /// <summary>
        /// 下载人员集合
        /// </summary>
        public List<PersonnelRecordF398> AllDownloadList
        {
            // Complete result of the last personnel refresh. DownloadPersonnelList is rebuilt from
            // it when DisplayOnlyDownload changes or a search runs. Deletions remove rows from the
            // view lists, not from here, so a rebuilt view can show such rows again.
            get;
            private set;
        }
        /// <summary>
        /// 当前选中的设备
        /// </summary>
        public F398CommDevice DevObj
        {
            // Read afresh on every access from the focused tree node, so it is null when nothing
            // has focus or the focused object is not an F398CommDevice. Asynchronous callbacks
            // that read DevObj again see whichever node has focus when they run, which is why many
            // methods copy the IP into a local before sending.
            get
            {
                if (DeviceTreeHelper.Single.TreeView.FocusNode != null)
                {
                    F398CommDevice f398Device = DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as F398CommDevice;
                    return f398Device;
                }
                return null;
            }
        }
              /// <summary>
              /// Shown device time. PathButton_Click sets this and SysDateTime to the local time
              /// after a successful calibration. The DateTime.Now default is evaluated once, when
              /// the static metadata is created, not per control.
              /// </summary>
              public DateTime DevDateTime
        {
            get { return (DateTime)GetValue(DevDateTimeProperty); }
            set { SetValue(DevDateTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DevDateTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DevDateTimeProperty =
            DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(F398Control), new PropertyMetadata(DateTime.Now));

        public DateTime SysDateTime
        {
            get { return (DateTime)GetValue(SysDateTimeProperty); }
            set { SetValue(SysDateTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SysDateTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SysDateTimeProperty =
            DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(F398Control), new PropertyMetadata(DateTime.Now));

        public bool DisplayOnlyDownload
        {
            get { return (bool)GetValue(DisplayOnlyDownloadProperty); }
            set { SetValue(DisplayOnlyDownloadProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DisplayOnlyDownload.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DisplayOnlyDownloadProperty =
            DependencyProperty.Register("DisplayOnlyDownload", typeof(bool), typeof(F398Control), new PropertyMetadata(false,
                (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    // Property-changed callback that rebuilds the visible download list. True
                    // keeps only records whose IsDownload flag is set, and false shows every
                    // record. When AllDownloadList is empty the view is left as it is, and the
                    // designer check keeps design-time changes from touching the lists.
                    F398Control sender = o as F398Control;
                    if (!DesignerProperties.GetIsInDesignMode(sender))
                    {
                        if (sender.AllDownloadList.Count > 0)
                        {
                            sender.DownloadPersonnelList.Clear();
                            if ((bool)e.NewValue)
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

        /// <summary>
        /// 下载集合
        /// </summary>
        public ObservableCollection<PersonnelRecordF398> DownloadPersonnelList
        {
            // The grid-bound view of downloaded personnel. The refresh methods assign a new
            // collection instead of clearing this one, so the dependency property change rebinds
            // the grid. Other code clears and refills it in place.
            get { return (ObservableCollection<PersonnelRecordF398>)GetValue(DownloadPersonnelListProperty); }
            set { SetValue(DownloadPersonnelListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DownloadPersonnelList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DownloadPersonnelListProperty =
            DependencyProperty.Register("DownloadPersonnelList", typeof(ObservableCollection<PersonnelRecordF398>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// 上传人员集合
        /// </summary>
        public ObservableCollection<PersonnelRecordF398> UploadPersonnelList
        {
            // Personnel picked for upload by btnSelectedPersonnel_Click. Entries are unique by ID
            // there, and Init and Exit empty it.
            get { return (ObservableCollection<PersonnelRecordF398>)GetValue(UploadPersonnelListProperty); }
            set { SetValue(UploadPersonnelListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UploadPersonnelList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UploadPersonnelListProperty =
            DependencyProperty.Register("UploadPersonnelList", typeof(ObservableCollection<PersonnelRecordF398>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// Registered without a default, so it stays null until Init fills it with
        /// CommHelper.Fill&lt;CameraDetectType&gt;().
        /// </summary>
        public ObservableCollection<KeyValuePair<CameraDetectType, string>> CameraDetectTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CameraDetectType, string>>)GetValue(CameraDetectTypeListProperty); }
            set { SetValue(CameraDetectTypeListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CameraDetectTypeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CameraDetectTypeListProperty =
            DependencyProperty.Register("CameraDetectTypeList", typeof(ObservableCollection<KeyValuePair<CameraDetectType, string>>), typeof(F398Control));

        public CameraDetectType SelectedCameraDetectType
        {
            get { return (CameraDetectType)GetValue(SelectedCameraDetectTypeProperty); }
            set { SetValue(SelectedCameraDetectTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedCameraDetectType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedCameraDetectTypeProperty =
            DependencyProperty.Register("SelectedCameraDetectType", typeof(CameraDetectType), typeof(F398Control), new PropertyMetadata(CameraDetectType.NoLivingBody));

        /// <summary>
        /// Match threshold held as an integer percentage. The device side uses a fraction, so
        /// ParseToDeviceInfo multiplies by 100 and truncates, and ConvertToDeviceInfo divides by
        /// 100f. The default 60 corresponds to 0.6, and UploadDeviceParams refuses values outside
        /// 20 to 90.
        /// </summary>
        public int FaceFeaturePairNumber
        {
            get { return (int)GetValue(FaceFeaturePairNumberProperty); }
            set { SetValue(FaceFeaturePairNumberProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FaceFeaturePairNumber.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FaceFeaturePairNumberProperty =
            DependencyProperty.Register("FaceFeaturePairNumber", typeof(int), typeof(F398Control), new PropertyMetadata((int)(0.6 * 100)));

        /// <summary>
        /// Passed to the device as is. When read back, ParseToDeviceInfo casts the device value to
        /// int, so any fractional part is dropped.
        /// </summary>
        public int FsaceFeaturePairSuccessOrFailWaitTime
        {
            get { return (int)GetValue(FsaceFeaturePairSuccessOrFailWaitTimeProperty); }
            set { SetValue(FsaceFeaturePairSuccessOrFailWaitTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FsaceFeaturePairSuccessOrFailWaitTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FsaceFeaturePairSuccessOrFailWaitTimeProperty =
            DependencyProperty.Register("FsaceFeaturePairSuccessOrFailWaitTime", typeof(int), typeof(F398Control), new PropertyMetadata(3));

        /// <summary>
        /// Filled in Init from CommHelper.Fill&lt;OpenDoorValid&gt;(), which then removes the entry
        /// at index 2, so the list needs at least three entries when Init runs.
        /// </summary>
        public ObservableCollection<KeyValuePair<OpenDoorValid, string>> OpenDoorValidList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoorValid, string>>)GetValue(OpenDoorValidListProperty); }
            set { SetValue(OpenDoorValidListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for OpenDoorValidList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OpenDoorValidListProperty =
            DependencyProperty.Register("OpenDoorValidList", typeof(ObservableCollection<KeyValuePair<OpenDoorValid, string>>), typeof(F398Control), new PropertyMetadata(null));



        /// <summary>
        /// Sent as DeviceInfo.openDoorType and read back from it. The property names differ from
        /// the wire field names here and for SelectedDoorType, which maps to doorType.
        /// </summary>
        public OpenDoorValid SelectedOpenDoorValid
        {
            get { return (OpenDoorValid)GetValue(SelectedOpenDoorValidProperty); }
            set { SetValue(SelectedOpenDoorValidProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedOpenDoorValid.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedOpenDoorValidProperty =
            DependencyProperty.Register("SelectedOpenDoorValid", typeof(OpenDoorValid), typeof(F398Control), new PropertyMetadata(OpenDoorValid.Face));


        /// <summary>
        /// Sent and stored as an integer. ParseToDeviceInfo truncates the device value with an int
        /// cast.
        /// </summary>
        public int OpenDoorContinueTime
        {
            get { return (int)GetValue(OpenDoorContinueTimeProperty); }
            set { SetValue(OpenDoorContinueTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for OpenDoorContinueTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OpenDoorContinueTimeProperty =
            DependencyProperty.Register("OpenDoorContinueTime", typeof(int), typeof(F398Control), new PropertyMetadata(5));

        public ObservableCollection<KeyValuePair<OpenDoorType, string>> DoorTypeList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoorType, string>>)GetValue(DoorTypeListProperty); }
            set { SetValue(DoorTypeListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DoorTypeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DoorTypeListProperty =
            DependencyProperty.Register("DoorTypeList", typeof(ObservableCollection<KeyValuePair<OpenDoorType, string>>), typeof(F398Control), new PropertyMetadata(null));



        /// <summary>
        /// Maps to DeviceInfo.doorType, not to openDoorType, which belongs to
        /// SelectedOpenDoorValid.
        /// </summary>
        public OpenDoorType SelectedDoorType
        {
            get { return (OpenDoorType)GetValue(SelectedDoorTypeProperty); }
            set { SetValue(SelectedDoorTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedDoorType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedDoorTypeProperty =
            DependencyProperty.Register("SelectedDoorType", typeof(OpenDoorType), typeof(F398Control), new PropertyMetadata(OpenDoorType.ElectricRelay));

        /// <summary>
        /// Integer percentage scaled like FaceFeaturePairNumber, so 60 is sent as 0.6. Unlike that
        /// field, UploadDeviceParams does not range-check it.
        /// </summary>
        public int IdCardFaceFeaturePairNumber
        {
            get { return (int)GetValue(IdCardFaceFeaturePairNumberProperty); }
            set { SetValue(IdCardFaceFeaturePairNumberProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IdCardFaceFeaturePairNumber.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IdCardFaceFeaturePairNumberProperty =
            DependencyProperty.Register("IdCardFaceFeaturePairNumber", typeof(int), typeof(F398Control), new PropertyMetadata((int)(0.6 * 100)));

        public string AppWelcomeMsg
        {
            get { return (string)GetValue(AppWelcomeMsgProperty); }
            set { SetValue(AppWelcomeMsgProperty, value); }
        }

        // Using a DependencyProperty as the backing store for AppWelcomeMsg.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AppWelcomeMsgProperty =
            DependencyProperty.Register("AppWelcomeMsg", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Sent and read without scaling, unlike the percentage fields around it.
        /// </summary>
        public int DeviceSoundSize
        {
            get { return (int)GetValue(DeviceSoundSizeProperty); }
            set { SetValue(DeviceSoundSizeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DeviceSoundSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceSoundSizeProperty =
            DependencyProperty.Register("DeviceSoundSize", typeof(int), typeof(F398Control), new PropertyMetadata(70));

        /// <summary>
        /// Only the time of day matters. FillParams stores TimeOfDay, ConvertToDeviceInfo sends
        /// hours and minutes as HH:mm so seconds are lost, and the parse methods rebuild it on the
        /// current date. The default is midnight of the day the metadata was created.
        /// </summary>
        public DateTime DeviceDefendTime
        {
            get { return (DateTime)GetValue(DeviceDefendTimeProperty); }
            set { SetValue(DeviceDefendTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DeviceDefendTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceDefendTimeProperty =
            DependencyProperty.Register("DeviceDefendTime", typeof(DateTime), typeof(F398Control), new PropertyMetadata(DateTime.Now.Date));

     
        public string TipsPairFail
        {
            get { return (string)GetValue(TipsPairFailProperty); }
            set { SetValue(TipsPairFailProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TipsPairFail.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TipsPairFailProperty =
            DependencyProperty.Register("TipsPairFail", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Percentage scaled by 100 both ways, so the default 72 is sent as 0.72 and a device value
        /// of 0.72 is shown as 72 after truncation.
        /// </summary>
        public int PicQualityRate
        {
            get { return (int)GetValue(PicQualityRateProperty); }
            set { SetValue(PicQualityRateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PicQualityRate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PicQualityRateProperty =
            DependencyProperty.Register("PicQualityRate", typeof(int), typeof(F398Control), new PropertyMetadata((int)(0.72 * 100)));

        /// <summary>
        /// Also scaled by 100 in both directions: a device value of 0.5 shows as 50, and 50 is sent
        /// back as 0.5.
        /// </summary>
        public int BeginRecoDistance
        {
            get { return (int)GetValue(BeginRecoDistanceProperty); }
            set { SetValue(BeginRecoDistanceProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BeginRecoDistance.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BeginRecoDistanceProperty =
            DependencyProperty.Register("BeginRecoDistance", typeof(int), typeof(F398Control), new PropertyMetadata(0));



        public ObservableCollection<KeyValuePair<OpenDoor, string>> OpenDoorList
        {
            get { return (ObservableCollection<KeyValuePair<OpenDoor, string>>)GetValue(OpenDoorListProperty); }
            set { SetValue(OpenDoorListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for OpenDoorList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OpenDoorListProperty =
            DependencyProperty.Register("OpenDoorList", typeof(ObservableCollection<KeyValuePair<OpenDoor, string>>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// Sent as the integer pairSuccessOpenDoor and turned back into OpenDoor by a plain cast,
        /// so device values outside the enum survive as unnamed enum values.
        /// </summary>
        public OpenDoor SelectedOpenDoor
        {
            get { return (OpenDoor)GetValue(SelectedOpenDoorProperty); }
            set { SetValue(SelectedOpenDoorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedOpenDoor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedOpenDoorProperty =
            DependencyProperty.Register("SelectedOpenDoor", typeof(OpenDoor), typeof(F398Control), new PropertyMetadata(OpenDoor.OpenDoor));

        /// <summary>
        /// 补光灯时间集合
        /// </summary>
        public ObservableCollection<FillLightTimeRecord> FillLightTimesList
        {
            // Row 0 holds the low-power interval and rows 1 onward hold fill-light intervals.
            // FillParams and ConvertToDeviceInfo write intervals only when there are at least two
            // rows, so with one row the stored LowPowerTime is kept and an empty lowPowerTimes
            // string is sent.
            get { return (ObservableCollection<FillLightTimeRecord>)GetValue(FillLightTimesListProperty); }
            set { SetValue(FillLightTimesListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FillLightTimesList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FillLightTimesListProperty =
            DependencyProperty.Register("FillLightTimesList", typeof(ObservableCollection<FillLightTimeRecord>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// Batches mode sends the delete handlers through BatchDeviceParamsDialog and skips their
        /// local list and save updates. The property binds two-way by default, so the parent sees
        /// changes made here.
        /// </summary>
        public TreeMode Mode
        {
            get { return (TreeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Mode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(TreeMode), typeof(F398Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));



        /// <summary>
        /// Together with the UsePassCount, UseBeginTime, UseEndTime, PassCount and authorization
        /// time properties below, this feeds PersonnelRecordF398.CreatePersonnelF398 when personnel
        /// are picked for upload. Records already in UploadPersonnelList keep the values they were
        /// created with.
        /// </summary>
        public bool UseVisitor
        {
            get { return (bool)GetValue(UseVisitorProperty); }
            set { SetValue(UseVisitorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UseVisitor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UseVisitorProperty =
            DependencyProperty.Register("UseVisitor", typeof(bool), typeof(F398Control), new PropertyMetadata(false));



        public bool UsePassCount
        {
            get { return (bool)GetValue(UsePassCountProperty); }
            set { SetValue(UsePassCountProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UsePassCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UsePassCountProperty =
            DependencyProperty.Register("UsePassCount", typeof(bool), typeof(F398Control), new PropertyMetadata(true));


        public bool UseBeginTime
        {
            get { return (bool)GetValue(UseBeginTimeProperty); }
            set { SetValue(UseBeginTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UseBeginTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UseBeginTimeProperty =
            DependencyProperty.Register("UseBeginTime", typeof(bool), typeof(F398Control), new PropertyMetadata(true));



        /// <summary>
        /// Init sets this to true for F398 devices and to false for the others, overriding the
        /// registered default each time a device is loaded.
        /// </summary>
        public bool UseEndTime
        {
            get { return (bool)GetValue(UseEndTimeProperty); }
            set { SetValue(UseEndTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UseEndTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UseEndTimeProperty =
            DependencyProperty.Register("UseEndTime", typeof(bool), typeof(F398Control), new PropertyMetadata(false));


        public int PassCount
        {
            get { return (int)GetValue(PassCountProperty); }
            set { SetValue(PassCountProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PassCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PassCountProperty =
            DependencyProperty.Register("PassCount", typeof(int), typeof(F398Control), new PropertyMetadata(100));

        public DateTime AuthorizeBeginTime
        {
            get { return (DateTime)GetValue(AuthorizeBeginTimeProperty); }
            set { SetValue(AuthorizeBeginTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for AuthorizeBeginTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AuthorizeBeginTimeProperty =
            DependencyProperty.Register("AuthorizeBeginTime", typeof(DateTime), typeof(F398Control), new PropertyMetadata(DateTime.Now.Date));



        public DateTime AuthorizeEndTime
        {
            get { return (DateTime)GetValue(AuthorizeEndTimeProperty); }
            set { SetValue(AuthorizeEndTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for AuthorizeEndTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AuthorizeEndTimeProperty =
            DependencyProperty.Register("AuthorizeEndTime", typeof(DateTime), typeof(F398Control), new PropertyMetadata(new DateTime(2099, 12, 31, 23, 59, 59)));

        /// <summary>
        /// Round-trips with the device as VisitorConfig.passValue, read by DownloadVisitorConfig
        /// and sent by UploadVisitorConfig together with SelectedVisitorType as passType.
        /// </summary>
        public string VisitorCard
        {
            get { return (string)GetValue(VisitorCardProperty); }
            set { SetValue(VisitorCardProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VisitorCard.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VisitorCardProperty =
            DependencyProperty.Register("VisitorCard", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));

        public ObservableCollection<KeyValuePair<PassType, string>> VisitorTypeList
        {
            get { return (ObservableCollection<KeyValuePair<PassType, string>>)GetValue(VisitorTypeListProperty); }
            set { SetValue(VisitorTypeListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VisitorTypeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VisitorTypeListProperty =
            DependencyProperty.Register("VisitorTypeList", typeof(ObservableCollection<KeyValuePair<PassType, string>>), typeof(F398Control), new PropertyMetadata(null));



        public PassType SelectedVisitorType
        {
            get { return (PassType)GetValue(SelectedVisitorTypeProperty); }
            set { SetValue(SelectedVisitorTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedVisitorType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedVisitorTypeProperty =
            DependencyProperty.Register("SelectedVisitorType", typeof(PassType), typeof(F398Control), new PropertyMetadata(PassType.Disenable));

        /// <summary>
        /// Sent as DeviceInfo.deviceName and as dev_name in the network settings, where a blank
        /// value becomes a single space. FillParams copies it into device.Name only when it is not
        /// blank.
        /// </summary>
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        // Using a DependencyProperty as the backing property for DeviceName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(F398Control), new PropertyMetadata("SELNETIX"));


        /// <summary>
        /// Checked rows become 0 or 1 flags in btnSetF395SysInfo_Click, matched by their Tag. A
        /// function with no checked row of that tag is sent as 0.
        /// </summary>
        public ObservableCollection<F395SysFuncRecord> F395SysFuncList
        {
            get { return (ObservableCollection<F395SysFuncRecord>)GetValue(F395SysFuncListProperty); }
            set { SetValue(F395SysFuncListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for F395SysFuncList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty F395SysFuncListProperty =
            DependencyProperty.Register("F395SysFuncList", typeof(ObservableCollection<F395SysFuncRecord>), typeof(F398Control), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<F395LanguageType, string>> LanguageList
        {
            get { return (ObservableCollection<KeyValuePair<F395LanguageType, string>>)GetValue(LanguageListProperty); }
            set { SetValue(LanguageListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LanguageList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LanguageListProperty =
            DependencyProperty.Register("LanguageList", typeof(ObservableCollection<KeyValuePair<F395LanguageType, string>>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// Used only to build the SetLanguageInfo sent by btnSetF395Language_Click, and not read
        /// back from the device.
        /// </summary>
        public F395LanguageType SelectedLanguage
        {
            get { return (F395LanguageType)GetValue(SelectedLanguageProperty); }
            set { SetValue(SelectedLanguageProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedLanguage.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedLanguageProperty =
            DependencyProperty.Register("SelectedLanguage", typeof(F395LanguageType), typeof(F398Control), new PropertyMetadata(F395LanguageType.language_chinese));

        /// <summary>
        /// Copied from DevObj.ObjectType in Init. For F398 the label and combo pairs move to rows 2
        /// and 4 and the personnel expander gets its own header, while other types use rows 0 and
        /// 2.
        /// </summary>
        public ObjectType CurrentObjType
        {
            get { return (ObjectType)GetValue(CurrentObjTypeProperty); }
            set { SetValue(CurrentObjTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing property for CurrentObjType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurrentObjTypeProperty =
            DependencyProperty.Register("CurrentObjType", typeof(ObjectType), typeof(F398Control), new PropertyMetadata(ObjectType.F398));

        /// <summary>
        /// 已上传人员集合
        /// </summary>
        public ObservableCollection<PersonnelRecordF398> AlreadyUploadPersonnelList
        {
            // Mirror of the stored device object's UploadPersonnelIDDic. ParseParams fills it and
            // FillParams writes it back, so a removal here reaches the stored object only when
            // FillParams runs afterwards.
            get { return (ObservableCollection<PersonnelRecordF398>)GetValue(AlreadyUploadPersonnelListProperty); }
            set { SetValue(AlreadyUploadPersonnelListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for AlreadyUploadPersonnelList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AlreadyUploadPersonnelListProperty =
            DependencyProperty.Register("AlreadyUploadPersonnelList", typeof(ObservableCollection<PersonnelRecordF398>), typeof(F398Control), new PropertyMetadata(null));

        /// <summary>
        /// Edited as free text together with DeviceSubNetMask and DeviceGateway. These are checked
        /// only when btnSetF395SysInfo_Click parses them before sending.
        /// </summary>
        public string DeviceIP
        {
            get { return (string)GetValue(DeviceIPProperty); }
            set { SetValue(DeviceIPProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DeviceIP.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceIPProperty =
            DependencyProperty.Register("DeviceIP", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));



        public string DeviceSubNetMask
        {
            get { return (string)GetValue(DeviceSubNetMaskProperty); }
            set { SetValue(DeviceSubNetMaskProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DeviceSubNetMask.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceSubNetMaskProperty =
            DependencyProperty.Register("DeviceSubNetMask", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));



        public string DeviceGateway
        {
            get { return (string)GetValue(DeviceGatewayProperty); }
            set { SetValue(DeviceGatewayProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DeviceGateway.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceGatewayProperty =
            DependencyProperty.Register("DeviceGateway", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Built once in the constructor, minus its first entry, and left unchanged by Init.
        /// </summary>
        public ObservableCollection<KeyValuePair<AccessSignType, string>> AccessSignTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AccessSignType, string>>)GetValue(AccessSignTypeListProperty); }
            set { SetValue(AccessSignTypeListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for AccessSignTypeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AccessSignTypeListProperty =
            DependencyProperty.Register("AccessSignTypeList", typeof(ObservableCollection<KeyValuePair<AccessSignType, string>>), typeof(F398Control), new PropertyMetadata(null));



        public AccessSignType SelectedAccessSignType
        {
            get { return (AccessSignType)GetValue(SelectedAccessSignTypeProperty); }
            set { SetValue(SelectedAccessSignTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedAccessSignType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedAccessSignTypeProperty =
            DependencyProperty.Register("SelectedAccessSignType", typeof(AccessSignType), typeof(F398Control), new PropertyMetadata(AccessSignType.None));

        /// <summary>
        /// 查询填充文字
        /// </summary>
        public string SearchName
        {
            // Compared by btnSearchPersonnel_Click against each record's Name with a
            // case-sensitive substring test after trimming. Blank text restores the normal
            // filtered view.
            get { return (string)GetValue(SearchNameProperty); }
            set { SetValue(SearchNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SearchName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SearchNameProperty =
            DependencyProperty.Register("SearchName", typeof(string), typeof(F398Control), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 是否采集头像
        /// </summary>
        public bool UseCaptureHead
        {
            // Read from the device by Cmd0xF398000D in Init and sent by Cmd0xF398000C in
            // btnSetCapture_Click, paired with UseOfflineRecord in both calls.
            get { return (bool)GetValue(UseCaptureHeadProperty); }
            set { SetValue(UseCaptureHeadProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UseCaptureHead.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UseCaptureHeadProperty =
            DependencyProperty.Register("UseCaptureHead", typeof(bool), typeof(F398Control), new PropertyMetadata(true));
        /// <summary>
        /// 是否保留脱机记录
        /// </summary>
        public bool UseOfflineRecord
        {
            get { return (bool)GetValue(UseOfflineRecordProperty); }
            set { SetValue(UseOfflineRecordProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UseOfflineRecord.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UseOfflineRecordProperty =
            DependencyProperty.Register("UseOfflineRecord", typeof(bool), typeof(F398Control), new PropertyMetadata(true));
        #endregion

        /// <summary>
        /// Called when a device is shown. It first shows the stored values through ParseParams,
        /// then overwrites them with live values from the device. If the device query fails, the
        /// stored values remain. The capture settings query runs only after the first query
        /// succeeds.
        /// </summary>
        public void Init()
        {
            this.UploadPersonnelList = new ObservableCollection<PersonnelRecordF398>();
            this.DownloadPersonnelList = new ObservableCollection<PersonnelRecordF398>();

            this.OpenDoorValidList = CommHelper.Fill<OpenDoorValid>();
            this.DoorTypeList = CommHelper.Fill<OpenDoorType>();
            this.OpenDoorList = CommHelper.Fill<OpenDoor>();
            this.FillLightTimesList = new ObservableCollection<FillLightTimeRecord>();
            this.CameraDetectTypeList = CommHelper.Fill<CameraDetectType>();

            // Removes the third pair that Fill returned, so that OpenDoorValid value cannot be
            // chosen. The list is rebuilt just above, so only one entry is removed per call.
            this.OpenDoorValidList.RemoveAt(2);
            if (this.DevObj != null)
            {
                this.CurrentObjType = this.DevObj.ObjectType;
                if (this.CurrentObjType == ObjectType.F398)
                {
                    // Grid row positions differ by device type. For F398 the two label and combo
                    // pairs move down to rows 2 and 4, leaving rows 0 and 2 free for other
                    // content. Other types use the top rows.
                    Grid.SetRow(txt1, 2);
                    Grid.SetRow(cmb1, 2);
                    Grid.SetRow(txt2, 4);
                    Grid.SetRow(cmb2, 4);
                    this.expander3.Header = LanguageManager.GetString(CommKey.Comm_Key1695);
                    this.UseEndTime = true;
                }
                else
                {
                    Grid.SetRow(txt1, 0);
                    Grid.SetRow(cmb1, 0);
                    Grid.SetRow(txt2, 2);
                    Grid.SetRow(cmb2, 2);
                    this.expander3.Header = LanguageManager.GetString(CommKey.Comm_Key2599);
                    this.UseEndTime = false;
                }
            }
        

            if (DevObj != null)
            {
                // Loading the stored values first fills every field even when the device never
                // answers. The live reply below then replaces whatever the device reports.
                ParseParams(this.DevObj);
                string ip = this.DevObj.IP;
                YKTCmdHelper.Cmd0xF3980003(ip, (resultCode, deviceInfo) =>
                {
                  
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        ParseToDeviceInfo(deviceInfo);
                        string IP = this.DevObj.IP;
                        // Reads DevObj.IP again inside the callback, so if focus moved to another
                        // device while waiting, the capture flags query goes to the newly focused
                        // device.
                        YKTCmdHelper.Cmd0xF398000D(IP, (resultCode2, url, usePhoto, useRetainUploaded) =>
                          {
                              if (YKTResultCodeHelper.IsOK(resultCode2))
                              {
                                  UseCaptureHead = usePhoto;
                                  UseOfflineRecord = useRetainUploaded;
                              }
                          });
                    }
                });
            }
        }

        /// <summary>
        /// Empties the current upload and download lists. AllDownloadList and
        /// AlreadyUploadPersonnelList are kept, and Init assigns fresh collections anyway.
        /// </summary>
        public void Exit()
        {
            UploadPersonnelList.Clear();
            DownloadPersonnelList.Clear();
        }

        #region 下载参数
        /// <summary>
        /// Reads the device's parameter set, shows it through ParseToDeviceInfo, then saves it into
        /// the stored device object with FillParams without waiting for the save result. The
        /// callback runs after the success or failure message and also when no device is focused.
        /// </summary>
        private void DownloadDeviceParams(Action callback)
        {

            if (this.DevObj != null)
            {
                string ip = this.DevObj.IP;
                YKTCmdHelper.Cmd0xF3980003(ip, (resultCode, deviceInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        ParseToDeviceInfo(deviceInfo);
                        // FillParams also rewrites UploadPersonnelIDDic from
                        // AlreadyUploadPersonnelList, so any pending edits to that list are stored
                        // as well.
                        FillParams(this.DevObj);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2510));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2511),LanguageManager.GetString(resultCode)));
                    }
                    callback();
                });
            }
            else
            {
                callback();
            }
        }
        #endregion

        #region 上传参数
        /// <summary>
        /// Checks the match threshold, converts the UI fields to a DeviceInfo and sends it. After
        /// success the sent object is parsed back into the UI and stored with FillParams, so the
        /// UI, the stored object and the device hold the same values.
        /// </summary>
        private void UploadDeviceParams(Action callback)
        {
            if (this.DevObj != null)
            {
                // Inclusive range 20 to 90. For example, 19 or 91 stop the upload with a message,
                // while 20 and 90 pass. No other field is checked.
                if (this.FaceFeaturePairNumber < 20 || this.FaceFeaturePairNumber > 90)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2753));
                    callback();
                    return;
                }
              
                // ConvertToDeviceInfo returns null when building the object throws, in which case
                // nothing is sent.
                DeviceInfo device = ConvertToDeviceInfo();
                if (device != null)
                {
                    string ip = this.DevObj.IP;
                    YKTCmdHelper.Cmd0xF3980002(ip,device, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            ParseToDeviceInfo(device);
                            FillParams(this.DevObj);
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2512));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2513),LanguageManager.GetString(resultCode)));
                        }
                        callback();
                    });
                }
            }
            else
            {
                callback();
            }
        }
        #endregion

        #region 刷新人员
        /// <summary>
        /// Picks the read strategy by device type. F398 returns its whole list in one reply through
        /// Cmd0xF3980008, while F395 and F397 are read in pages through Cmd0xF398001A.
        /// </summary>
        private void RefreshPersonnel(Action callback)
        {
            if (this.DevObj != null)
            {
                switch (this.DevObj.ObjectType)
                {
                    case ObjectType.F398:
                        RefreshPersonnelF398(callback);
                        break;
                    case ObjectType.F395:
                    case ObjectType.F397:
                        RefreshPersonnelF395(callback);
                        break;
                }
            }
            else
            {
                callback();
            }
        }

        private void RefreshPersonnelF398(Action callback)
        {
            // New instances replace both lists, so the grid rebinds to an empty view before the
            // device answers.
            this.AllDownloadList = new List<PersonnelRecordF398>();
            this.DownloadPersonnelList = new ObservableCollection<PersonnelRecordF398>();

            List<Personnel> personnelList = new List<Personnel>();
            Dictionary<int, BaseViewNode> dic;
            // When the personnel tree has no node dictionary or no Personnel entry, personnelList
            // stays empty and every device record below is treated as new but left unchecked.
            if (PersonnelTreeHelper.Single.AllNodeDic != null &&
                  PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out dic))
                personnelList = dic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
            string ip = this.DevObj.IP;
           
            YKTCmdHelper.Cmd0xF3980008(ip, (resultCode, resultPersonnelList) =>
            {
                // The expander callback runs as soon as the reply arrives, before the records are
                // processed and before the summary message.
                callback();
                int downloadCount = 0;
                if (resultPersonnelList != null && resultPersonnelList.Count > 0)
                {
                    foreach (PersonnelInfo tmp in resultPersonnelList)
                    {
                        PersonnelRecordF398 record = PersonnelRecordF398.Create(tmp);
                        record.IsDownload = true;
                        if (personnelList.Count > 0)
                        {
                            Personnel findPersonnel = personnelList.Find(c => c.FaceID == record.ID);
                            // Find has already matched on FaceID, so this is true exactly when no
                            // tree person carries the record's ID. Such records are new to the
                            // local tree and get pre-checked for importing.
                            record.IsDownload = findPersonnel == null || findPersonnel.FaceID != record.ID;
                            if (record.IsDownload)
                                record.IsChecked = true;
                        }
                        AllDownloadList.Add(record);
                    }
                    // Applies the same filter as the DisplayOnlyDownload change callback, because
                    // that callback does not run when the list is rebuilt here.
                    if (DisplayOnlyDownload)
                    {
                        AllDownloadList.ForEach(c =>
                        {
                            if (c.IsDownload)
                                DownloadPersonnelList.Add(c);
                        });
                    }
                    else
                    {
                        AllDownloadList.ForEach(c =>
                            {
                                DownloadPersonnelList.Add(c);
                            });
                    }
                    downloadCount = AllDownloadList.Count(c => c.IsDownload);
                }
                // The summary shows the number of records the device returned and how many of them
                // are new. A null list gives 0 for both, and the result code itself is not shown.
                int resultCount = resultPersonnelList != null ? resultPersonnelList.Count : 0;
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key540),resultCount,downloadCount));
            });
        }

        /// <summary>
        /// Starts the paged read at offset 0 with a full page size. AllDownloadList is filled page
        /// by page, so the new-record count is taken from it once the last page, or a failure, ends
        /// the chain.
        /// </summary>
        private void RefreshPersonnelF395(Action callback)
        {
            this.AllDownloadList = new List<PersonnelRecordF398>();
            this.DownloadPersonnelList = new ObservableCollection<PersonnelRecordF398>();

            List<Personnel> personnelList = new List<Personnel>();
            Dictionary<int, BaseViewNode> dic;
            if (PersonnelTreeHelper.Single.AllNodeDic != null &&
                  PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out dic))
                personnelList = dic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();
            int allRefreshCount = 0;
            int offset = 0;

            GetPersonnelF395(personnelList, GET_PERSONNEL_COUNT, offset, allRefreshCount, (resultCount)=>
            {
                callback();
                int downloadCount = 0;
                downloadCount = AllDownloadList.Count(c => c.IsDownload);
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key540), resultCount, downloadCount));
            });
        }

        /// <summary>
        /// Reads one page and calls itself for the next, accumulating the received count in
        /// allRefreshCount, which is passed by value through each call. finishAction runs exactly
        /// once, at the end of the chain. Records are added to the view as each page arrives.
        /// </summary>
        private void GetPersonnelF395(List<Personnel> personnelList,int count, int offset,int allRefreshCount,Action<int> finishAction)
        {
            string ip = DevObj.IP;
            YKTCmdHelper.Cmd0xF398001A(ip, count, offset, (resultCode, total_number, tmpOffset, person_number, resultPersonnelList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (resultPersonnelList != null && resultPersonnelList.Count > 0)
                    {
                        foreach (PersonnelInfo tmp in resultPersonnelList)
                        {
                            PersonnelRecordF398 record = PersonnelRecordF398.Create(tmp);
                            record.IsDownload = true;
                            if (personnelList.Count > 0)
                            {
                                // Same matching rule as the single-reply refresh: a record counts
                                // as new when no tree person has its FaceID, and only then is it
                                // pre-checked.
                                Personnel findPersonnel = personnelList.Find(c => c.FaceID == record.ID);
                                record.IsDownload = findPersonnel == null || findPersonnel.FaceID != record.ID;
                                if (record.IsDownload)
                                    record.IsChecked = true;
                            }
                            if (DisplayOnlyDownload)
                            {
                                if (record.IsDownload)
                                    DownloadPersonnelList.Add(record);
                            }
                            else
                            {
                                DownloadPersonnelList.Add(record);
                            }
                            // Scrolls the grid to each record as it arrives. When the record was
                            // filtered out of the view, the call finds nothing to show.
                            downloadGrid.ScrollIntoView(record);

                            AllDownloadList.Add(record);
                        }
                        allRefreshCount += resultPersonnelList.Count;
                    }
                    // Example with 120 people: offset 0 and count 50 leave 70, so the next request
                    // is 50 at offset 50. That leaves 20, so the next is 20 at offset 100. That
                    // leaves 0 and the chain finishes with 120.
                    int leaveCount = total_number - offset - count;

                    int getCount = leaveCount > GET_PERSONNEL_COUNT ? GET_PERSONNEL_COUNT : leaveCount;
                    if (leaveCount > 0)
                    {
                        GetPersonnelF395(personnelList, getCount, offset + GET_PERSONNEL_COUNT, allRefreshCount, finishAction);
                    }
                    else
                    {
                        finishAction(allRefreshCount);
                    }
                }
                else if(resultCode== YKTResultCode.DevBusy)
                {
                    GetPersonnelF395(personnelList, count, offset, allRefreshCount, finishAction);                 
                }
                else
                {
                    // Any other error ends the chain and reports only the records received so far.
                    finishAction(allRefreshCount);
                }
            });
        }
        #endregion

        #region 下发人员
        /// <summary>
        /// Imports the checked device records into the local personnel tree one at a time. Each
        /// full record is fetched with Cmd0xF3980007, then either a new tree person is created or
        /// the person with the same FaceID is updated and saved. Each row's ResultCode shows its
        /// outcome, and a summary reports the checked count and the successes.
        /// </summary>
        private void DownloadPersonnel(Action callback)
        {
            if (this.DevObj != null)
            {
                if (this.DownloadPersonnelList != null && this.DownloadPersonnelList.Count > 0)
                {
                    Dictionary<int, BaseViewNode> dic;
                    if (this.DownloadPersonnelList.ToList().Count(c => c.IsChecked) > 0)
                    {
                        List<Personnel> personnelList = new List<Personnel>();
                        if (PersonnelTreeHelper.Single.AllNodeDic != null &&
                             PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out dic))
                            personnelList = dic.Values.ToList().Select(c => c.ObjectInfo as Personnel).ToList();

                        this.DownloadPersonnelList.ToList().ForEach(c =>
                        {
                            // Every row in the view, checked or not, is first set to
                            // (YKTResultCode)(-1), so rows the run never touches keep that value
                            // rather than a result from an earlier run.
                            c.ResultCode = (YKTResultCode)(-1);
                        });
                        List<PersonnelRecordF398> recordList = this.DownloadPersonnelList.ToList().FindAll(c => c.IsChecked).ToList();
                        int succeedCount = 0;
                        // AsynForeachList moves to the next record only when nextAction runs, so
                        // each branch below must call it exactly once or the loop and the final
                        // summary would stall.
                        CommFunction.AsynForeachList(recordList, (tmpItem, nextAction) =>
                        {
                            string ip = this.DevObj.IP;
                            YKTCmdHelper.Cmd0xF3980007(ip, tmpItem.ID, (resultCode,resultPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    PersonnelRecordF398 updatePersonnelRecord = PersonnelRecordF398.Create(resultPersonnel);
                                    this.downloadGrid.ScrollIntoView(tmpItem);
                                    Personnel findPersonnel = personnelList.Find(c => c.FaceID == tmpItem.ID);
                                    // No tree person has this FaceID, so a new personnel object is
                                    // created from the fetched data. The return below keeps the
                                    // later update path and the second nextAction from running.
                                    if (findPersonnel == null)
                                    {
                                        Personnel newPersonnel = updatePersonnelRecord.CreatePersonnel();
                                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode3, newObj) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                            {
                                                succeedCount++;
                                            }
                                            tmpItem.ResultCode = resultCode3;
                                            nextAction();
                                        });
                                        return;
                                    }
                                    // Copies the fetched data onto the existing tree person before
                                    // Cmd0x0005 saves it.
                                    updatePersonnelRecord.UpdateToPersonnel(findPersonnel);

                                    YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode2) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                        {
                                            succeedCount++;
                                        }
                                        tmpItem.ResultCode = resultCode2;
                                        nextAction();
                                    }, new[] { findPersonnel });
                                    return;
                                }
                                // A failed fetch records the device result code on the row and
                                // moves on without touching the tree.
                                tmpItem.ResultCode = resultCode;
                                nextAction();


                            });
                        }, () =>
                        {
                            callback();
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key542), recordList.Count, succeedCount));
                        });
                        return;
                    }
                }
                // Reached when the view is empty or nothing in it is checked. Both cases run the
                // callback and show the same message.
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key543));
            }
            else
            {
                callback();
            }
        }
        private void UploadPersonnel(Action callback)
        {
        }
        #endregion

        #region 访客卡配置
        /// <summary>
        /// 下载访客配置
        /// </summary>
        /// <param name="callback"></param>
        private void DownloadVisitorConfig(Action callback)
        {
            // Reads the visitor card settings into VisitorCard and SelectedVisitorType. On failure
            // both keep their current values. The callback runs after the message in either case.
            if (this.DevObj != null)
            {
                string ip = DevObj.IP;
                YKTCmdHelper.Cmd0xF3980017(ip, (resultCode,visitorConfig) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        this.VisitorCard = visitorConfig.passValue;
                        this.SelectedVisitorType = visitorConfig.passType;
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2561));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2562), LanguageManager.GetString(resultCode)));
                    }
                    callback();
                });
            }
            else
            {
                callback();
            }
        }
        private void UploadVisitorConfig(Action callback)
        {
            // Sends the current VisitorCard and SelectedVisitorType as they are. Nothing here
            // validates the card value.
            if (this.DevObj != null)
            {
                VisitorConfig config = new VisitorConfig();
                config.passValue = this.VisitorCard;
                config.passType = this.SelectedVisitorType;
                string ip = DevObj.IP;
                YKTCmdHelper.Cmd0xF3980016(ip,config,(resultCode)=>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2563));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2564), LanguageManager.GetString(resultCode)));
                    }
                    callback();
                });
            }
            else
            {
                callback();
            }
        }
        #endregion
        #region 删除选中人员
        /// <summary>
        /// Deletes the checked rows from the device. The work is wrapped in processAction, which
        /// takes a device and a result callback, so the same code serves the focused device and the
        /// batch dialog. Outside batch mode the rows are removed locally, the stored device object
        /// is saved, and then the result is reported.
        /// </summary>
        private void btnDeletePersonnel_Click(object sender, RoutedEventArgs e)
        {
            if (this.DownloadPersonnelList != null && this.DownloadPersonnelList.Count > 0)
            {
                // Rows with a blank ID are left out here: an F398 given an empty ID list deletes
                // every person, so checked rows that all lack an ID count as nothing checked.
                var chkList = this.DownloadPersonnelList.ToList().FindAll(c => c.IsChecked && !string.IsNullOrWhiteSpace(c.ID));
                if (chkList.Count > 0)
                {

                    // processAction captures chkList from the click, and the ID list is rebuilt
                    // for each device it is run on, so every device in a batch gets the same IDs.
                    Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                   {
                       if (device != null)
                       {
                           List<string> ids = new List<string>();
                           chkList.ForEach(c =>
                           {
                               if (!string.IsNullOrWhiteSpace(c.ID))
                                   ids.Add(c.ID);
                           });
                           // Both sides are compared as int because device.ObjectType is read
                           // through the MJNetDevice type. F398 deletes all IDs in one request,
                           // and other types use the V2 command, which reports IDs one at a time.
                           if ((int)device.ObjectType == (int)ObjectType.F398)
                           {                  
                               YKTCmdHelper.Cmd0xF3980009(device.IP,ids,
                               (resultCode) =>
                               {
                                   if (Mode != TreeMode.Batches)
                                   {
                                       if (YKTResultCodeHelper.IsOK(resultCode))
                                       {
                                           // On success each deleted ID is removed from both the
                                           // download view and the already-uploaded list, so
                                           // neither keeps a row the device no longer has.
                                           foreach (var item in ids)
                                           {
                                               int index = this.DownloadPersonnelList.ToList().FindIndex(c => c.ID == item);
                                               if (index != -1)
                                               {
                                                   this.DownloadPersonnelList.RemoveAt(index);
                                               }
                                               int uindex = this.AlreadyUploadPersonnelList.ToList().FindIndex(c => c.ID == item);
                                               if (uindex != -1)
                                               {
                                                   this.AlreadyUploadPersonnelList.RemoveAt(uindex);
                                               }
                                           }
                                       }
                                       // The stored object is saved whatever the delete result
                                       // was. The caller is given the delete result, not the save
                                       // result.
                                       FillParams(device as F398CommDevice, (rCode) =>
                                       {
                                           resultAction(resultCode);
                                       });
                                   }
                                   else
                                   {
                                       resultAction(resultCode);
                                   }
                               });
                           }
                          
                           else
                           {                 
                               YKTCmdHelper.Cmd0xF3980009V2(device.IP, ids,
                              (resultCode, isFinish, resultID) =>
                              {
                                  if (Mode != TreeMode.Batches)
                                  {
                                      // The V2 reply comes once per deleted ID with isFinish
                                      // false, then once more with isFinish true. Only the per-ID
                                      // replies that succeeded remove rows.
                                      if (YKTResultCodeHelper.IsOK(resultCode) && !isFinish)
                                      {
                                          int index = this.DownloadPersonnelList.ToList().FindIndex(c => c.ID == resultID);
                                          if (index != -1)
                                          {
                                              this.DownloadPersonnelList.RemoveAt(index);
                                          }
                                          int uindex = this.AlreadyUploadPersonnelList.ToList().FindIndex(c => c.ID == resultID);
                                          if (uindex != -1)
                                          {
                                              this.AlreadyUploadPersonnelList.RemoveAt(uindex);
                                          }
                                      }
                                      // The final reply saves the stored object and reports the
                                      // result code carried by that final reply.
                                      if (isFinish)
                                      {
                                          FillParams(device as F398CommDevice, (rCode) =>
                                          {
                                              resultAction(resultCode);
                                          });
                                      }
                                  }
                                  else
                                  {
                                      // In batch mode only the final reply is passed on, so the
                                      // batch dialog gets one result per device.
                                      if (isFinish)
                                      {
                                          resultAction(resultCode);
                                      }
                                  }
                               });
                           }
                       }
                       else
                       {
                           resultAction(YKTResultCode.ParamsError);
                       }
                   };

                    // Outside batch mode the user confirms first, and the focused device is
                    // processed with a success or failure message.
                    if (this.Mode != TreeMode.Batches)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2523), MessageBoxButtons.OKCancel,
                         (dialogResult) =>
                         {
                             if (dialogResult == DialogResultEx.OK)
                             {
                                 processAction(this.DevObj, (resultCode) =>
                                 {
                                     if (YKTResultCodeHelper.IsOK(resultCode))
                                     {
                                         MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2524));
                                     }
                                     else
                                     {
                                         MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2525),LanguageManager.GetString(resultCode)));
                                     }
                                 });
                             }
                         });
                    }
                    else
                    {
                        // In batch mode processAction is handed to BatchDeviceParamsDialog, and
                        // the local lists stay untouched because processAction skips them in that
                        // mode.
                        BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                        dialog.ShowDialog();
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
        #endregion

        #region 删除全部人员
        /// <summary>
        /// Deletes every person from the device by sending an empty ID list, for every device type.
        /// Outside batch mode a success clears both local lists, the stored device object is saved,
        /// and then the result is reported.
        /// </summary>
        private void btnDeleteAllPersonnel_Click(object sender, RoutedEventArgs e)
        {

            Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
              {
                  if (device != null)
                  {
                      List<string> ids = new List<string>();
                      YKTCmdHelper.Cmd0xF3980009(device.IP, ids, (resultCode) =>
                      {
                          if (Mode != TreeMode.Batches)
                          {
                              if (YKTResultCodeHelper.IsOK(resultCode))
                              {
                                  // Clears only the view and the already-uploaded list.
                                  // AllDownloadList keeps its records, so a later search or filter
                                  // change can show them again.
                                  this.DownloadPersonnelList.Clear();
                                  this.AlreadyUploadPersonnelList.Clear();
                              }
                              FillParams(device as F398CommDevice, (rCode) =>
                                 {
                                     resultAction(resultCode);
                                 });

                          }
                          else
                          {
                              resultAction(resultCode);
                          }

                      });


                  }
                  else
                  {
                      resultAction(YKTResultCode.ParamsError);
                  }
              };

            // Same confirm-or-batch split as the selected-personnel delete, using its own
            // confirmation and result texts.
            if (Mode != TreeMode.Batches)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2527), MessageBoxButtons.OKCancel,
                 (dialogResult) =>
                 {
                     if (dialogResult == DialogResultEx.OK)
                     {
                         processAction(this.DevObj, (resultCode) =>
                         {
                             if (YKTResultCodeHelper.IsOK(resultCode))
                             {
                                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2528));
                             }
                             else
                             {
                                 MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2529),LanguageManager.GetString(resultCode)));
                             }
                         });
                     }
                 });
            }
            else
            {
                BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                dialog.ShowDialog();
            }
        }
        #endregion

        #region 选中下载人员
        /// <summary>
        /// Captures the select-all check box of the download grid so chk_Per_Checked can update it
        /// later.
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as CheckBox;
        }

        private void chk_AllPer_Checked(object sender, RoutedEventArgs e)
        {
            // ToList takes a copy, so the collection is not enumerated while items change. Only
            // rows in the current view are checked, not filtered-out rows in AllDownloadList.
            this.DownloadPersonnelList.ToList().ForEach(c =>
            {
                c.IsChecked = true;
            });

        }

        private void chk_AllPer_UnChecked(object sender, RoutedEventArgs e)
        {
            this.DownloadPersonnelList.ToList().ForEach(c =>
           {
               c.IsChecked = false;
           });
        }

        /// <summary>
        /// Keeps the select-all box in step with the rows. Setting it raises its own Checked or
        /// Unchecked handler, which re-applies the same state to every row.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            // Example with three rows: three checked sets the box, none checked clears it, and two
            // checked leaves it as it was.
            if (this.DownloadPersonnelList.ToList().Count(c => c.IsChecked) == this.DownloadPersonnelList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (this.DownloadPersonnelList.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }
        #endregion
        #region 选中已上传人员
        /// <summary>
        /// Same pattern as the download grid, applied to the already-uploaded grid and its
        /// select-all box.
        /// </summary>
        private void CheckBox_Loaded3(object sender, RoutedEventArgs e)
        {
            PerChkBox3 = sender as CheckBox;
        }

        private void chk_AllPer_Checked3(object sender, RoutedEventArgs e)
        {
            this.AlreadyUploadPersonnelList.ToList().ForEach(c =>
            {
                c.IsChecked = true;
            });

        }

        private void chk_AllPer_UnChecked3(object sender, RoutedEventArgs e)
        {
            this.AlreadyUploadPersonnelList.ToList().ForEach(c =>
           {
               c.IsChecked = false;
           });
        }

        /// <summary>
        /// Example with four rows: four checked sets PerChkBox3, none clears it, and a partial
        /// selection leaves its state unchanged.
        /// </summary>
        private void chk_Per_Checked3(object sender, RoutedEventArgs e)
        {
            if (this.AlreadyUploadPersonnelList.ToList().Count(c => c.IsChecked) == this.AlreadyUploadPersonnelList.Count)
            {
                PerChkBox3.IsChecked = true;
            }
            else if (this.AlreadyUploadPersonnelList.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox3.IsChecked = false;
            }
        }
        #endregion

        #region 选择人员下发列表
        /// <summary>
        /// Turns each person picked in the tree dialog into an upload record, applying the current
        /// authorization settings, and adds it unless a record with the same ID is already listed.
        /// </summary>
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        foreach (var nodeRecord in dialog.SelectedTreeNodeList)
                        {
                            var record = PersonnelRecordF398.CreatePersonnelF398(nodeRecord.Node.ObjectInfo as Personnel,
                                this.UseBeginTime, this.AuthorizeBeginTime, this.UseEndTime, this.AuthorizeEndTime, this.UsePassCount, this.PassCount, this.UseVisitor);
                            // The duplicate check compares against the id field of the freshly
                            // built record. A person picked twice keeps the settings from the
                            // first pick.
                            var findItem = this.UploadPersonnelList.ToList().Find(c => c.ID == record.id);
                            if (findItem == null)
                            {
                                var newItem = PersonnelRecordF398.Create(record);
                                this.UploadPersonnelList.Add(newItem);
                            }
                        }
                    }
                }
            });
        }
        #endregion
        #region 校准时间
        /// <summary>
        /// Sends the local time to the focused device after confirmation. On success the clock and
        /// both displayed times restart from the time the reply arrived, not from the time that was
        /// sent.
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DevObj == null)
                return;
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key232), MessageBoxButtons.OKCancel, (dialogResultEx) =>
                 {
                     if (dialogResultEx == DialogResultEx.OK)
                     {
                         // The IP is read after confirmation, so the command goes to whichever
                         // device has focus when the user confirms.
                         string ip = this.DevObj.IP;
                         DateTime currTime = DateTime.Now;
                         YKTCmdHelper.Cmd0xF3980004(ip, currTime, (resultCode) =>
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
        #endregion

        #region 重置找头
        /// <summary>
        /// Sends Cmd0xF398000E to the focused device after confirmation and reports the result. No
        /// local state changes.
        /// </summary>
        private void btnResetStart_Click(object sender, RoutedEventArgs e)
        {
            if (this.DevObj == null)
            {
                return;
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2506), MessageBoxButtons.OKCancel
              , (dialogResultEx) =>
              {
                  if (dialogResultEx == DialogResultEx.OK)
                  {
                      string ip = this.DevObj.IP;

                      YKTCmdHelper.Cmd0xF398000E(ip, (resultCode) =>
                      {
                          if (YKTResultCodeHelper.IsOK(resultCode))
                          {
                              MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2507));
                          }
                          else
                          {
                              MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2508),LanguageManager.GetString(resultCode)));
                          }
                      });
                  }
              });
        }
        #endregion

        #region  新增补光时间
        /// <summary>
        /// Adds one interval row while there are fewer than FILLLIGHT_TIME_COUNT rows. For F398
        /// every new row gets the Comm_Key2598 label. Other types label the first row with
        /// Comm_Key2597 and later rows with Comm_Key2598. DevObj must be non-null here.
        /// </summary>
        private void btnAddFillLightTime_Click(object sender, RoutedEventArgs e)
        {
            if (this.FillLightTimesList.Count < FILLLIGHT_TIME_COUNT )
            {
                if(this.DevObj.ObjectType== ObjectType.F398)
                {
                    this.FillLightTimesList.Add(new FillLightTimeRecord(LanguageManager.GetString(CommKey.Comm_Key2598)));
                    return;
                }
                string name = this.FillLightTimesList.Count == 0 ? LanguageManager.GetString(CommKey.Comm_Key2597) : LanguageManager.GetString(CommKey.Comm_Key2598);
                this.FillLightTimesList.Add(new FillLightTimeRecord(name));
            }
            else
            {
                // Shown once four rows exist, so a fifth interval can only be added after the list
                // is cleared.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2505));
            }
        }
        #endregion
        #region  右键菜单设置
        /// <summary>
        /// Builds a fresh context menu on every right-button press and attaches it to devTimeGrid.
        /// Its single item clears every interval row, not only the one clicked.
        /// </summary>
        private void deviceInfoGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContextMenu m = null;
            m = new ContextMenu();
            MenuItem deleteMenuItem = null;
            deleteMenuItem = new MenuItem();
            deleteMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);//"删除"
            deleteMenuItem.Click += (o, ex) =>
            {
                this.FillLightTimesList.Clear();
            };
            m.Items.Add(deleteMenuItem);

            this.devTimeGrid.ContextMenu = m;
        }
        #endregion

        #region 设置设备信息
        /// <summary>
        /// Builds the network and system settings packet, checks the three addresses, refuses an
        /// address that already answers a ping, and sends the packet after confirmation. On success
        /// the stored device object takes the new name and addresses and is saved.
        /// </summary>
        private void btnSetF395SysInfo_Click(object sender, RoutedEventArgs e)
        {
            var m_SetNetInfo = new SetNetInfo();
          
            // Each flag is 1 when at least one checked row carries that tag and 0 otherwise.
            m_SetNetInfo.data.config.dev_reset = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.Rest && c.IsChecked) != null ? 1 : 0;
            m_SetNetInfo.data.config.prevent_demolition = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.PreventDemoliti && c.IsChecked) != null ? 1 : 0;
            m_SetNetInfo.data.config.fire_alarm = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.Fire && c.IsChecked) != null ? 1 : 0;
            m_SetNetInfo.data.config.check_lock = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.CheckLock && c.IsChecked) != null ? 1 : 0;
            m_SetNetInfo.data.config.stranger_alarm = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.StrangerAlarm && c.IsChecked) != null ? 1 : 0;
            m_SetNetInfo.data.config.rtsp_enable = this.F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.RTSP && c.IsChecked) != null ? 1 : 0;
            // The server address, port and autogetip value are fixed values, not taken from the
            // UI.
            m_SetNetInfo.data.config.server_ip = "203.0.113.10";
            m_SetNetInfo.data.config.server_port = 1600;
            m_SetNetInfo.data.config.autogetip = 0;

            // The untrimmed text goes into the packet, while the checks below trim before parsing,
            // so surrounding spaces pass the check and are still sent.
            m_SetNetInfo.data.config.ip = this.DeviceIP;
            m_SetNetInfo.data.config.netmask = this.DeviceSubNetMask;
            m_SetNetInfo.data.config.gateway = this.DeviceGateway;

            IPAddress ip;
            // IPAddress.TryParse also accepts short forms, such as a single number read as a full
            // address. This check only rejects text that is not an address at all.
            if (!IPAddress.TryParse(this.DeviceIP.Trim(), out ip))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2590));
                return;
            }
            IPAddress mask;
            if (!IPAddress.TryParse(this.DeviceSubNetMask.Trim(), out mask))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2591));
                return;
            }
            IPAddress gateway;
            if (!IPAddress.TryParse(this.DeviceGateway.Trim(), out gateway))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2592));
                return;
            }

            // Applies only when the address is being changed. A new address that already answers a
            // ping belongs to some other host, so the settings are not sent.
            if (this.DevObj.IP != this.DeviceIP && NetHelper.Ping(this.DeviceIP))
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key708), this.DeviceIP));
                return;
            }

            if (!string.IsNullOrWhiteSpace(this.DeviceName))
            {
                m_SetNetInfo.data.config.dev_name = this.DeviceName;
            }
            else
            {
                // A blank name is sent as a single space instead of an empty string.
                m_SetNetInfo.data.config.dev_name = " ";
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2588),MessageBoxButtons.OKCancel
                ,(dialogResult)=>
                {
                    if(dialogResult==DialogResultEx.OK)
                    {
                        string devIp = this.DevObj.IP;
                        YKTCmdHelper.Cmd0xF3980018(devIp, m_SetNetInfo,(resultCode)=>
                          {
                              if(YKTResultCodeHelper.IsOK(resultCode))
                              {
                                  // After a reset the device no longer holds the uploaded
                                  // personnel, so the mirror list is cleared before FillParams
                                  // writes it into the stored object.
                                  if (m_SetNetInfo.data.config.dev_reset == 1)
                                  {
                                      this.AlreadyUploadPersonnelList.Clear();
                                  }
                                  this.DevObj.DeviceName = this.DeviceName;
                                  // The stored object switches to the new address, so later
                                  // DevObj.IP reads send to the new address.
                                  this.DevObj.IP = this.DeviceIP;
                                  this.DevObj.SubMask = this.DeviceSubNetMask;
                                  this.DevObj.Gateway = this.DeviceGateway;
                                  FillParams(DevObj, (resultCode2) => 
                                  {
                                      MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2581)));
                                  });
                              }
                              else
                              {
                                  // A BLIPSettingError gets its own message, and every other
                                  // failure uses the general one.
                                  if(resultCode== YKTResultCode.BLIPSettingError)
                                  {
                                      MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2587),LanguageManager.GetString(resultCode)));
                                  }
                                  else
                                  {
                                      MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2582),LanguageManager.GetString(resultCode)));
                                  }
                              }
                          });
                    }
                });
        }
        #endregion

        #region 发送语言包
        /// <summary>
        /// Sends the selected language package to the focused device after confirmation. The
        /// SetLanguageInfo is built before the dialog, so changing the selection while the dialog
        /// is open has no effect.
        /// </summary>
        private void btnSetF395Language_Click(object sender, RoutedEventArgs e)
        {

            var m_SetLanguageInfo = new SetLanguageInfo(this.SelectedLanguage);
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2589), MessageBoxButtons.OKCancel
            , (dialogResult2) =>
              {
                  if (dialogResult2 == DialogResultEx.OK)
                  {
                      string ip = this.DevObj.IP;
                      YKTCmdHelper.Cmd0xF3980019(ip, m_SetLanguageInfo, (resultCode) =>
                       {
                           if (YKTResultCodeHelper.IsOK(resultCode))
                           {
                               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2583));
                           }
                           else
                           {
                               MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2584), LanguageManager.GetString(resultCode)));
                           }
                       });
                  }
              });
        }
        #endregion
        #region 删除选中已上传人员
        /// <summary>
        /// Deletes the checked already-uploaded people one ID per request, in sequence. Each
        /// success removes the row, and failures are skipped without stopping the loop. Outside
        /// batch mode the stored object is then saved and a message is shown.
        /// </summary>
        private void btnDeleteAlreadyPersonnel_Click(object sender, RoutedEventArgs e)
        {

            if (this.AlreadyUploadPersonnelList != null && this.AlreadyUploadPersonnelList.Count > 0)
            {
                var chkList = this.AlreadyUploadPersonnelList.ToList().FindAll(c => c.IsChecked);
                if (chkList.Count > 0)
                {
                    Action<MJNetDevice, Action<YKTResultCode>> processAction = (device, resultAction) =>
                    {
                        if (device != null)
                        {
                            CommFunction.AsynForeachList(chkList, (item, nextAction) =>
                            {
                                string ip = device.IP;
                                List<string> ids = new List<string>();
                                // Each request carries a one-element list, so the
                                // delete-everything behaviour of an empty list cannot be triggered
                                // here.
                                ids.Add(item.ID);

                                YKTCmdHelper.Cmd0xF3980009(ip, ids, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        int itemIndex = this.AlreadyUploadPersonnelList.ToList().FindIndex(c => c.ID == item.ID);
                                        if (itemIndex != -1)
                                        {
                                            this.AlreadyUploadPersonnelList.RemoveAt(itemIndex);
                                        }
                                    }
                                    nextAction();
                                });
                            }, () =>
                            {
                                // The loop always reports code 0, whatever the individual results
                                // were. Per-item failures show only as rows left in the list.
                                resultAction(0);
                            });
                        }
                        else
                        {
                            resultAction(YKTResultCode.ParamsError);
                        }
                    };

                    if (this.Mode != TreeMode.Batches)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2523), MessageBoxButtons.OKCancel,
                            (dialogResult) =>
                            {
                                if (dialogResult == DialogResultEx.OK)
                                {
                                    processAction(DevObj, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode))
                                        {
                                            FillParams(this.DevObj, (resultCode2) =>
                                            {
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2524));
                                            });
                                        }
                                        else
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2525), LanguageManager.GetString(resultCode)));
                                        }
                                    });
                                }
                            });
                    }
                    else
                    {
                        BatchDeviceParamsDialog dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
                        dialog.ShowDialog();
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
        #endregion
        #region 刷新参数
        /// <summary>
        /// Saves the current UI values into the stored device object through FillParams and shows a
        /// message when the save call answers. Nothing is sent to the device.
        /// </summary>
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {           
           if(DevObj!=null)
            {           
                FillParams(DevObj, (resultCode2) =>
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                });
            }
        }
        #endregion
        #region 查询人员
        /// <summary>
        /// Rebuilds the view from AllDownloadList. Non-blank search text matches names with a
        /// case-sensitive substring test and ignores DisplayOnlyDownload. Blank text restores the
        /// normal view and honours that filter.
        /// </summary>
        private void btnSearchPersonnel_Click(object sender, RoutedEventArgs e)
        {
            if (AllDownloadList != null && AllDownloadList.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(this.SearchName))
                {
                    this.DownloadPersonnelList.Clear();
                    foreach (var record in this.AllDownloadList)
                    {
                        if (record.Name.Contains(this.SearchName.Trim()))
                        {
                            this.DownloadPersonnelList.Add(record);
                        }
                    }
                }
                else
                {
                    this.DownloadPersonnelList.Clear();
                    if (DisplayOnlyDownload)
                    {
                        foreach (var record in this.AllDownloadList)
                        {
                            if (record.IsDownload)
                            {
                                this.DownloadPersonnelList.Add(record);
                            }
                        }
                    }
                    else
                    {
                        foreach (var record in this.AllDownloadList)
                        {
                                this.DownloadPersonnelList.Add(record);
                        }
                    }
                }

            }
        }
        #endregion
        #region 采集配置
        /// <summary>
        /// Sends the two capture flags with an empty photo string. On success the values are saved
        /// into the stored device object. The failure text is the message joined to the result
        /// code's text.
        /// </summary>
        private void btnSetCapture_Click(object sender, RoutedEventArgs e)
        {
            if (DevObj != null)
            {
                string ip = this.DevObj.IP;
                bool usePhoto = this.UseCaptureHead;
                bool useRetainUploaded = this.UseOfflineRecord;
                string tmpPhoto = "";
                YKTCmdHelper.Cmd0xF398000C(ip, usePhoto, useRetainUploaded, tmpPhoto, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        FillParams(DevObj, (resultCode2) =>
                          {
                              MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key557));
                          });
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key558) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }
        #endregion


        /// <summary>
        /// Copies every UI field into the device object, rebuilds its interval list and
        /// uploaded-personnel dictionary, then saves it through Cmd0x0005. resultAction receives
        /// the save result when given. A null device returns at once without calling resultAction.
        /// </summary>
        private void FillParams(F398CommDevice device, Action<YKTResultCode> resultAction = null)
        {
            if (device == null)
                return;
            // Both collections are cleared before refilling, so rows removed in the UI do not
            // remain in the stored object.
            device.FillLightTimes.Clear();
            device.UploadPersonnelIDDic.Clear();

            device.CameraDetectType = SelectedCameraDetectType;
            device.FaceFeaturePairNumber = FaceFeaturePairNumber;
            device.FsaceFeaturePairSuccessOrFailWaitTime = FsaceFeaturePairSuccessOrFailWaitTime;
            device.OpenDoorValid = SelectedOpenDoorValid;
            device.OpenDoorContinueTime = OpenDoorContinueTime;
            device.OpenDoorType = SelectedDoorType;
            device.IdCardFaceFeaturePairNumber = IdCardFaceFeaturePairNumber;
            device.AppWelcomeMsg = AppWelcomeMsg;
            device.DeviceSoundSize = DeviceSoundSize;
            device.DeviceDefendTime = this.DeviceDefendTime.TimeOfDay;

            device.TipsPairFail = TipsPairFail;
            device.PicQualityRate = PicQualityRate;
            device.BeginRecoDistance = BeginRecoDistance;
            device.PairSuccessOpenDoor = SelectedOpenDoor;
            device.DeviceName = DeviceName;

            device.AccessSignType = SelectedAccessSignType;

            device.UseCaptureHead = UseCaptureHead;
            device.UseOfflineRecord = UseOfflineRecord;
            if (!string.IsNullOrWhiteSpace(DeviceName))
                device.Name = DeviceName;
            // Example with rows A, B and C: LowPowerTime becomes A and FillLightTimes becomes B
            // and C. With one or zero rows FillLightTimes stays empty and LowPowerTime keeps its
            // old value.
            if (FillLightTimesList.Count > 1)
            {
                for (int i = 1; i < FillLightTimesList.Count; i++)
                {
                    device.FillLightTimes.Add(new F398TimeInterval(FillLightTimesList[i].BeginTime.TimeOfDay, FillLightTimesList[i].EndTime.TimeOfDay));
                }
                device.LowPowerTime = new F398TimeInterval(FillLightTimesList[0].BeginTime.TimeOfDay, FillLightTimesList[0].EndTime.TimeOfDay);
            }
            // Duplicate IDs in the list are stored once, from the first record with that ID.
            foreach (PersonnelRecordF398 record in this.AlreadyUploadPersonnelList)
            {
                if (!device.UploadPersonnelIDDic.ContainsKey(record.ID))
                {
                    PersonnelInfo personnelObj = record.ConvertToPersonnelInfo(false);
                    device.UploadPersonnelIDDic.Add(record.ID, personnelObj);
                }

            }
            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
            {
                if (resultAction != null)
                {
                    resultAction(resultCode);
                }
            }, device);
        }



        /// <summary>
        /// Copies the stored device object into the UI fields and lists, filling defaults for a
        /// blank subnet mask and a blank gateway. Both lists are cleared first, so nothing from the
        /// previous device remains.
        /// </summary>
        private void ParseParams(F398CommDevice device)
        {
            if (device == null)
                return;
            FillLightTimesList.Clear();
            AlreadyUploadPersonnelList.Clear();
    
            SelectedCameraDetectType = device.CameraDetectType;
            FaceFeaturePairNumber = device.FaceFeaturePairNumber;
            FsaceFeaturePairSuccessOrFailWaitTime = device.FsaceFeaturePairSuccessOrFailWaitTime;
            SelectedOpenDoorValid = device.OpenDoorValid;
            OpenDoorContinueTime = device.OpenDoorContinueTime;
            SelectedDoorType = device.OpenDoorType;
            IdCardFaceFeaturePairNumber = device.IdCardFaceFeaturePairNumber;
            AppWelcomeMsg = device.AppWelcomeMsg;
            DeviceSoundSize = device.DeviceSoundSize;
            TipsPairFail = device.TipsPairFail;
            PicQualityRate = device.PicQualityRate;
            BeginRecoDistance = device.BeginRecoDistance;
            SelectedOpenDoor = device.PairSuccessOpenDoor;
            // The defend time is placed on today's date, and only its hours, minutes and seconds
            // carry over.
            DeviceDefendTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, device.DeviceDefendTime.Hours, device.DeviceDefendTime.Minutes, device.DeviceDefendTime.Seconds);
            DeviceName = device.DeviceName;
            DeviceIP = device.IP;
            // A blank stored mask is shown as a fixed default, so the network settings form always
            // has a parseable mask to start from.
            DeviceSubNetMask = !string.IsNullOrWhiteSpace(device.SubMask) ? device.SubMask : "255.255.255.0";
            SelectedAccessSignType = device.AccessSignType;

            UseCaptureHead = device.UseCaptureHead;
            UseOfflineRecord = device.UseOfflineRecord;
            string gateway = string.Empty;
            IPAddress ip;
            // When the stored IP parses, a fallback gateway is built by replacing its last dotted
            // part with 1, so a.b.c.d gives a.b.c.1. It is used only when no gateway is stored.
            if (IPAddress.TryParse(device.IP, out ip))
            {
                gateway = string.Format("{0}.1", this.DeviceIP.Substring(0, this.DeviceIP.LastIndexOf('.')));
            }
            DeviceGateway = !string.IsNullOrWhiteSpace(device.Gateway) ? device.Gateway : gateway;

            // The low-power interval, when stored, becomes row 0, matching the order FillParams
            // reads.
            if (device.LowPowerTime != null)
            {
                FillLightTimesList.Add(new FillLightTimeRecord(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, device.LowPowerTime.Begin.Hours, device.LowPowerTime.Begin.Minutes, device.LowPowerTime.Begin.Seconds),
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, device.LowPowerTime.End.Hours, device.LowPowerTime.End.Minutes, device.LowPowerTime.End.Seconds)));
            }
            // Only the row label depends on the device type. The type is read from the focused
            // DevObj, not from the device argument.
            if(DevObj.ObjectType== ObjectType.F398)
            {
                foreach (var item in device.FillLightTimes)
                {
                    FillLightTimesList.Add(new FillLightTimeRecord(LanguageManager.GetString(CommKey.Comm_Key2597), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, item.Begin.Hours, item.Begin.Minutes, item.Begin.Seconds),
                        new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, item.End.Hours, item.End.Minutes, item.End.Seconds)));
                }
            }
            else
            {
                foreach (var item in device.FillLightTimes)
                {
                    FillLightTimesList.Add(new FillLightTimeRecord(LanguageManager.GetString(CommKey.Comm_Key2598), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, item.Begin.Hours, item.Begin.Minutes, item.Begin.Seconds),
                        new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, item.End.Hours, item.End.Minutes, item.End.Seconds)));
                }
            }
           
            // Rebuilds the already-uploaded rows from the stored dictionary, one row per stored
            // entry.
            foreach (var pair in device.UploadPersonnelIDDic)
            {
                PersonnelRecordF398 record = PersonnelRecordF398.Create(pair.Value, false);
                AlreadyUploadPersonnelList.Add(record);
            }

        }

        /// <summary>
        /// Converts the device's reply into UI values, scaling fractions by 100 and parsing the
        /// time strings. Any exception is logged and ends the conversion, leaving fields set before
        /// the failure in place. A bad defend time fails before any field is set, but after the
        /// interval list was cleared.
        /// </summary>
        private void ParseToDeviceInfo(DeviceInfo device)
        {
            if (device == null)
                return;
            try
            {
                FillLightTimesList.Clear();
                TimeSpan deviceDefendTimeSpan = TimeSpan.Parse(device.deviceDefendTime);

                SelectedCameraDetectType = device.cameraDetectType;
                // Fractions become truncated percentages, so 0.75 shows as 75.
                FaceFeaturePairNumber = (int)(device.faceFeaturePairNumber * 100);
                FsaceFeaturePairSuccessOrFailWaitTime = (int)device.fsaceFeaturePairSuccessOrFailWaitTime;
                SelectedOpenDoorValid = device.openDoorType;
                OpenDoorContinueTime = (int)device.openDoorContinueTime;
                SelectedDoorType = device.doorType;
                IdCardFaceFeaturePairNumber = (int)(device.idCardFaceFeaturePairNumber * 100);
                AppWelcomeMsg = device.appWelcomeMsg;
                DeviceSoundSize = device.deviceSoundSize;
                TipsPairFail = device.tipsPairFail;
                PicQualityRate = (int)(device.picQualityRate * 100);
                BeginRecoDistance = (int)(device.beginRecoDistance * 100);
                SelectedOpenDoor = (OpenDoor)device.pairSuccessOpenDoor;


                // Seconds are dropped, so a defend time of 07:30:45 shows as 07:30:00.
                DeviceDefendTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, deviceDefendTimeSpan.Hours, deviceDefendTimeSpan.Minutes, 0);
                if (!string.IsNullOrWhiteSpace(device.lowPowerTimes))
                {
                    // lowPowerTimes is expected as begin-end, such as 22:00-06:00. Anything that
                    // does not split into exactly two parts adds no row.
                    string[] times = device.lowPowerTimes.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    if (times != null && times.Length == 2)
                    {
                        TimeSpan beginTime = TimeSpan.Parse(times[0]);
                        TimeSpan endTime = TimeSpan.Parse(times[1]);
                        FillLightTimesList.Add(new FillLightTimeRecord(LanguageManager.GetString(CommKey.Comm_Key2597), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, beginTime.Hours, beginTime.Minutes, beginTime.Seconds),
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, endTime.Hours, endTime.Minutes, endTime.Seconds)));
                    }
                }
                // fillLightTimes is a list of begin-end pairs separated by semicolons, such as
                // 18:30-19:00;06:00-07:00. Each well-formed pair adds one row after the low-power
                // row. A null string throws and is logged.
                string[] fillLightTimes = device.fillLightTimes.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var ti in fillLightTimes)
                {
                    string[] times = ti.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    if (times != null && times.Length == 2)
                    {
                        // An end-of-day value of 24:00 is replaced with 23:59 before parsing,
                        // because TimeSpan.Parse rejects an hour of 24.
                        if (times[0] == "24:00")
                            times[0] = "23:59";
                        if (times[1] == "24:00")
                            times[1] = "23:59";
                        TimeSpan beginTime = TimeSpan.Parse(times[0]);
                        TimeSpan endTime = TimeSpan.Parse(times[1]);
                        FillLightTimesList.Add(new FillLightTimeRecord(LanguageManager.GetString(CommKey.Comm_Key2598), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, beginTime.Hours, beginTime.Minutes, beginTime.Seconds),
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, endTime.Hours, endTime.Minutes, endTime.Seconds)));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("F398转换设备参数为UI参数异常 原因：" + ex.Message, LogLevel.Error);
            }

        }

        /// <summary>
        /// Builds the DeviceInfo sent by UploadDeviceParams from the UI fields. It returns null
        /// when any step throws, and UploadDeviceParams then sends nothing.
        /// </summary>
        private DeviceInfo ConvertToDeviceInfo()
        {
            DeviceInfo info = new DeviceInfo();
            try
            {
                string lightTimes = string.Empty;
                string lowPowerTimes = string.Empty;
                // Example rows 22:00-06:00, 18:30-19:00 and 07:05-08:00 give lowPowerTimes
                // 22:00-06:00 and fillLightTimes 18:30-19:00;07:05-08:00. Seconds are not sent,
                // and with fewer than two rows both strings stay empty.
                if (FillLightTimesList.Count > 1)
                {
                    for (int i = 1; i < FillLightTimesList.Count; i++)
                    {
                        lightTimes += string.Format("{0}:{1}-{2}:{3}", this.FillLightTimesList[i].BeginTime.TimeOfDay.Hours.ToString().PadLeft(2, '0'), this.FillLightTimesList[i].BeginTime.TimeOfDay.Minutes.ToString().PadLeft(2, '0'),
                            this.FillLightTimesList[i].EndTime.TimeOfDay.Hours.ToString().PadLeft(2, '0'), this.FillLightTimesList[i].EndTime.TimeOfDay.Minutes.ToString().PadLeft(2, '0'));
                        lightTimes += ";";
                    }
                    lowPowerTimes = string.Format("{0}:{1}-{2}:{3}", FillLightTimesList[0].BeginTime.TimeOfDay.Hours.ToString().PadLeft(2, '0'), FillLightTimesList[0].BeginTime.TimeOfDay.Minutes.ToString().PadLeft(2, '0'),
                            FillLightTimesList[0].EndTime.TimeOfDay.Hours.ToString().PadLeft(2, '0'), FillLightTimesList[0].EndTime.TimeOfDay.Minutes.ToString().PadLeft(2, '0'));
                    // Removes the trailing semicolon added after the last pair. The loop has run
                    // at least once whenever this line is reached.
                    lightTimes = lightTimes.Substring(0, lightTimes.Length - 1);
                }


                info.cameraDetectType = SelectedCameraDetectType;
                info.faceFeaturePairNumber = FaceFeaturePairNumber / 100f;
                info.faceFeaturePairNumber = FaceFeaturePairNumber / 100f;
                info.fsaceFeaturePairSuccessOrFailWaitTime = FsaceFeaturePairSuccessOrFailWaitTime;
                info.openDoorType = SelectedOpenDoorValid;
                info.openDoorContinueTime = OpenDoorContinueTime;
                info.doorType = SelectedDoorType;
                info.idCardFaceFeaturePairNumber = IdCardFaceFeaturePairNumber / 100f;
                info.appWelcomeMsg = AppWelcomeMsg;
                info.deviceSoundSize = DeviceSoundSize;
                info.tipsPairFail = TipsPairFail;
                info.picQualityRate = PicQualityRate / 100f;
                // Percentages go back to fractions, so 50 is sent as 0.5.
                info.beginRecoDistance = BeginRecoDistance / 100f;
                info.pairSuccessOpenDoor = (int)SelectedOpenDoor;
                // The defend time is sent as zero-padded hours and minutes, such as 07:30, without
                // seconds.
                info.deviceDefendTime = string.Format("{0}:{1}", DeviceDefendTime.TimeOfDay.Hours.ToString().PadLeft(2, '0'), DeviceDefendTime.TimeOfDay.Minutes.ToString().PadLeft(2, '0'));
                info.fillLightTimes = lightTimes;
                info.lowPowerTimes = lowPowerTimes;
                info.deviceName = DeviceName;
                return info;
            }
            catch (Exception ex)
            {
                Log.WriteLog("F398转换设备参数为UI参数异常 原因：" + ex.Message, LogLevel.Error);
                return null;
            }
        }
   
    }
}
