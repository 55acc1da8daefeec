/*
 * WPF control that shows and edits one access-control device's settings, reads its run state and
 * clock, and sends changes to one device or to a batch. Settings live in dependency properties
 * bound by the XAML. ParseParams copies a BHCommDevice into them, and FillParams copies them back
 * and hands the object to Cmd0x0005. Each expander's upload or download delegate asks for
 * confirmation and calls a YKTCmdHelper command. It then calls the expander's callback when the
 * user declines, when the reply arrives, or just before a batch dialog opens. Uploads wrap their
 * command in a processAction delegate, so the same code runs on one device or on each device
 * BatchDeviceParamsDialog works through. Expander visibility follows DeviceFunctionConfig, both at
 * Init and on every ConfigChanged event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Selnetix.Config;
using Selnetix.Config.Comm;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.LK.DeviceManager
{
	/// <summary>
	/// Interaction logic for BH804Control.xaml
	/// </summary>
	public partial class BH804Control : UserControl, IBindingControl
	{
		/// <summary>
		/// Sentinel password value. FillParams writes it when Password2 is blank, Init and
		/// ParseParams turn it back into an empty Password2, and btnSetDefaultPassword_Click sends
		/// it to the device.
		/// </summary>
		public const string DEFAULT_PWD = "FFFFFFFF";

		/// <summary>
		/// Backing field for ExpanderDic; stays null until ExpanderDic is first read, which happens
		/// inside FunctionConfig.
		/// </summary>
		private Dictionary<int, BaseExpander> m_ExpanderDic;

		/// <summary>
		/// Builds every list and collection before any binding or handler reads them, and wires
		/// each expander's buttons to its handler. Device values are not loaded here; Init does
		/// that later for the focused node.
		/// </summary>
		public BH804Control()
		{
			this.InitializeComponent();

			#region 初始化时段

			// One list of interval records for every TimeIntervalGroup value, so each group key
			// exists before a selection change, upload or FillParams reads the dictionary.
			// ParseParams rebuilds the same shape before filling it.
			OpenDoorTimeIntervalDic = new Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>>();
			foreach (TimeIntervalGroup timeInterval in Enum.GetValues(typeof(TimeIntervalGroup)))
			{
				OpenDoorTimeIntervalDic.Add(timeInterval, TimeIntervalBH804RecordV2.Create().ToList());
			}
			#endregion

			#region 初始化列表

			// Each combo box source comes from CommHelper.Fill for its enum. The matching Selected
			// properties keep their registered defaults until ParseParams or a download sets them.
			this.SaveRecordModeList = CommHelper.Fill<SaveRecordMode>();
			this.FireFightingAlarmList = CommHelper.Fill<FireFightingAlarmType>();
			this.BanditAlarmTypeList = CommHelper.Fill<BanditAlarmType>();
			this.DiscardAlarmTypeList = CommHelper.Fill<AlarmType>();
			this.SmogAlarmTypeList = CommHelper.Fill<SmogAlarmType>();
			this.FQHModeList = CommHelper.Fill<FQHMode>();
			this.SoundMsgTypeList = CommHelper.Fill<SoundMsgType>();
			this.BFTypeList = CommHelper.Fill<BFType>();
			this.TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();
			this.ReadCardDataValidataModeList = CommHelper.Fill<ReadCardDataValidataMode>();
			#endregion

			#region 初始化视图

			this.HolidayList = new ObservableCollection<HolidayRecordV2>();
			// Each keyboard entry's Tag is a KeyboardHeadType bit. GetKeyboardInfo and FillParams
			// OR the checked tags together, and ParseParams and DownloadOtherParamsAction test
			// them against a received mask.
			this.KeyboardList = new ObservableCollection<SwitchRecord>(SwitchRecord.CreateEmptyList());
			// Exactly four interlock entries. GetInterlockingInfo and DownloadOtherParamsAction
			// index 0 to 3 directly and depend on this count.
			this.InterlockList = new ObservableCollection<SwitchRecord>(SwitchRecord.CreateEmptyList("门", 4));
			this.PasswordList = new ObservableCollection<PasswordInfo>();
			this.SoundRecordList = new ObservableCollection<SoundRecord>();
			// Sound records come from the shared speech-sound config. When that list is null or
			// empty, SoundRecordList stays empty, downloaded switches are ignored, and
			// GetSpeechSoundsInfo sends an empty list.
			var tmpSoundList = SpeechSoundsConfig.Single.SoundsInfoList;
			if (tmpSoundList != null && tmpSoundList.Count > 0)
			{
				foreach (var item in tmpSoundList)
				{
					this.SoundRecordList.Add(SoundRecord.ConvertTo(item));
				}
			}

			// expander1 only refreshes run information, and expanders 2 to 8 each get an upload
			// and a download handler. Each handler here calls the callback it receives on every
			// path, whether the user declines, a reply arrives or a batch dialog opens.
			this.expander1.RefreshAction = this.DownloadDevRunInfoRefreshAction;
			this.expander2.UploadAction = this.UploadFuncParamsAction;
			this.expander2.DownloadAction = this.DownloadFuncParamsAction;
			this.expander3.UploadAction = this.UploadAlarmParamsAction;
			this.expander3.DownloadAction = this.DownloadAlarmParamsAction;
			this.expander4.UploadAction = this.UploadOpenDoorTimeIntervalParamsAction;
			this.expander4.DownloadAction = this.DownloadOpenDoorTimeIntervalParamsAction;
			this.expander5.UploadAction = this.UploadHolidayParamsAction;
			this.expander5.DownloadAction = this.DownloadHolidayParamsAction;
			this.expander6.UploadAction = this.UploadOtherParamsAction;
			this.expander6.DownloadAction = this.DownloadOtherParamsAction;
			this.expander7.UploadAction = this.UploadPasswordTableAction;
			this.expander7.DownloadAction = this.DownloadPasswordTableAction;

			this.expander8.DownloadAction = this.DownloadSoundAction;
			this.expander8.UploadAction = this.UploadSoundAction;
			#endregion

			// The Loaded handler does nothing but detach itself.
			this.Loaded += new RoutedEventHandler(BH804Control_Loaded);

			// Re-applies expander visibility whenever the shared function config raises
			// ConfigChanged, so edits to that config take effect without reloading the control.
			DeviceFunctionConfig.Single.ConfigChanged += new EventHandler(Single_ConfigChanged);
		}

		#region IBindingControl 成员

		/// <summary>
		/// Device type used to find this control's entry in DeviceFunctionConfig and passed to
		/// every BatchDeviceParamsDialog to say which devices it applies to.
		/// </summary>
		public ObjectType TreeType
		{
			get { return ObjectType.BH804; }
		}

		/// <summary>
		/// Called for the focused node. It applies expander visibility first, then connection
		/// fields, all parameters, run information and both clocks. With no focused node only
		/// visibility is applied.
		/// </summary>
		public void Init()
		{
			this.FunctionConfig();
			if (this.DeviceNode != null)
			{
				// When ObjectInfo is not a BHCommDevice, the connection fields keep their old
				// values and ParseParams returns at once on the null. GetDeviceRunInfo and GetTime
				// still run against Device.
				var device = this.DeviceNode.ObjectInfo as BHCommDevice;
				if (device != null)
				{
					this.SN = device.SN;
					this.IP = device.IP;
					this.IP2 = device.IP;
					this.Port2 = device.TcpListenPort;
					// The default password is shown as an empty box rather than as its literal
					// value.
					if (device.Password != BH804Control.DEFAULT_PWD)
					{
						this.Password2 = device.Password;
					}
				}
				// ParseParams sets Password2 again by the same default rule. It also clears the
				// interval dictionary and password list before refilling them, so values from a
				// previously focused device do not carry over.
				this.ParseParams(device);
				this.GetDeviceRunInfo();
				this.GetTime();
			}
		}

		public void Exit()
		{

		}

		#endregion

		#region 公开属性

		/// <summary>
		/// Read from the tree on every access. Any reply delegate that reads DeviceNode or Device
		/// sees the node focused when the reply arrives, not the one focused when the command was
		/// sent.
		/// </summary>
		public BaseViewNode DeviceNode
		{
			get { return DeviceTreeHelper.Single.TreeView.FocusNode; }
		}

		/// <summary>
		/// Null when nothing has focus or when the focused object is not an MJNetDevice.
		/// </summary>
		public MJNetDevice Device
		{
			get
			{
				// Handlers cast this result to BHCommDevice where they need device parameters.
				// That cast gives null for other device types, and FillParams then returns without
				// doing anything.
				if (this.DeviceNode != null)
				{
					return this.DeviceNode.ObjectInfo as MJNetDevice;
				}
				return null;
			}
		}

		/// <summary>
		/// Working copy of all open-door interval groups. OpenDoorTimeIntervalList shows one group
		/// from it, while FillParams and the interval upload read every group.
		/// </summary>
		public Dictionary<TimeIntervalGroup, List<TimeIntervalBH804RecordV2>> OpenDoorTimeIntervalDic { get; set; }

		/// <summary>
		/// Maps the numeric Tag of each DeviceFunctionConfig item to the expander it shows or
		/// hides. The keys do not follow the expander numbers: tags 1 and 2 point at expander10 and
		/// expander11, tag 8 at expander7 and tag 9 at expander6.
		/// </summary>
		public Dictionary<int, BaseExpander> ExpanderDic
		{
			get
			{
				if (m_ExpanderDic == null)
				{
					m_ExpanderDic = new Dictionary<int, BaseExpander>();
					m_ExpanderDic.Add(1, expander10);
					m_ExpanderDic.Add(2, expander11);
					m_ExpanderDic.Add(3, expander1);
					m_ExpanderDic.Add(4, expander2);
					m_ExpanderDic.Add(5, expander3);
					m_ExpanderDic.Add(6, expander4);
					m_ExpanderDic.Add(7, expander5);
					m_ExpanderDic.Add(8, expander7);
					m_ExpanderDic.Add(9, expander6);
					m_ExpanderDic.Add(10, expander8);
				}
				return m_ExpanderDic;
			}
		}
		#endregion

		#region 依赖属性

		/// <summary>
		/// True while btnAllDownload_Click is reading device and door data. It is cleared when the
		/// read command fails or after the last object has been passed to Cmd0x0005.
		/// </summary>
		public bool IsInProcessOfLoading
		{
			get { return (bool)base.GetValue(IsInProcessOfLoadingProperty); }
			set { base.SetValue(IsInProcessOfLoadingProperty, value); }
		}
		public static readonly DependencyProperty IsInProcessOfLoadingProperty =
			DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		/// <summary>
		/// Device clock returned by Cmd0x804001E in GetTime; the same value starts the clock
		/// control.
		/// </summary>
		public DateTime DevDateTime
		{
			get { return (DateTime)base.GetValue(DevDateTimeProperty); }
			set { base.SetValue(DevDateTimeProperty, value); }
		}
		/// <summary>
		/// The DateTime.Now default is taken once, when the static field is initialised, and is not
		/// refreshed for each new control. SysDateTime's default below behaves the same way.
		/// </summary>
		public static readonly DependencyProperty DevDateTimeProperty =
			DependencyProperty.Register("DevDateTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.Now, null));

		/// <summary>
		/// Time returned by Cmd0x0013 in GetTime, set only when that reply is OK.
		/// </summary>
		public DateTime SysDateTime
		{
			get { return (DateTime)base.GetValue(SysDateTimeProperty); }
			set { base.SetValue(SysDateTimeProperty, value); }
		}
		public static readonly DependencyProperty SysDateTimeProperty =
			DependencyProperty.Register("SysDateTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.Now, null));

		/// <summary>
		/// 刷卡记录保存方式的列表
		/// </summary>
		public ObservableCollection<KeyValuePair<SaveRecordMode, string>> SaveRecordModeList
		{
			get { return (ObservableCollection<KeyValuePair<SaveRecordMode, string>>)base.GetValue(SaveRecordModeListProperty); }
			set { base.SetValue(SaveRecordModeListProperty, value); }
		}
		public static readonly DependencyProperty SaveRecordModeListProperty =
			DependencyProperty.Register("SaveRecordModeList", typeof(ObservableCollection<KeyValuePair<SaveRecordMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		/// <summary>
		/// 留底方式
		/// </summary>
		public SaveRecordMode SelectedSaveRecordMode
		{
			get { return (SaveRecordMode)base.GetValue(SelectedSaveRecordModeProperty); }
			set { base.SetValue(SelectedSaveRecordModeProperty, value); }
		}
		/// <summary>
		/// Loop is both the registered default and the value btnDefault_Click restores. FillParams
		/// stores the enum on the device as an int, and ParseParams casts it back.
		/// </summary>
		public static readonly DependencyProperty SelectedSaveRecordModeProperty =
			DependencyProperty.Register("SelectedSaveRecordMode", typeof(SaveRecordMode), typeof(BH804Control), new PropertyMetadata(SaveRecordMode.Loop, null));

		public ObservableCollection<KeyValuePair<FireFightingAlarmType, string>> FireFightingAlarmList
		{
			get { return (ObservableCollection<KeyValuePair<FireFightingAlarmType, string>>)base.GetValue(FireFightingAlarmListProperty); }
			set { base.SetValue(FireFightingAlarmListProperty, value); }
		}
		public static readonly DependencyProperty FireFightingAlarmListProperty =
			DependencyProperty.Register("FireFightingAlarmList", typeof(ObservableCollection<KeyValuePair<FireFightingAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public FireFightingAlarmType SelectedFireFightingAlarmType
		{
			get { return (FireFightingAlarmType)base.GetValue(SelectedFireFightingAlarmTypeProperty); }
			set { base.SetValue(SelectedFireFightingAlarmTypeProperty, value); }
		}
		/// <summary>
		/// Mode1 is the default for the fire-fighting, bandit and smog alarm modes alike.
		/// btnDefault_Click restores Mode1 for fire-fighting and bandit only.
		/// </summary>
		public static readonly DependencyProperty SelectedFireFightingAlarmTypeProperty =
			DependencyProperty.Register("SelectedFireFightingAlarmType", typeof(FireFightingAlarmType), typeof(BH804Control), new PropertyMetadata(FireFightingAlarmType.Mode1, null));

		public ObservableCollection<KeyValuePair<BanditAlarmType, string>> BanditAlarmTypeList
		{
			get { return (ObservableCollection<KeyValuePair<BanditAlarmType, string>>)base.GetValue(BanditAlarmTypeListProperty); }
			set { base.SetValue(BanditAlarmTypeListProperty, value); }
		}
		public static readonly DependencyProperty BanditAlarmTypeListProperty =
			DependencyProperty.Register("BanditAlarmTypeList", typeof(ObservableCollection<KeyValuePair<BanditAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public BanditAlarmType SelectedBanditAlarmType
		{
			get { return (BanditAlarmType)base.GetValue(SelectedBanditAlarmTypeProperty); }
			set { base.SetValue(SelectedBanditAlarmTypeProperty, value); }
		}
		public static readonly DependencyProperty SelectedBanditAlarmTypeProperty =
			DependencyProperty.Register("SelectedBanditAlarmType", typeof(BanditAlarmType), typeof(BH804Control), new PropertyMetadata(BanditAlarmType.Mode1, null));

		public ObservableCollection<KeyValuePair<AlarmType, string>> DiscardAlarmTypeList
		{
			get { return (ObservableCollection<KeyValuePair<AlarmType, string>>)base.GetValue(DiscardAlarmTypeListProperty); }
			set { base.SetValue(DiscardAlarmTypeListProperty, value); }
		}
		public static readonly DependencyProperty DiscardAlarmTypeListProperty =
			DependencyProperty.Register("DiscardAlarmTypeList", typeof(ObservableCollection<KeyValuePair<AlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public AlarmType SelectedDiscardAlarmType
		{
			get { return (AlarmType)base.GetValue(SelectedDiscardAlarmTypeProperty); }
			set { base.SetValue(SelectedDiscardAlarmTypeProperty, value); }
		}
		/// <summary>
		/// Sent alone by btn_SetDiscardAlarm_Click. It is not part of FillParams or ParseParams, so
		/// it is never stored on the device object.
		/// </summary>
		public static readonly DependencyProperty SelectedDiscardAlarmTypeProperty =
			DependencyProperty.Register("SelectedDiscardAlarmType", typeof(AlarmType), typeof(BH804Control), new PropertyMetadata(AlarmType.InvalidCard, null));

		public ObservableCollection<KeyValuePair<SmogAlarmType, string>> SmogAlarmTypeList
		{
			get { return (ObservableCollection<KeyValuePair<SmogAlarmType, string>>)base.GetValue(SmogAlarmTypeListProperty); }
			set { base.SetValue(SmogAlarmTypeListProperty, value); }
		}
		public static readonly DependencyProperty SmogAlarmTypeListProperty =
			DependencyProperty.Register("SmogAlarmTypeList", typeof(ObservableCollection<KeyValuePair<SmogAlarmType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public SmogAlarmType SelectedSmogAlarmType
		{
			get { return (SmogAlarmType)base.GetValue(SelectedSmogAlarmTypeProperty); }
			set { base.SetValue(SelectedSmogAlarmTypeProperty, value); }
		}
		public static readonly DependencyProperty SelectedSmogAlarmTypeProperty =
			DependencyProperty.Register("SelectedSmogAlarmType", typeof(SmogAlarmType), typeof(BH804Control), new PropertyMetadata(SmogAlarmType.Mode1, null));

		public ObservableCollection<KeyValuePair<FQHMode, string>> FQHModeList
		{
			get { return (ObservableCollection<KeyValuePair<FQHMode, string>>)base.GetValue(FQHModeListProperty); }
			set { base.SetValue(FQHModeListProperty, value); }
		}
		public static readonly DependencyProperty FQHModeListProperty =
			DependencyProperty.Register("FQHModeList", typeof(ObservableCollection<KeyValuePair<FQHMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public FQHMode SelectedFQHMode
		{
			get { return (FQHMode)base.GetValue(SelectedFQHModeProperty); }
			set { base.SetValue(SelectedFQHModeProperty, value); }
		}
		/// <summary>
		/// Sent with the function settings in Cmd0x8040004, and also read back from
		/// AllFunctionInfo.FQH in DownloadOtherParamsAction.
		/// </summary>
		public static readonly DependencyProperty SelectedFQHModeProperty =
			DependencyProperty.Register("SelectedFQHMode", typeof(FQHMode), typeof(BH804Control), new PropertyMetadata(FQHMode.None, null));

		public ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>> ReadCardDataValidataModeList
		{
			get { return (ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>)base.GetValue(ReadCardDataValidataModeListProperty); }
			set { base.SetValue(ReadCardDataValidataModeListProperty, value); }
		}
		public static readonly DependencyProperty ReadCardDataValidataModeListProperty =
			DependencyProperty.Register("ReadCardDataValidataModeList", typeof(ObservableCollection<KeyValuePair<ReadCardDataValidataMode, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public ReadCardDataValidataMode SelectedReadCardDataValidataMode
		{
			get { return (ReadCardDataValidataMode)base.GetValue(SelectedReadCardDataValidataModeProperty); }
			set { base.SetValue(SelectedReadCardDataValidataModeProperty, value); }
		}
		public static readonly DependencyProperty SelectedReadCardDataValidataModeProperty =
			DependencyProperty.Register("SelectedReadCardDataValidataMode", typeof(ReadCardDataValidataMode), typeof(BH804Control), new PropertyMetadata(ReadCardDataValidataMode.Validata, null));

		/// <summary>
		/// Seconds value that uploads cast to ushort, so numbers outside 0 to 65535 wrap; for
		/// example 70000 is sent as 4464. FillParams stores the int unchanged, and btnDefault_Click
		/// sets it back to 10.
		/// </summary>
		public int ReadCardTimeIntervalSecond
		{
			get { return (int)base.GetValue(ReadCardTimeIntervalSecondProperty); }
			set { base.SetValue(ReadCardTimeIntervalSecondProperty, value); }
		}
		public static readonly DependencyProperty ReadCardTimeIntervalSecondProperty =
			DependencyProperty.Register("ReadCardTimeIntervalSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(10, null));

		public ObservableCollection<KeyValuePair<SoundMsgType, string>> SoundMsgTypeList
		{
			get { return (ObservableCollection<KeyValuePair<SoundMsgType, string>>)base.GetValue(SoundMsgTypeListProperty); }
			set { base.SetValue(SoundMsgTypeListProperty, value); }
		}
		public static readonly DependencyProperty SoundMsgTypeListProperty =
			DependencyProperty.Register("SoundMsgTypeList", typeof(ObservableCollection<KeyValuePair<SoundMsgType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public SoundMsgType SelectedSoundMsgType
		{
			get { return (SoundMsgType)base.GetValue(SoundMsgTypeProperty); }
			set { base.SetValue(SoundMsgTypeProperty, value); }
		}
		/// <summary>
		/// The backing field is named SoundMsgTypeProperty, but it is registered under the name
		/// SelectedSoundMsgType, which is the name bindings must use.
		/// </summary>
		public static readonly DependencyProperty SoundMsgTypeProperty =
			DependencyProperty.Register("SelectedSoundMsgType", typeof(SoundMsgType), typeof(BH804Control), new PropertyMetadata(SoundMsgType.Rent, null));

		/// <summary>
		/// BFAlarmState and SelectedBFType are only copied between the UI and the device object by
		/// FillParams and ParseParams. No command in this control sends them.
		/// </summary>
		public bool BFAlarmState
		{
			get { return (bool)base.GetValue(BFAlarmStateProperty); }
			set { base.SetValue(BFAlarmStateProperty, value); }
		}
		public static readonly DependencyProperty BFAlarmStateProperty =
			DependencyProperty.Register("BFAlarmState", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public ObservableCollection<KeyValuePair<BFType, string>> BFTypeList
		{
			get { return (ObservableCollection<KeyValuePair<BFType, string>>)base.GetValue(BFTypeListProperty); }
			set { base.SetValue(BFTypeListProperty, value); }
		}
		public static readonly DependencyProperty BFTypeListProperty =
			DependencyProperty.Register("BFTypeList", typeof(ObservableCollection<KeyValuePair<BFType, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public BFType SelectedBFType
		{
			get { return (BFType)base.GetValue(SelectedBFTypeProperty); }
			set { base.SetValue(SelectedBFTypeProperty, value); }
		}
		public static readonly DependencyProperty SelectedBFTypeProperty =
			DependencyProperty.Register("SelectedBFType", typeof(BFType), typeof(BH804Control), new PropertyMetadata(BFType.DelayBF, null));

		/// <summary>
		/// SN and IP are display fields that Init fills from the device object; nothing here writes
		/// them back.
		/// </summary>
		public string SN
		{
			get { return (string)base.GetValue(SNProperty); }
			set { base.SetValue(SNProperty, value); }
		}
		public static readonly DependencyProperty SNProperty =
			DependencyProperty.Register("SN", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

		public string IP
		{
			get { return (string)base.GetValue(IPProperty); }
			set { base.SetValue(IPProperty, value); }
		}
		public static readonly DependencyProperty IPProperty =
			DependencyProperty.Register("IP", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

		/// <summary>
		/// RunDays through InputVoltage are filled from Cmd0x8040002 replies in GetDeviceRunInfo
		/// and are never written back to the device object.
		/// </summary>
		public int RunDays
		{
			get { return (int)base.GetValue(RunDaysProperty); }
			set { base.SetValue(RunDaysProperty, value); }
		}
		public static readonly DependencyProperty RunDaysProperty =
			DependencyProperty.Register("RunDays", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public int FormatCount
		{
			get { return (int)base.GetValue(FormatCountProperty); }
			set { base.SetValue(FormatCountProperty, value); }
		}
		public static readonly DependencyProperty FormatCountProperty =
			DependencyProperty.Register("FormatCount", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public int DogResetCount
		{
			get { return (int)base.GetValue(DogResetCountProperty); }
			set { base.SetValue(DogResetCountProperty, value); }
		}
		public static readonly DependencyProperty DogResetCountProperty =
			DependencyProperty.Register("DogResetCount", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public string UPSState
		{
			get { return (string)base.GetValue(UPSStateProperty); }
			set { base.SetValue(UPSStateProperty, value); }
		}
		public static readonly DependencyProperty UPSStateProperty =
			DependencyProperty.Register("UPSState", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));

		/// <summary>
		/// Signed value that GetDeviceRunInfo builds from the reply's magnitude and its sign flag.
		/// </summary>
		public double DeviceTemperature
		{
			get { return (double)base.GetValue(DeviceTemperatureProperty); }
			set { base.SetValue(DeviceTemperatureProperty, value); }
		}
		public static readonly DependencyProperty DeviceTemperatureProperty =
			DependencyProperty.Register("DeviceTemperature", typeof(double), typeof(BH804Control), new PropertyMetadata(0d, null));

		public DateTime PowerUpTime
		{
			get { return (DateTime)base.GetValue(PowerUpTimeProperty); }
			set { base.SetValue(PowerUpTimeProperty, value); }
		}
		/// <summary>
		/// Stays at DateTime.MinValue until a run-information reply arrives.
		/// </summary>
		public static readonly DependencyProperty PowerUpTimeProperty =
			DependencyProperty.Register("PowerUpTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(DateTime.MinValue, null));

		public double InputVoltage
		{
			get { return (double)base.GetValue(InputVoltageProperty); }
			set { base.SetValue(InputVoltageProperty, value); }
		}
		public static readonly DependencyProperty InputVoltageProperty =
			DependencyProperty.Register("InputVoltage", typeof(double), typeof(BH804Control), new PropertyMetadata(0d, null));

		public bool UseMainBoardBuzzer
		{
			get { return (bool)base.GetValue(UseMainBoardBuzzerProperty); }
			set { base.SetValue(UseMainBoardBuzzerProperty, value); }
		}
		/// <summary>
		/// Defaults to true, which matches the value btnDefault_Click restores.
		/// </summary>
		public static readonly DependencyProperty UseMainBoardBuzzerProperty =
			DependencyProperty.Register("UseMainBoardBuzzer", typeof(bool), typeof(BH804Control), new PropertyMetadata(true, null));

		public bool UseCardBecomeDueRemind
		{
			get { return (bool)base.GetValue(UseCardBecomeDueRemindProperty); }
			set { base.SetValue(UseCardBecomeDueRemindProperty, value); }
		}
		public static readonly DependencyProperty UseCardBecomeDueRemindProperty =
			DependencyProperty.Register("UseCardBecomeDueRemind", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public bool UseMonitor
		{
			get { return (bool)base.GetValue(UseMonitorProperty); }
			set { base.SetValue(UseMonitorProperty, value); }
		}
		public static readonly DependencyProperty UseMonitorProperty =
			DependencyProperty.Register("UseMonitor", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public bool UseBlackListAlarm
		{
			get { return (bool)base.GetValue(UseBlackListAlarmProperty); }
			set { base.SetValue(UseBlackListAlarmProperty, value); }
		}
		public static readonly DependencyProperty UseBlackListAlarmProperty =
			DependencyProperty.Register("UseBlackListAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));


		public bool UseAntiDetection
		{
			get { return (bool)base.GetValue(UseAntiDetectionProperty); }
			set { base.SetValue(UseAntiDetectionProperty, value); }
		}
		public static readonly DependencyProperty UseAntiDetectionProperty =
			DependencyProperty.Register("UseAntiDetection", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));


		public bool UseChecked485
		{
			get { return (bool)base.GetValue(UseChecked485Property); }
			set { base.SetValue(UseChecked485Property, value); }
		}
		public static readonly DependencyProperty UseChecked485Property =
			DependencyProperty.Register("UseChecked485", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public bool UseFireFightingAlarm
		{
			get { return (bool)base.GetValue(UseFireFightingAlarmProperty); }
			set { base.SetValue(UseFireFightingAlarmProperty, value); }
		}
		public static readonly DependencyProperty UseFireFightingAlarmProperty =
			DependencyProperty.Register("UseFireFightingAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public bool UseSmogAlarm
		{
			get { return (bool)base.GetValue(UseSmogAlarmProperty); }
			set { base.SetValue(UseSmogAlarmProperty, value); }
		}
		public static readonly DependencyProperty UseSmogAlarmProperty =
			DependencyProperty.Register("UseSmogAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public bool UseBanditAlarm
		{
			get { return (bool)base.GetValue(UseBanditAlarmProperty); }
			set { base.SetValue(UseBanditAlarmProperty, value); }
		}
		public static readonly DependencyProperty UseBanditAlarmProperty =
			DependencyProperty.Register("UseBanditAlarm", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public ObservableCollection<KeyValuePair<TimeIntervalGroup, string>> TimeIntervalGroupList
		{
			get { return (ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>)base.GetValue(TimeIntervalGroupListProperty); }
			set { base.SetValue(TimeIntervalGroupListProperty, value); }
		}
		public static readonly DependencyProperty TimeIntervalGroupListProperty =
			DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(BH804Control), new PropertyMetadata(null, null));

		public TimeIntervalGroup SelectedTimeIntervalGroup
		{
			get { return (TimeIntervalGroup)base.GetValue(SelectedTimeIntervalGroupProperty); }
			set { base.SetValue(SelectedTimeIntervalGroupProperty, value); }
		}
		public static readonly DependencyProperty SelectedTimeIntervalGroupProperty =
			DependencyProperty.Register("SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(BH804Control), new PropertyMetadata(TimeIntervalGroup.Group1, null));

		public ObservableCollection<TimeIntervalBH804RecordV2> OpenDoorTimeIntervalList
		{
			get { return (ObservableCollection<TimeIntervalBH804RecordV2>)base.GetValue(OpenDoorTimeIntervalListProperty); }
			set { base.SetValue(OpenDoorTimeIntervalListProperty, value); }
		}
		public static readonly DependencyProperty OpenDoorTimeIntervalListProperty =
			DependencyProperty.Register("OpenDoorTimeIntervalList", typeof(ObservableCollection<TimeIntervalBH804RecordV2>), typeof(BH804Control), new PropertyMetadata(null, null));

		public ObservableCollection<HolidayRecordV2> HolidayList
		{
			get { return (ObservableCollection<HolidayRecordV2>)base.GetValue(HolidayListProperty); }
			set { base.SetValue(HolidayListProperty, value); }
		}
		public static readonly DependencyProperty HolidayListProperty =
			DependencyProperty.Register("HolidayList", typeof(ObservableCollection<HolidayRecordV2>), typeof(BH804Control), new PropertyMetadata(null, null));

		public ObservableCollection<SwitchRecord> KeyboardList
		{
			get { return (ObservableCollection<SwitchRecord>)base.GetValue(KeyboardListProperty); }
			set { base.SetValue(KeyboardListProperty, value); }
		}
		public static readonly DependencyProperty KeyboardListProperty =
			DependencyProperty.Register("KeyboardList", typeof(ObservableCollection<SwitchRecord>), typeof(BH804Control), new PropertyMetadata(null, null));

		public ObservableCollection<SwitchRecord> InterlockList
		{
			get { return (ObservableCollection<SwitchRecord>)base.GetValue(InterlockListProperty); }
			set { base.SetValue(InterlockListProperty, value); }
		}
		public static readonly DependencyProperty InterlockListProperty =
			DependencyProperty.Register("InterlockList", typeof(ObservableCollection<SwitchRecord>), typeof(BH804Control), new PropertyMetadata(null, null));

		/// <summary>
		/// TotalCountLimit, DoorLimit1 to 4 and DoorPersonnel1 to 4 travel together. They go out in
		/// a PersonnelCountInfo for Cmd0x8040010 and Cmd0x8040009, and come back in
		/// AllFunctionInfo.PersonnelLimit.
		/// </summary>
		public uint TotalCountLimit
		{
			get { return (uint)base.GetValue(TotalCountLimitProperty); }
			set { base.SetValue(TotalCountLimitProperty, value); }
		}
		public static readonly DependencyProperty TotalCountLimitProperty =
			DependencyProperty.Register("TotalCountLimit", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorLimit1
		{
			get { return (uint)base.GetValue(DoorLimit1Property); }
			set { base.SetValue(DoorLimit1Property, value); }
		}
		public static readonly DependencyProperty DoorLimit1Property =
			DependencyProperty.Register("DoorLimit1", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorLimit2
		{
			get { return (uint)base.GetValue(DoorLimit2Property); }
			set { base.SetValue(DoorLimit2Property, value); }
		}
		public static readonly DependencyProperty DoorLimit2Property =
			DependencyProperty.Register("DoorLimit2", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorLimit3
		{
			get { return (uint)base.GetValue(DoorLimit3Property); }
			set { base.SetValue(DoorLimit3Property, value); }
		}
		public static readonly DependencyProperty DoorLimit3Property =
			DependencyProperty.Register("DoorLimit3", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorLimit4
		{
			get { return (uint)base.GetValue(DoorLimit4Property); }
			set { base.SetValue(DoorLimit4Property, value); }
		}
		public static readonly DependencyProperty DoorLimit4Property =
			DependencyProperty.Register("DoorLimit4", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorPersonnel1
		{
			get { return (uint)base.GetValue(DoorPersonnel1Property); }
			set { base.SetValue(DoorPersonnel1Property, value); }
		}
		public static readonly DependencyProperty DoorPersonnel1Property =
			DependencyProperty.Register("DoorPersonnel1", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorPersonnel2
		{
			get { return (uint)base.GetValue(DoorPersonnel2Property); }
			set { base.SetValue(DoorPersonnel2Property, value); }
		}
		public static readonly DependencyProperty DoorPersonnel2Property =
			DependencyProperty.Register("DoorPersonnel2", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorPersonnel3
		{
			get { return (uint)base.GetValue(DoorPersonnel3Property); }
			set { base.SetValue(DoorPersonnel3Property, value); }
		}
		public static readonly DependencyProperty DoorPersonnel3Property =
			DependencyProperty.Register("DoorPersonnel3", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint DoorPersonnel4
		{
			get { return (uint)base.GetValue(DoorPersonnel4Property); }
			set { base.SetValue(DoorPersonnel4Property, value); }
		}
		public static readonly DependencyProperty DoorPersonnel4Property =
			DependencyProperty.Register("DoorPersonnel4", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public bool UseMainEngine
		{
			get { return (bool)base.GetValue(UseMainEngineProperty); }
			set { base.SetValue(UseMainEngineProperty, value); }
		}
		public static readonly DependencyProperty UseMainEngineProperty =
			DependencyProperty.Register("UseMainEngine", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		/// <summary>
		/// EnterSecond and LeaveSecond are cast to byte in GetMainEngineInfo, so 300 is sent as 44.
		/// FillParams stores the int unchanged.
		/// </summary>
		public int EnterSecond
		{
			get { return (int)base.GetValue(EnterSecondProperty); }
			set { base.SetValue(EnterSecondProperty, value); }
		}
		public static readonly DependencyProperty EnterSecondProperty =
			DependencyProperty.Register("EnterSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public int LeaveSecond
		{
			get { return (int)base.GetValue(LeaveSecondProperty); }
			set { base.SetValue(LeaveSecondProperty, value); }
		}
		public static readonly DependencyProperty LeaveSecondProperty =
			DependencyProperty.Register("LeaveSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public uint BFPwd
		{
			get { return (uint)base.GetValue(BFPwdProperty); }
			set { base.SetValue(BFPwdProperty, value); }
		}
		public static readonly DependencyProperty BFPwdProperty =
			DependencyProperty.Register("BFPwd", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		public uint CFPwd
		{
			get { return (uint)base.GetValue(CFPwdProperty); }
			set { base.SetValue(CFPwdProperty, value); }
		}
		public static readonly DependencyProperty CFPwdProperty =
			DependencyProperty.Register("CFPwd", typeof(uint), typeof(BH804Control), new PropertyMetadata((uint)0, null));

		/// <summary>
		/// GetMainEngineInfo sends this as a ushort, and FillParams stores it as a uint. So -1
		/// becomes 4294967295 on the device object, and ParseParams casts it back to -1.
		/// </summary>
		public int AlarmSecond
		{
			get { return (int)base.GetValue(AlarmSecondProperty); }
			set { base.SetValue(AlarmSecondProperty, value); }
		}
		public static readonly DependencyProperty AlarmSecondProperty =
			DependencyProperty.Register("AlarmSecond", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));

		public bool UseSoundMsg
		{
			get { return (bool)base.GetValue(UseSoundMsgProperty); }
			set { base.SetValue(UseSoundMsgProperty, value); }
		}
		public static readonly DependencyProperty UseSoundMsgProperty =
			DependencyProperty.Register("UseSoundMsg", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		public DateTime SoundMsgBeginTime
		{
			get { return (DateTime)base.GetValue(SoundMsgBeginTimeProperty); }
			set { base.SetValue(SoundMsgBeginTimeProperty, value); }
		}
		/// <summary>
		/// Default is today at the start of the current hour, computed once when the static field
		/// is initialised. SoundMsgEndTime defaults to one day later, so initialising at 14:37
		/// gives 14:00 today to 14:00 tomorrow.
		/// </summary>
		public static readonly DependencyProperty SoundMsgBeginTimeProperty =
			DependencyProperty.Register("SoundMsgBeginTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0), null));

		public DateTime SoundMsgEndTime
		{
			get { return (DateTime)base.GetValue(SoundMsgEndTimeProperty); }
			set { base.SetValue(SoundMsgEndTimeProperty, value); }
		}
		public static readonly DependencyProperty SoundMsgEndTimeProperty =
			DependencyProperty.Register("SoundMsgEndTime", typeof(DateTime), typeof(BH804Control), new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddDays(1), null));

		/// <summary>
		/// Position i matches switch i in device.SoundSwitch and in
		/// SpeechSoundSwitchInfo.SoundsSwitchList; there is no key, only order.
		/// </summary>
		public ObservableCollection<SoundRecord> SoundRecordList
		{
			get { return (ObservableCollection<SoundRecord>)base.GetValue(SoundRecordListProperty); }
			set { base.SetValue(SoundRecordListProperty, value); }
		}
		public static readonly DependencyProperty SoundRecordListProperty =
			DependencyProperty.Register("SoundRecordList", typeof(ObservableCollection<SoundRecord>), typeof(BH804Control), new PropertyMetadata(null, null));


		/// <summary>
		/// Limited to 100 rows by btnAddPwd_Click, checked for duplicates by Check before a save,
		/// and rebuilt from clones in ParseParams.
		/// </summary>
		public ObservableCollection<PasswordInfo> PasswordList
		{
			get { return (ObservableCollection<PasswordInfo>)base.GetValue(PasswordListProperty); }
			set { base.SetValue(PasswordListProperty, value); }
		}
		public static readonly DependencyProperty PasswordListProperty =
			DependencyProperty.Register("PasswordList", typeof(ObservableCollection<PasswordInfo>), typeof(BH804Control), new PropertyMetadata(null, null));


		/// <summary>
		/// IP2 and Port2 are display copies of the device's IP and TcpListenPort, set in Init.
		/// </summary>
		public string IP2
		{
			get { return (string)base.GetValue(IP2Property); }
			set { base.SetValue(IP2Property, value); }
		}
		public static readonly DependencyProperty IP2Property =
			DependencyProperty.Register("IP2", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));


		public int Port2
		{
			get { return (int)base.GetValue(Port2Property); }
			set { base.SetValue(Port2Property, value); }
		}
		public static readonly DependencyProperty Port2Property =
			DependencyProperty.Register("Port2", typeof(int), typeof(BH804Control), new PropertyMetadata(0, null));


		/// <summary>
		/// What btnSetPassword_Click sends and what FillParams stores on the device. A blank value
		/// is stored as DEFAULT_PWD.
		/// </summary>
		public string Password2
		{
			get { return (string)base.GetValue(Password2Property); }
			set { base.SetValue(Password2Property, value); }
		}
		public static readonly DependencyProperty Password2Property =
			DependencyProperty.Register("Password2", typeof(string), typeof(BH804Control), new PropertyMetadata(string.Empty, null));


		/// <summary>
		/// Set only from the outcome of the password dialog in usePasswod_Checked.
		/// </summary>
		public bool UseBLPassword
		{
			get { return (bool)base.GetValue(UseBLPasswordProperty); }
			set { base.SetValue(UseBLPasswordProperty, value); }
		}
		public static readonly DependencyProperty UseBLPasswordProperty =
			DependencyProperty.Register("UseBLPassword", typeof(bool), typeof(BH804Control), new PropertyMetadata(false, null));

		/// <summary>
		/// Batches sends every upload and setter through BatchDeviceParamsDialog instead of the
		/// focused device. The property binds two-way by default.
		/// </summary>
		public TreeMode Mode
		{
			get { return (TreeMode)base.GetValue(ModeProperty); }
			set { base.SetValue(ModeProperty, value); }
		}
		public static readonly DependencyProperty ModeProperty =
			DependencyProperty.Register("Mode", typeof(TreeMode), typeof(BH804Control), new FrameworkPropertyMetadata(TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		#endregion

		#region 私有方法

		/// <summary>
		/// Detaches itself on the first Loaded event, so later reloads run nothing; the control has
		/// no other load-time logic.
		/// </summary>
		void BH804Control_Loaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= new RoutedEventHandler(BH804Control_Loaded);
		}

		/// <summary>
		/// The dialog's record is added only when the dialog closes with OK.
		/// </summary>
		private void btnAddHoliday_Click(object sender, RoutedEventArgs e)
		{
			var editHolidayDialog = new EditHolidayDialog(BusinessType.Add, null);
			editHolidayDialog.ShowDialog(dialogArgs =>
			{
				if (dialogArgs.DialogResult == DialogResultEx.OK)
				{
					HolidayList.Add(editHolidayDialog.CurrentRecord);
				}
			});
		}

		/// <summary>
		/// Rebuilds the grid's collection from the selected group's list in the dictionary. When
		/// that key is missing, for instance after a download reply without that group, the grid
		/// keeps its previous collection. DownloadOpenDoorTimeIntervalParamsAction also calls it
		/// with null arguments.
		/// </summary>
		private void openDoorTimeInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (OpenDoorTimeIntervalDic.ContainsKey(this.SelectedTimeIntervalGroup))
			{
				this.OpenDoorTimeIntervalList = new ObservableCollection<TimeIntervalBH804RecordV2>(OpenDoorTimeIntervalDic[this.SelectedTimeIntervalGroup]);
			}
		}

		private void PathButton_Click(object sender, RoutedEventArgs e)
		{
			// Only a Yes answer sends Cmd0x804001F to the focused device; any other answer does
			// nothing. The reply is reported through localized messages, with the result code
			// turned into text on failure.
			MessageBoxEx.ShowDialog(
				Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key232/*确定要使BH804功能恢复到初始值吗？*/), Selnetix.CustomControl.MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResultEx) {
				if (dialogResultEx == DialogResultEx.Yes) {
					YKTCmdHelper.Cmd0x804001F(Device, delegate(YKTResultCode resultCode) {
						if (resultCode.IsOK()) {
							MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key233/*重置BH804功能成功，请在配置软件上，重新读取设备数据!*/)));
						}
						else {
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key234/*重置BH804功能失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
						}
					});
				} });
		}

		private void upload_Click()
		{
			MessageBoxEx.ShowDialog(
				Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key235/*确定要上传[功能设定]参数吗？*/), Selnetix.CustomControl.MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {

					});
		}

		private void btnRemovePassword_Click(object sender, RoutedEventArgs e)
		{
			// The button's Tag carries its row's PasswordInfo. The row is removed only if IndexOf
			// finds it, so a stale Tag changes nothing.
			var btn = (sender as PathButton).Tag as PasswordInfo;
			if (PasswordList != null && PasswordList.Count > 0)
			{
				var index = PasswordList.IndexOf(btn);
				if (index != -1)
				{
					PasswordList.RemoveAt(index);
				}
			}
		}

		private void btnAddPwd_Click(object sender, RoutedEventArgs e)
		{
			// Adds one empty row only while there are fewer than 100 rows and none has a blank
			// Password, so at most one unfilled row exists at a time. With 99 filled rows a 100th
			// is added; with 100 rows the limit message appears.
			if (PasswordList != null && PasswordList.Count < 100)
			{
				var existsCount = PasswordList.ToList().Count(c => string.IsNullOrWhiteSpace(c.Password));
				if (existsCount > 0)
				{
					MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key236/*密码表库中存在未填完数据的项，该项格式为：00000000*/));
					return;
				}
				PasswordList.Add(new PasswordInfo());
			}
			else
			{
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key237/*密码库最大只能存扫100组*/));
			}
		}

		/// <summary>
		/// 配置改变
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Single_ConfigChanged(object sender, EventArgs e)
		{
			this.FunctionConfig();
		}

		/// <summary>
		/// Uses the first config entry whose DevTypeID equals TreeType. Each of its items whose Tag
		/// is a key in ExpanderDic shows or collapses that expander according to IsChecked. The
		/// border is visible only if at least one item is checked. Items with unknown tags are
		/// skipped, and without a matching entry nothing changes.
		/// </summary>
		private void FunctionConfig()
		{
			foreach (var funcInfo in DeviceFunctionConfig.Single.FuncList)
			{
				if (funcInfo.DevTypeID == (int)TreeType)
				{
					funcInfo.DevFuncItems.ToList().ForEach(c =>
					{
						if (ExpanderDic.ContainsKey(c.Tag))
						{
							ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
						}
					});
					border.Visibility = funcInfo.DevFuncItems.ToList().Count(c => c.IsChecked) > 0 ? Visibility.Visible : Visibility.Collapsed;
					break;
				}
			}
		}
		#endregion

		#region 右键


		/// <summary>
		/// Builds a new context menu on every right-click. The clicked row alone is the target when
		/// only one row is selected or the clicked row is outside the selection; otherwise every
		/// selected row is. Right-clicking outside any row leaves an empty menu.
		/// </summary>
		private void holiday_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			var currItem = this.holidayGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
			ContextMenu contextMenu = null;
			contextMenu = new ContextMenu();
			MenuItem menuItem = null;
			List<HolidayRecordV2> recordList = new List<HolidayRecordV2>();
			if (currItem != null)
			{
				if (this.holidayGrid.SelectedItems.Count == 1 || !this.holidayGrid.SelectedItems.Contains(currItem))
				{
					recordList.Add(currItem as HolidayRecordV2);
				}
				else
				{
					foreach (HolidayRecordV2 item in this.holidayGrid.SelectedItems)
					{
						recordList.Add(item);
					}
				}

				if (recordList.Count == 1)
				{
					menuItem = new MenuItem();
					menuItem.Header = Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key1166/*修改(_E)*/);
					menuItem.Click += delegate(object o, RoutedEventArgs ex)
					{
					};
					contextMenu.Items.Add(menuItem);
				}

				// The delete handler captures recordList, so it removes exactly the rows chosen at
				// right-click time, even if the selection changes before the click.
				if (recordList.Count >= 1)
				{
					menuItem = new MenuItem();
					menuItem.Header = Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key455/*删除(_D)*/);
					menuItem.Click += delegate(object o, RoutedEventArgs ex)
					{
						recordList.ForEach(c => { HolidayList.Remove(c); });
					};
					contextMenu.Items.Add(menuItem);
				}
			}

			this.holidayGrid.ContextMenu = contextMenu;

		}

		#endregion

		#region 按钮绑定方法

		/// <summary>
		/// 上传功能设定
		/// </summary>
		private void UploadFuncParamsAction(Action callback)
		{
			// Shared by single and batch mode. The device's own object is updated through
			// FillParams only after every command reports no error. Otherwise the code reports
			// DeviceOffline.
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Reads the dependency properties when the action runs rather than when it is
				// built. In batch mode every device receives the values shown at that moment.
				YKTCmdHelper.Cmd0x8040004(device, this.SelectedSaveRecordMode, this.SelectedFQHMode,
					(ushort)this.ReadCardTimeIntervalSecond, this.SelectedReadCardDataValidataMode,
					this.UseMainBoardBuzzer, this.UseCardBecomeDueRemind,
					this.UseMonitor, this.UseBlackListAlarm,
					this.UseAntiDetection, this.UseChecked485,
					delegate(Dictionary<int, YKTResultCode> resultDic)
				{
					// Success needs a non-empty reply in which no code IsError. A null or empty
					// reply, or one error among several codes, is reported as DeviceOffline rather
					// than as the actual code.
					if (resultDic != null && resultDic.Count > 0)
					{
						bool isSucceess = resultDic.Values.ToList().Count(c => c.IsError()) == 0;
						if (isSucceess)
						{
							this.FillParams(device as BHCommDevice, null);
							resultAction(YKTResultCode.OK);
						}
						else
						{
							resultAction(YKTResultCode.DeviceOffline);
						}
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};

			// In batch mode the expander is released at once and the dialog drives processAction
			// for each device. In single mode the user confirms first and the callback waits for
			// the reply.
			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key238/*确定要上传[功能设定]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				 {
					 if (dialogResult == DialogResultEx.Yes)
					 {
						 // GetCloneDevice returns BaseObject.Clone of the focused device after
						 // FillParams has written the current UI values into it. It is null when
						 // nothing is focused.
						 var clonedDevice = this.GetCloneDevice();
						 processAction(clonedDevice, resultCode =>
						 {
							 callback();
							 if (resultCode.IsOK())
							 {
								 MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key239/*上传参数成功!*/));
							 }
							 else
							 {
								 MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key240/*上传参数失败，请重新读取!*/));
							 }
						 });
					 }
					 else
					 {
						 callback();
					 }
				 });
			}
		}

		/// <summary>
		/// 下载功能设定
		/// </summary>
		private void DownloadFuncParamsAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key241/*确定要下载[功能设定]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					// Uses the focused object directly, not the GetCloneDevice result; the reply
					// brings its own resultDevObj.
					var device = this.Device as BHCommDevice;
					YKTCmdHelper.Cmd0x8040004(device, delegate(Dictionary<int, YKTResultCode> resultCodeDic, BHCommDevice resultDevObj)
					{
						callback();
						if (resultCodeDic != null && resultCodeDic.Count > 0)
						{
							// Every code must pass. A partial failure gets a different message
							// from a null or empty reply, and in neither case is the UI changed.
							bool isSuccess = resultCodeDic.Values.ToList().Count(c => c.IsError()) == 0;
							if (isSuccess)
							{
								// ParseParams refreshes the UI from the reply first. FillParams
								// then writes those refreshed values back into resultDevObj and
								// passes it to Cmd0x0005.
								this.ParseParams(resultDevObj);
								this.FillParams(resultDevObj, null);
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key242/*下载参数成功!*/));
							}
							else
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key243/*部分参数下载失败，请重新下载!*/));
							}
						}
						else
						{
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key244/*下载参数失败，请重新下载!*/));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 上传火警等参数
		/// </summary>
		private void UploadAlarmParamsAction(Action callback)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends the fire-fighting, smog and bandit modes in one call. The individual
				// buttons further down send each mode on its own.
				YKTCmdHelper.Cmd0x8040005(device, this.SelectedFireFightingAlarmType, this.SelectedSmogAlarmType, this.SelectedBanditAlarmType, delegate(Dictionary<int, YKTResultCode> resultDic)
				{
					if (resultDic != null && resultDic.Count > 0)
					{
						bool isSucceess = resultDic.Values.ToList().Count(c => c.IsError()) == 0;
						if (isSucceess)
						{
							this.FillParams(device as BHCommDevice, null);
							resultAction(YKTResultCode.OK);
						}
						else
						{
							resultAction(YKTResultCode.DeviceOffline);
						}
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};

			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key245/*确定要上传[火警等参数]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				{
					if (dialogResult == DialogResultEx.Yes)
					{
						var clonedDevice = this.GetCloneDevice();
						processAction(clonedDevice, resultCode =>
						{
							callback();
							if (resultCode.IsOK())
							{
								MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key246/*火警等参数上传成功!*/)));
							}
							else
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key247/*上传火警等参数失败，请重新读取!*/));
							}
						});
					}
					else
					{
						callback();
					}
				});
			}
		}

		/// <summary>
		/// 下载火警等参数
		/// </summary>
		private void DownloadAlarmParamsAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key248/*确定要下载[火警等参数]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					var deivce = this.Device;
					YKTCmdHelper.Cmd0x8040003(deivce, delegate(YKTResultCode resultCode, AllFunctionInfo allFuncInfo)
					{
						callback();
						// Success is judged only by a non-null allFuncInfo; resultCode is not
						// inspected. Only the fire-fighting and bandit selections are taken from
						// the reply, and smog stays as it was.
						if (allFuncInfo != null)
						{
							this.SelectedFireFightingAlarmType = allFuncInfo.FireFightingAlarm;
							this.SelectedBanditAlarmType = allFuncInfo.BanditAlarm;
							this.FillParams(this.Device as BHCommDevice, null);
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key249/*下载[火警等参数]参数成功!*/));
						}
						else
						{
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key250/*下载[火警等参数]参数失败，请重新下载!*/));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 上传开门时段参数
		/// </summary>
		private void UploadOpenDoorTimeIntervalParamsAction(Action callback)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Each group's records are flattened to the device layout by ConvertToTimeInfo. A
				// group whose list does not hold exactly eight records becomes an empty list in
				// the request.
				Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> tmpDic = new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>();
				foreach (var item in this.OpenDoorTimeIntervalDic)
				{
					tmpDic.Add(item.Key, ConvertToTimeInfo(item.Value));
				}
				YKTCmdHelper.Cmd0x8040006(device, tmpDic, delegate(Dictionary<TimeIntervalGroup, YKTResultCode> resultDic)
				{
					if (resultDic != null && resultDic.Count > 0)
					{
						// The reply is keyed by group, and one failed group marks the whole upload
						// as DeviceOffline.
						bool isSucceess = resultDic.Values.ToList().Count(c => c.IsError()) == 0;
						if (isSucceess)
						{
							this.FillParams(device as BHCommDevice, null);
							resultAction(YKTResultCode.OK);
						}
						else
						{
							resultAction(YKTResultCode.DeviceOffline);
						}
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};

			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key251/*确定要上传[门关时段]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				{
					if (dialogResult == DialogResultEx.Yes)
					{
						var clonedDevice = this.GetCloneDevice();
						processAction(clonedDevice, resultCode =>
						{
							callback();

							if (resultCode.IsOK())
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key252/*上传[门关时段]参数成功!*/));
							}
							else
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key253/*上传[门关时段]参数失败，请重新读取!*/));
							}
						});
					}
					else
					{
						callback();
					}
				});
			}
		}

		/// <summary>
		/// 下载开门时段参数
		/// </summary>
		private void DownloadOpenDoorTimeIntervalParamsAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key254/*确定要下载[门关时段]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					var deivce = this.Device;
					// The reply is keyed by group number, and each group is converted from 56
					// entries back to eight records. Groups already added are not overwritten.
					// callback runs here whatever the result.
					YKTCmdHelper.Cmd0x804000D(deivce, delegate(YKTResultCode resultCode, Dictionary<int, List<TimeIntervalInfoV2>> timeIntervalDic)
					{
						callback();
						if (resultCode.IsOK())
						{
							// When the reply is OK but null or empty, nothing changes and no
							// message appears.
							if (timeIntervalDic != null && timeIntervalDic.Count > 0)
							{
								// Clearing first means groups absent from the reply disappear from
								// the dictionary. A group whose reply does not hold exactly 56
								// entries is stored as an empty list.
								this.OpenDoorTimeIntervalDic.Clear();
								foreach (var item in timeIntervalDic)
								{
									if (!this.OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)(item.Key)))
									{
										this.OpenDoorTimeIntervalDic.Add((TimeIntervalGroup)(item.Key), ConvertToTimeInfo(item.Value));
									}
								}
								// Refreshes the grid for the selected group, then pushes the new
								// intervals into the focused device object through FillParams.
								this.openDoorTimeInterval_SelectionChanged(null, null);
								this.FillParams(this.Device as BHCommDevice, null);
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key255/*下载[门关时段]参数成功!*/));
							}
						}
						else
						{
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key256/*下载[门关时段]参数失败，请重新下载!*/));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 上传假日参数
		/// </summary>
		private void UploadHolidayParamsAction(Action callback)
		{


			// Not built as a processAction, so batch mode is ignored and the focused device is
			// always the target.
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key257/*确定要上传[假日]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					if (this.HolidayList != null)
					{
						// Every holiday is expanded to one entry per day before sending; see
						// ConvertToHolidayV2.
						List<Selnetix.FC8800.Struct.HolidayInfo> tmpList = ConvertToHolidayV2(this.HolidayList.ToList());
						// Cmd0x8040029 is sent first, and the callback is released as soon as it
						// replies, before any second command finishes. If this reply is not OK, no
						// message is shown.
						YKTCmdHelper.Cmd0x8040029(this.Device,resultCode=> {
							callback();
							if (resultCode.IsOK())
							{
								// With no day entries only Cmd0x8040029 is sent, and success is
								// reported straight after FillParams. Otherwise the day list goes
								// to the device's IP through Cmd0x8040007.
								if (tmpList != null && tmpList.Count > 0)
								{
									YKTCmdHelper.Cmd0x8040007(this.Device.IP, tmpList, delegate(YKTResultCode resultCode2)
									{
										if (resultCode2.IsOK())
										{
											this.FillParams(this.Device as BHCommDevice, null);
											MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key258/*上传[假日]参数成功!*/));
										}
										else
										{
											MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key259/*上传[假日]参数失败，请重新读取!*/));
										}
									});
								}
								else
								{
									this.FillParams(this.Device as BHCommDevice, null);
									MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key258/*上传[假日]参数成功!*/));
								}
							}
						});
					}
					else
					{
						callback();
					}
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 下载假日参数
		/// </summary>
		private void DownloadHolidayParamsAction(Action callback)
		{
			callback();
		}

		/// <summary>
		/// 上传其他参数
		/// </summary>
		private void UploadOtherParamsAction(Action callback)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction =  delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends keyboard, interlock, personnel, main-engine and read-card sound settings
				// in one call. Each part is built from the UI by its Get...Info helper when the
				// action runs.
				YKTCmdHelper.Cmd0x8040009(device, this.GetKeyboardInfo(), this.GetInterlockingInfo(), this.GetPersonnelCountInfo(), this.GetMainEngineInfo(), this.GetReadCardSoundInfo(), delegate(Dictionary<int, YKTResultCode> resultDic)
				{
					if (resultDic != null && resultDic.Count > 0)
					{
						bool isSucceess = resultDic.Values.ToList().Count(c => c.IsError()) == 0;
						if (isSucceess)
						{
							this.FillParams(device as BHCommDevice, null);
							resultAction(YKTResultCode.OK);
						}
						else
						{
							resultAction(YKTResultCode.DeviceOffline);
						}
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};

			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key263/*确定要上传[其他参数]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				{
					if (dialogResult == DialogResultEx.Yes)
					{
						var clonedDevice = this.GetCloneDevice();
						processAction(clonedDevice, resultCode => {
							callback();
							if (resultCode.IsOK())
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key264/*上传[其他参数]参数成功!*/));
							}
							else
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key265/*上传[其他参数]参数失败，请重新读取!*/));
							}
						});
					}
					else
					{
						callback();
					}
				});
			}
		}

		/// <summary>
		/// 下载其他参数
		/// </summary>
		private void DownloadOtherParamsAction(Action callback)
		{
			MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key266/*确定要下载[其他参数]参数吗？*/)), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
			{
				if (dialogResult == DialogResultEx.Yes)
				{
					var deivce = this.Device;
					YKTCmdHelper.Cmd0x8040003(deivce, delegate(YKTResultCode resultCode, AllFunctionInfo allFuncInfo)
					{
						callback();
						// As in the alarm download, only a non-null allFuncInfo counts as success.
						if (allFuncInfo != null)
						{
							// Assumes InterlockList holds the four entries created in the
							// constructor.
							this.InterlockList[0].IsChecked = allFuncInfo.LockInfo.DoorLock1;
							this.InterlockList[1].IsChecked = allFuncInfo.LockInfo.DoorLock2;
							this.InterlockList[2].IsChecked = allFuncInfo.LockInfo.DoorLock3;
							this.InterlockList[3].IsChecked = allFuncInfo.LockInfo.DoorLock4;

							this.TotalCountLimit = allFuncInfo.PersonnelLimit.TotalCountUpperLimit;
							this.DoorLimit1 = allFuncInfo.PersonnelLimit.DoorUpperLimit1;
							this.DoorLimit2 = allFuncInfo.PersonnelLimit.DoorUpperLimit2;
							this.DoorLimit3 = allFuncInfo.PersonnelLimit.DoorUpperLimit3;
							this.DoorLimit4 = allFuncInfo.PersonnelLimit.DoorUpperLimit4;

							this.DoorPersonnel1 = allFuncInfo.PersonnelLimit.DoorCount1;
							this.DoorPersonnel2 = allFuncInfo.PersonnelLimit.DoorCount2;
							this.DoorPersonnel3 = allFuncInfo.PersonnelLimit.DoorCount3;
							this.DoorPersonnel4 = allFuncInfo.PersonnelLimit.DoorCount4;

							// The reply's AlarmStatus feeds UseMainEngine, the inverse of
							// GetMainEngineInfo.
							this.UseMainEngine = allFuncInfo.MainInfo.AlarmStatus;
							this.EnterSecond = allFuncInfo.MainInfo.EnterDelaySecond;
							this.LeaveSecond = allFuncInfo.MainInfo.LeaveDelaySecond;
							this.BFPwd = allFuncInfo.MainInfo.BFPwd;
							this.CFPwd = allFuncInfo.MainInfo.CFPwd;
							this.AlarmSecond = allFuncInfo.MainInfo.AlarmSecond;

							this.UseSoundMsg = allFuncInfo.SoundMsgInfo.SoundStatus;
							this.SoundMsgBeginTime = allFuncInfo.SoundMsgInfo.StartTime;
							this.SoundMsgEndTime = allFuncInfo.SoundMsgInfo.EndTime;

							this.SelectedFQHMode = allFuncInfo.FQH;

							for (int i = 0; i < this.KeyboardList.Count; i++)
							{
								// An entry is checked only if every bit of its Tag is set in Head.
								// A Head of 0x06 checks the entries tagged 0x02 and 0x04 but not
								// the one tagged 0x08.
								this.KeyboardList[i].IsChecked = (allFuncInfo.KeyboardHead.Head & this.KeyboardList[i].Tag) == this.KeyboardList[i].Tag;
							}

							this.FillParams(this.Device as BHCommDevice, null);
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key267/*下载[其他参数]参数成功!*/));
						}
						else
						{
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key268/*下载[其他参数]参数失败，请重新下载!*/));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 上传密码表库参数
		/// </summary>
		private void UploadPasswordTableAction(Action callback)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// No table is passed in the call itself. In single mode the device given here is
				// the GetCloneDevice result, into which FillParams has already copied
				// PasswordList.
				YKTCmdHelper.Cmd0x8040018(0x804030, device, delegate(YKTResultCode resultCode) {
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
						resultAction(YKTResultCode.OK);
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};

			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key269/*确定要上传[密码表库]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				 {
					 if (dialogResult == DialogResultEx.Yes)
					 {
						 var clonedDevice = this.GetCloneDevice();
						 processAction(clonedDevice, resultCode =>
						 {
							 callback();
							 if (resultCode.IsOK())
							 {
								 MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key270/*上传[密码表库]参数成功!*/));
							 }
							 else
							 {
								 MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key271/*上传[密码表库]参数失败，请重新读取!*/));
							 }
						 });
					 }
					 else
					 {
						 callback();
					 }
				 });
			}
		}

		/// <summary>
		/// 下载密码表库参数
		/// </summary>
		private void DownloadPasswordTableAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key272/*确定要下载[密码表库]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					var device = this.GetCloneDevice();
					// Reads the table for the device with no door given. ParseParams clears
					// PasswordList and refills it from resultObj. FillParams then writes the UI
					// into the GetCloneDevice result rather than the focused object.
					YKTCmdHelper.Cmd0x8040019(0x804031/*获取密码表库*/, device, (BHCommDoor)null, delegate(YKTResultCode resultCode, BHCommDevice resultObj) {
						callback();
						if (resultCode.IsOK())
						{
							this.ParseParams(resultObj);
							this.FillParams(device, null);
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key273/*下载[密码表库]参数成功!*/)));
						}
						else
						{
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key274/*下载[密码表库]参数失败，请重新下载!*/)));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 下载语音播放
		/// </summary>
		private void DownloadSoundAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key275/*确定要下载语音参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
			{
				if (dialogResult == DialogResultEx.Yes)
				{
					var device = this.GetCloneDevice();
					YKTCmdHelper.Cmd0x804002A(device, delegate(YKTResultCode resultCode, SpeechSoundSwitchInfo resultInfo)
					{
						callback();
						if (resultCode.IsOK())
						{
							// Switches are matched by position. Switches beyond the length of
							// SoundRecordList are ignored, and records beyond the reply's length
							// keep their state.
							for (int i = 0; i < resultInfo.SoundsSwitchList.Count; i++)
							{
								if (this.SoundRecordList.Count > i)
								{
									this.SoundRecordList[i].IsOpen = resultInfo.SoundsSwitchList[i];
								}
							}
							this.FillParams(device, null);
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key276/*下载语音参数成功*/)));
						}
						else
						{
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key277/*下载语音参数失败，请重新下载!*/)));
						}
					});
				}
				else
				{
					callback();
				}
			});
		}

		/// <summary>
		/// 上传语音播放
		/// </summary>
		private void UploadSoundAction(Action callback)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction) {
				// Built when the action runs, one flag per SoundRecordList entry in list order.
				var sound = this.GetSpeechSoundsInfo();
				YKTCmdHelper.Cmd0x804002B(device, sound, delegate(YKTResultCode resultCode) {
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
						resultAction(YKTResultCode.OK);
					}
					else
					{
						resultAction(YKTResultCode.DeviceOffline);
					}
				});
			};
			if (Mode == TreeMode.Batches)
			{
				callback();
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
			else
			{

				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key278/*确定要上传[语音参数]参数吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
				{
					if (dialogResult == DialogResultEx.Yes)
					{
						var clonedDevice = this.GetCloneDevice();
						processAction(clonedDevice, resultCode =>
						{
							callback();
							if (resultCode.IsOK())
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key279/*上传[语音参数]参数成功!*/));
							}
							else
							{
								MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key280/*上传[语音参数]参数失败，请重新读取!*/));
							}
						});
					}
					else
					{
						callback();
					}
				});
			}
		}

		/// <summary>
		/// 刷新设备工作信息
		/// </summary>
		private void DownloadDevRunInfoRefreshAction(Action callback)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key282/*确定要刷新设备工作信息吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
			  {
				  // The callback is released as soon as the dialog closes. The refresh reports its
				  // own outcome because isShowMsg is true.
				  callback();
				  if (dialogResult == DialogResultEx.Yes)
				  {
					  this.GetDeviceRunInfo(true);
				  }
			  });
		}

		#endregion

		#region 运行参数

		private void usePasswod_Checked(object sender, RoutedEventArgs e)
		{
			// Validates against the communication password. UseBLPassword ends up as the dialog's
			// IsSuccessed, so an unsuccessful check turns the box back off.
			var dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
			dialog.ShowDialog(dialogResultArgs =>
			{
				this.UseBLPassword = dialog.IsSuccessed;
			});
		}

		private void btnSetPassword_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends Password2 to the device's IP. FillParams runs only on OK, and the code is
				// passed on either way so the caller or the batch dialog sees it.
				YKTCmdHelper.Cmd0x804001C(device.IP, this.Password2, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};
			var tmpPwd = 0;
			// Password2 must be blank or parse as an int, and it must also be at least four
			// characters long. "12a4" gets the digits-only message, "123" the length message, and
			// "1234" is sent. A digit string above int.MaxValue, such as 9999999999, fails
			// TryParse and gets the digits-only message.
			if (string.IsNullOrWhiteSpace(this.Password2) || int.TryParse(this.Password2, out tmpPwd))
			{
				if (this.Password2.Length >= 4)
				{
					// Batch mode passes processAction without a result handler in this control;
					// single mode goes to the focused device without asking for confirmation.
					if (Mode == TreeMode.Batches)
					{
						var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
						dialog.ShowDialog(null);
					}
					else
					{
						processAction(this.Device, resultCode =>
						{
							if (resultCode.IsOK())
							{
								MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
							}
							else
							{
								MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
							}
						});
					}
				}
				else
				{
					MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key285/*密码不能小于4位*/));
				}
			}
			else
			{
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key286/*密码只能输入数字*/));
			}
		}

		private void btnSetDefaultPassword_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends DEFAULT_PWD. FillParams afterwards still stores what Password2 holds, or
				// DEFAULT_PWD if Password2 is blank.
				YKTCmdHelper.Cmd0x804001C(device.IP, BH804Control.DEFAULT_PWD, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnSetKeyboardInfo_Click(object sender, RoutedEventArgs e)
		{
			// The setters from here on all follow one pattern. Each sends one command with a value
			// built from the UI, runs FillParams on OK and passes the code on. Single mode uses
			// the focused device without confirmation.
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the keyboard mask from GetKeyboardInfo.
				YKTCmdHelper.Cmd0x804000E(device, this.GetKeyboardInfo(), delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnSetInterlock_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the four interlock flags from GetInterlockingInfo.
				YKTCmdHelper.Cmd0x804000F(device, this.GetInterlockingInfo(), delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnPersonnelLimit_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the personnel limits and counts from GetPersonnelCountInfo.
				YKTCmdHelper.Cmd0x8040010(device, this.GetPersonnelCountInfo(), delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnSetMainEngineInfo_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the main-engine settings, which GetMainEngineInfo narrows to byte and
				// ushort.
				YKTCmdHelper.Cmd0x8040011(device, this.GetMainEngineInfo(), delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnSetReadCardSound_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the read-card sound settings from GetReadCardSoundInfo.
				YKTCmdHelper.Cmd0x8040012(device, this.GetReadCardSoundInfo(), delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btn_SetFireMode_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the fire-fighting alarm mode.
				YKTCmdHelper.Cmd0x8040013(device, this.SelectedFireFightingAlarmType, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btn_SetSmog_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the smog alarm mode.
				YKTCmdHelper.Cmd0x8040014(device, this.SelectedSmogAlarmType, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						this.FillParams(this.Device as BHCommDevice, null);
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btn_SetBandit_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends only the bandit alarm mode.
				YKTCmdHelper.Cmd0x8040015(device, this.SelectedBanditAlarmType, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btn_SetDiscardAlarm_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// Sends the selected discard alarm type with Cmd0x804000B.
				YKTCmdHelper.Cmd0x804000B(device, this.SelectedDiscardAlarmType, delegate(YKTResultCode resultCode)
				{
					if (resultCode.IsOK())
					{
						this.FillParams(device as BHCommDevice, null);
					}
					resultAction(resultCode);
				});
			};

			if (Mode != TreeMode.Batches)
			{
				processAction(this.Device, resultCode =>
				{
					if (resultCode.IsOK())
					{
						MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key283/*修改密码成功!*/)));
					}
					else
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key284/*修改密码失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
					}
				});
			}
			else
			{
				var dialog = new BatchDeviceParamsDialog(this.TreeType, processAction);
				dialog.ShowDialog(null);
			}
		}

		private void btnTrigger_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				// The alarm type is the button's Tag, parsed as an int when the action runs; a
				// non-numeric Tag throws FormatException at that point.
				int value = int.Parse((sender as PathButton).Tag.ToString());
				DeviceAlarmType deviceAlarmType = (DeviceAlarmType)value;
				YKTCmdHelper.Cmd0x804000A(device, deviceAlarmType, delegate(YKTResultCode resultCode)
				{
					resultAction(resultCode);
				});
			};

			// The focused object must be a BHCommDevice, even in batch mode; otherwise only the
			// select-a-device message appears.
			if (this.DeviceNode != null && this.DeviceNode.ObjectInfo != null && this.DeviceNode.ObjectInfo is BHCommDevice)
			{
				if (Mode != TreeMode.Batches)
				{
					processAction(this.Device, resultCode =>
					{
						if (resultCode.IsOK())
						{
							MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key287/*手动触发报警成功!*/)));
						}
						else
						{
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key288/*手动触发报警失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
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
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key289/*请先选定设备!*/));
			}
		}

		private void btnRemoveTrigger_Click(object sender, RoutedEventArgs e)
		{
			Action<MJNetDevice, Action<YKTResultCode>> processAction = delegate(MJNetDevice device, Action<YKTResultCode> resultAction)
			{
				int value = int.Parse((sender as PathButton).Tag.ToString());
				DeviceAlarmType deviceAlarmType = (DeviceAlarmType)value;
				// Sends the alarm type given by the button's Tag with Cmd0x804000B.
				YKTCmdHelper.Cmd0x804000B(device, deviceAlarmType, delegate(YKTResultCode resultCode)
				{
					resultAction(resultCode);
				});
			};

			if (this.DeviceNode != null && this.DeviceNode.ObjectInfo != null && this.DeviceNode.ObjectInfo is BHCommDevice)
			{
				if (Mode != TreeMode.Batches)
				{
					processAction(this.Device, resultCode =>
					{
						if (resultCode.IsOK())
						{
							MessageBoxEx.ShowDialog((Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key290/*取消触发报警成功!*/)));
						}
						else
						{
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key291/*取消触发报警失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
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
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key289/*请先选定设备!*/));
			}
		}

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			if (this.DeviceNode != null && this.DeviceNode.ObjectInfo != null && this.DeviceNode.ObjectInfo is BHCommDevice)
			{
				var device = this.DeviceNode.ObjectInfo as BHCommDevice;
				// Saves only when Check finds no duplicate passwords. FillParams writes into the
				// focused object itself, and the message reflects the Cmd0x0005 result code.
				if (Check())
				{
					this.FillParams(device, resultCode =>
					{
						if (resultCode.IsOK())
						{
							MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key292/*暂存成功!*/));
						}
						else
						{
							MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key293/*暂存失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
						}
					});
				}
			}
			else
			{
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key289/*请先选定设备!*/));
			}
		}

		private void btnAllDownload_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key294/*成功需从设备上读取设备和门数据，是否继续？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {
				if (dialogResult == DialogResultEx.Yes)
				{
					try
					{
						// Set before any work starts. Every path that reaches a reply clears it
						// again, whether the read fails or the last object has been handled.
						this.IsInProcessOfLoading = true;

						// Door objects under the focused device, taken from tree nodes whose type
						// is BHCommDoor or a subtype of it according to BaseObject.IsSubclassOf.
						// Children without a node are skipped.
						List<BHCommDoor> doorList = new List<BHCommDoor>();
						var cloneDeivce = this.GetCloneDevice();


						this.Device.Childs.ToList().ForEach(c =>
						{
							var doorNode = DeviceTreeHelper.Single.GetNode(c);
							if (doorNode != null && BaseObject.IsSubclassOf((ObjectType)doorNode.TypeID, ObjectType.BHCommDoor))
							{
								var door = doorNode.ObjectInfo as BHCommDoor;
								doorList.Add(door);
							}
						});

						// The GetCloneDevice result and the door list go out together. On OK the
						// returned device refreshes the UI through ParseParams before anything is
						// stored.
						YKTCmdHelper.Cmd0x8040031(cloneDeivce, doorList, delegate(YKTResultCode resultCode, BHCommDevice resultDev, List<BHCommDoor> resultDoorList)
						{
							if (resultCode.IsOK())
							{
								this.ParseParams(resultDev);
								// The device comes first, then the doors in the order they were
								// returned.
								List<BaseObject> objList = new List<BaseObject>();
								objList.Add(resultDev);
								objList.AddRange(resultDoorList);

								// Each object's Cmd0x0005 reply calls nextAction whatever its
								// code, so one failed object does not stop the others.
								Action<BaseObject, Action> asynProcessAction = delegate(BaseObject obj, Action nextAction)
								{
									YKTCmdHelper.Cmd0x0005(delegate(BaseObject newObject, YKTResultCode resultCode2)
									{
										nextAction();
									}, obj);
								};

								// Given to AsynForeachList as the final step; it clears the
								// loading flag and asks the user to save.
								Action endAction = delegate()
								{
									this.IsInProcessOfLoading = false;
									MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key295/*读取成功，请点击[保存]进行保存到配置软件*/));
								};

								CommFunction.AsynForeachList(objList, asynProcessAction, endAction);
							}
							else
							{
								this.IsInProcessOfLoading = false;
								MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key296/*读取失败，原因：[{0}]*/), Selnetix.Language.LanguageManager.GetString(resultCode)));
							}
						});
					}
					catch (Exception ex)
					{
						// Shows the exception text inside the localized error format.
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key297/*运行过程中发生错误！[{0}]*/), ex.Message));
					}
				}
			});
		}

		private void btnDefault_Click(object sender, RoutedEventArgs e)
		{
			// Character i being '1' opens SoundRecordList[i] further down. The string has 32
			// characters, so records from index 32 onward keep their current state.
			var strKeyboardRank = "00000100010111110011111111000000";

			this.SelectedSaveRecordMode = SaveRecordMode.Loop;

			// Every keyboard entry is checked and every interlock cleared.
			KeyboardList.ToList().ForEach(c => c.IsChecked = true);
			InterlockList.ToList().ForEach(c => c.IsChecked = false);

			this.SelectedFireFightingAlarmType = FireFightingAlarmType.Mode1;
			this.SelectedBanditAlarmType = BanditAlarmType.Mode1;


			this.ReadCardTimeIntervalSecond = 10;
			this.SelectedReadCardDataValidataMode = ReadCardDataValidataMode.Validata;
			this.UseMainBoardBuzzer = true;
			this.UseMonitor = true;

			// Clears holidays and passwords in the UI only; nothing is sent for them until an
			// upload.
			this.HolidayList.Clear();
			this.PasswordList.Clear();

			for (int i = 0; i < this.SoundRecordList.Count; i++)
			{
				if (this.SoundRecordList.Count > i && strKeyboardRank.Length > i)
				{
					this.SoundRecordList[i].IsOpen = strKeyboardRank[i] == '1';
				}
			}

			// Resets only the records of the group currently shown in the grid; this loop does not
			// visit other groups in OpenDoorTimeIntervalDic.
			foreach (var item in this.OpenDoorTimeIntervalList)
			{
				foreach (var itemTimeRecord in item.Items)
				{
					itemTimeRecord.Reset();
				}
			}
			this.OpenDoorTimeIntervalList[0].Items[0].Reset();

			// Takes the focused object as it is, without cloning; null if it is not a
			// BHCommDevice.
			var deviceCloned = this.Device as BHCommDevice;

			// One byte per door, passed with DoorAction.NormallyOpen to Cmd0x804001A.
			List<byte> tmpList = new List<byte>() { 1, 1, 1,1 };
			// The message appears whatever resultCode holds.
			YKTCmdHelper.Cmd0x804001A(deviceCloned, tmpList, DoorAction.NormallyOpen, delegate(YKTResultCode resultCode)
			{
				MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key302/*配置成功，请点击[上传按钮]保存配置到设备*/));
			});
		}

		private void btnReset_Click(object sender, RoutedEventArgs e)
		{
			// The communication password must be confirmed first, then the reset itself;
			// Cmd0x8040030 carries the reset to the device.
			var dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
			dialog.ShowDialog(dialogResultArgs =>
			{
				if (dialog.IsSuccessed)
				{
					MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key303/*确定要重置功能吗？*/), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult) {

						if (dialogResult == DialogResultEx.Yes)
						{
							YKTCmdHelper.Cmd0x8040030(this.Device, delegate(YKTResultCode resultCode)
							{
								if (resultCode.IsOK())
								{
									// On OK the UI defaults are applied through btnDefault_Click,
									// which also sends its own Cmd0x804001A and shows its own
									// message. FillParams then stores the defaults on the focused
									// object.
									this.btnDefault_Click(null, null);
									this.FillParams(this.Device as BHCommDevice, null);
									MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key304/*重置成功，请点击[上传按钮]保存配置到设备*/));
								}
								else
								{
									MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key305));
								}
							});
						}
					});
				}
			});
		}

		/// <summary>
		/// Writes every UI value into device, then passes the device to Cmd0x0005 and forwards that
		/// code to resultAction when one is given. A null device returns at once, and resultAction
		/// is never called.
		/// </summary>
		private void FillParams(BHCommDevice device, Action<YKTResultCode> resultAction = null)
		{
			if (device == null)
			{
				return;
			}

			// Zero span used to drop interval entries whose start and end are both zero.
			TimeSpan compareSapn = new TimeSpan(0);

			device.Password = string.IsNullOrWhiteSpace(this.Password2) ? BH804Control.DEFAULT_PWD : this.Password2;

			device.SaveRecordMode = (int)this.SelectedSaveRecordMode;
			device.FQHMode = (int)this.SelectedFQHMode;
			device.ReadCardTimeIntervalSecond = this.ReadCardTimeIntervalSecond;
			device.UseReadCardValidata = (int)this.SelectedReadCardDataValidataMode;
			device.UseMainBoardBuzzer = this.UseMainBoardBuzzer;
			device.UseCardBecomeDueRemind = this.UseCardBecomeDueRemind;
			device.UseMonitor = this.UseMonitor;
			device.UseBlackListAlarm = this.UseBlackListAlarm;
			device.UseAntiDetection = this.UseAntiDetection;
			device.UseChecked485 = this.UseChecked485;
			device.UseFireFightingAlarm = this.UseFireFightingAlarm;
			device.CurrentFireFightingAlarmType = (int)this.SelectedFireFightingAlarmType;
			device.UseSmogAlarm = this.UseSmogAlarm;
			device.CurrentSmogAlarmType = (int)this.SelectedSmogAlarmType;
			device.UseBanditAlarm = this.UseBanditAlarm;
			device.CurrentBanditAlarmType = (int)this.SelectedBanditAlarmType;

			// For each group: flatten the records, keep entries with a non-zero start or end, and
			// add or replace the device entry under (int)group only if something remains. A group
			// that is all zeros leaves any existing device entry for that key unchanged.
			foreach (var item in this.OpenDoorTimeIntervalDic)
			{
				var tmpList = ConvertTo(item.Value);
				if (tmpList.Count > 0)
				{
					var tmpList2 = tmpList.FindAll(c => c.StartTime != compareSapn || c.EndTime != compareSapn);
					if (tmpList2 != null && tmpList2.ToList().Count > 0)
					{
						if (!device.OpenDoorTimeIntervalList.ContainsKey((int)item.Key))
						{
							device.OpenDoorTimeIntervalList.Add((int)item.Key, tmpList2);
						}
						else
						{
							device.OpenDoorTimeIntervalList[(int)item.Key] = tmpList2;
						}
					}
				}
			}

			// Replaces the device's holiday list with one converted from the current rows.
			device.HolidayList = ConvertToHoliday(this.HolidayList.ToList());

			// The mask is rebuilt from zero by OR-ing the checked tags, so entries tagged 0x01 and
			// 0x04 give 5.
			device.KeyboardHead = 0;

			var switchList = this.KeyboardList.Where(c => c.IsChecked);
			if (switchList != null)
			{
				KeyboardHeadType m_KeyboardHeadType = 0;
				switchList.ToList().ForEach(c =>
				{
					m_KeyboardHeadType |= c.Tag;
				});
				device.KeyboardHead = (int)m_KeyboardHeadType;
			}

			// One flag per interlock entry, in list order.
			device.Interlock = this.InterlockList.Select(c => c.IsChecked).ToList();

			device.TotalCountLimit = this.TotalCountLimit;
			device.DoorLimit1 = this.DoorLimit1;
			device.DoorLimit2 = this.DoorLimit2;
			device.DoorLimit3 = this.DoorLimit3;
			device.DoorLimit4 = this.DoorLimit4;

			device.DoorPersonnel1 = this.DoorPersonnel1;
			device.DoorPersonnel2 = this.DoorPersonnel2;
			device.DoorPersonnel3 = this.DoorPersonnel3;
			device.DoorPersonnel4 = this.DoorPersonnel4;
			device.UseMainEngine = this.UseMainEngine;

			device.EnterSecond = this.EnterSecond;
			device.LeaveSecond = this.LeaveSecond;
			device.BFPwd = this.BFPwd;
			device.CFPwd = this.CFPwd;
			device.AlarmSecond = (uint)this.AlarmSecond;

			device.UseSoundMsg = this.UseSoundMsg;
			device.SoundMsgType = (int)this.SelectedSoundMsgType;
			device.SoundMsgBeginTime = this.SoundMsgBeginTime;
			device.SoundMsgEndTime = this.SoundMsgEndTime;
			device.BFAlarmState = this.BFAlarmState;
			device.BFType = (int)this.SelectedBFType;

			// One flag per sound record, in list order, matching the order GetSpeechSoundsInfo
			// uses.
			device.SoundSwitch = this.SoundRecordList.Select(c => c.IsOpen).ToList();
			// A new list built from the current PasswordList rows.
			device.PasswordList = this.PasswordList.ToList();

			YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
			{
				if (resultAction != null)
				{
					resultAction(resultCode);
				}
			}, device);
		}

		/// <summary>
		/// Loads a device object into the UI. The interval dictionary and PasswordList are rebuilt
		/// from empty first, so nothing from an earlier device remains. A null device returns
		/// before anything is cleared.
		/// </summary>
		private void ParseParams(BHCommDevice device)
		{
			if (device == null)
			{
				return;
			}
			this.OpenDoorTimeIntervalDic.Clear();
			this.PasswordList.Clear();
			// Fresh lists for every enum value, the same shape the constructor builds.
			foreach (TimeIntervalGroup item in Enum.GetValues(typeof(TimeIntervalGroup)))
			{
				this.OpenDoorTimeIntervalDic.Add(item, TimeIntervalBH804RecordV2.Create().ToList());
			}

			// DEFAULT_PWD is shown as an empty box, the inverse of FillParams.
			this.Password2 = device.Password == BH804Control.DEFAULT_PWD ? string.Empty : device.Password;

			this.SelectedSaveRecordMode = (SaveRecordMode)device.SaveRecordMode;
			this.SelectedFQHMode = (FQHMode)device.FQHMode;
			this.ReadCardTimeIntervalSecond = device.ReadCardTimeIntervalSecond;
			this.SelectedReadCardDataValidataMode = (ReadCardDataValidataMode)device.UseReadCardValidata;
			this.UseMainBoardBuzzer = device.UseMainBoardBuzzer;
			this.UseCardBecomeDueRemind = device.UseCardBecomeDueRemind;
			this.UseMonitor = device.UseMonitor;
			this.UseBlackListAlarm = device.UseBlackListAlarm;
			this.UseAntiDetection = device.UseAntiDetection;
			this.UseChecked485 = device.UseChecked485;
			this.UseFireFightingAlarm = device.UseFireFightingAlarm;
			this.SelectedFireFightingAlarmType = (FireFightingAlarmType)device.CurrentFireFightingAlarmType;
			this.UseSmogAlarm = device.UseSmogAlarm;
			this.SelectedSmogAlarmType = (SmogAlarmType)device.CurrentSmogAlarmType;
			this.UseBanditAlarm = device.UseBanditAlarm;
			this.SelectedBanditAlarmType = (BanditAlarmType)device.CurrentBanditAlarmType;
			// Device intervals are placed by group key, then by record Order, then by item Week.
			// Groups unknown to the enum and intervals whose Week has no matching item are
			// skipped.
			foreach (var tmpDic in device.OpenDoorTimeIntervalList)
			{
				if (OpenDoorTimeIntervalDic.ContainsKey((TimeIntervalGroup)tmpDic.Key))
				{
					var tmpList = OpenDoorTimeIntervalDic[(TimeIntervalGroup)tmpDic.Key];
					foreach (var interval in tmpDic.Value)
					{
						var tmpItem = tmpList.Find(c => c.Order == interval.Order);
						var tmpItem2 = tmpItem.Items.ToList().Find(c => c.Week == interval.Week);
						if (tmpItem2 != null)
						{
							tmpItem2.StartTime = interval.StartTime;
							tmpItem2.EndTime = interval.EndTime;
						}
					}
				}
			}
			// The selected group's key always exists here because every enum value was just added.
			this.OpenDoorTimeIntervalList = new ObservableCollection<TimeIntervalBH804RecordV2>(this.OpenDoorTimeIntervalDic[this.SelectedTimeIntervalGroup]);

			// A new collection replaces the old one, so anything still bound to the previous
			// collection no longer follows HolidayList.
			this.HolidayList = new ObservableCollection<HolidayRecordV2>(ConvertToHoliday(device.HolidayList));
			foreach (var item in this.KeyboardList)
			{
				// Checked only when every bit of the entry's Tag is set in KeyboardHead.
				item.IsChecked = (device.KeyboardHead & (int)item.Tag) == (int)item.Tag;
			}

			// Copies as many flags as both lists hold; a null or shorter device list leaves the
			// remaining entries as they were.
			for (int i = 0; i < this.InterlockList.Count; i++)
			{
				if (device.Interlock != null && device.Interlock.Count > i)
				{
					this.InterlockList[i].IsChecked = device.Interlock[i];
				}
			}

			this.TotalCountLimit = device.TotalCountLimit;

			this.DoorLimit1 = device.DoorLimit1;
			this.DoorLimit2 = device.DoorLimit2;
			this.DoorLimit3 = device.DoorLimit3;
			this.DoorLimit4 = device.DoorLimit4;

			this.DoorPersonnel1 = device.DoorPersonnel1;
			this.DoorPersonnel2 = device.DoorPersonnel2;
			this.DoorPersonnel3 = device.DoorPersonnel3;
			this.DoorPersonnel4 = device.DoorPersonnel4;
			this.UseMainEngine = device.UseMainEngine;

			this.EnterSecond = device.EnterSecond;
			this.LeaveSecond = device.LeaveSecond;
			this.BFPwd = device.BFPwd;
			this.CFPwd = device.CFPwd;
			this.AlarmSecond = (int)(device.AlarmSecond);

			this.UseSoundMsg = device.UseSoundMsg;
			this.SelectedSoundMsgType = (SoundMsgType)device.SoundMsgType;
			this.SoundMsgBeginTime = device.SoundMsgBeginTime;
			this.SoundMsgEndTime = device.SoundMsgEndTime;
			this.BFAlarmState = device.BFAlarmState;
			this.SelectedBFType = (BFType)device.BFType;


			// Matched by position; extra device switches are ignored.
			for (int i = 0; i < device.SoundSwitch.Count; i++)
			{
				if (this.SoundRecordList.Count > i)
				{
					this.SoundRecordList[i].IsOpen = device.SoundSwitch[i];
				}
			}

			// Adds a Clone of each device entry, so editing a row does not touch the device's own
			// list objects.
			if (device.PasswordList != null && device.PasswordList.Count > 0)
			{
				for (int i = 0; i < device.PasswordList.Count; i++)
				{
					this.PasswordList.Add(device.PasswordList[i].Clone());
				}
			}
		}

		/// <summary>
		/// Returns false and shows a message when Distinct finds fewer items than the list holds,
		/// meaning there is a duplicate under PasswordInfo's own equality. An empty list passes.
		/// </summary>
		private bool Check()
		{
			if (PasswordList != null && PasswordList.Count > 0)
			{
				if (PasswordList.Distinct().ToList().Count < PasswordList.Count)
				{
					MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key306/*密码表库中存在重复的密码*/));
					return false;
				}
			}

			return true;
		}

		#region 上下班/假期
		/// <summary>
		/// Converts UI holiday rows to BLHoliday objects for the device object; null input gives an
		/// empty list.
		/// </summary>
		private List<BLHoliday> ConvertToHoliday(List<HolidayRecordV2> recordList)
		{
			List<BLHoliday> tmpList = new List<BLHoliday>();
			if (recordList != null)
			{
				recordList.ForEach(c =>
				{
					tmpList.Add(ConvertToHoliday(c));
				});
			}
			return tmpList;
		}

		/// <summary>
		/// Field-for-field mapping; Mode is stored as an int and cast back in the reverse
		/// conversion.
		/// </summary>
		private BLHoliday ConvertToHoliday(HolidayRecordV2 record)
		{
			BLHoliday holiday = new BLHoliday();

			holiday.Name = record.HolidayName;
			holiday.StartTime = record.StartHolidayTime;
			holiday.EndTime = record.EndHolidayTime;
			holiday.Remark = record.Remark;
			holiday.UseLoop = record.UseLoop;
			holiday.IsProhibitOpenDoor = record.IsProhibitOpenDoor;
			holiday.HolidayMode = (int)record.Mode;

			return holiday;
		}

		/// <summary>
		/// Converts stored BLHoliday objects back to UI rows; null input gives an empty list.
		/// </summary>
		private List<HolidayRecordV2> ConvertToHoliday(List<BLHoliday> recordList)
		{
			List<HolidayRecordV2> tmpList = new List<HolidayRecordV2>();
			if (recordList != null)
			{
				recordList.ForEach(c =>
				{
					tmpList.Add(ConvertToHoliday(c));
				});
			}
			return tmpList;
		}

		private HolidayRecordV2 ConvertToHoliday(BLHoliday record)
		{
			HolidayRecordV2 holiday = new HolidayRecordV2();

			holiday.HolidayName = record.Name;
			holiday.StartHolidayTime = record.StartTime;
			holiday.EndHolidayTime = record.EndTime;
			holiday.Remark = record.Remark;
			holiday.UseLoop = record.UseLoop;
			holiday.IsProhibitOpenDoor = record.IsProhibitOpenDoor;
			holiday.Mode = (HolidayMode)record.HolidayMode;

			return holiday;
		}

		/// <summary>
		/// Expands each holiday into one entry per day for Cmd0x8040007. DayCount 3 starting on day
		/// D gives entries for D, D+1 and D+2, while DayCount 1 gives D only. DayCount 0 or less
		/// gives nothing, because the loop never runs. Null or empty input returns an empty list.
		/// </summary>
		private List<Selnetix.FC8800.Struct.HolidayInfo> ConvertToHolidayV2(List<HolidayRecordV2> recordList)
		{
			var returnList = new List<Selnetix.FC8800.Struct.HolidayInfo>();
			if (recordList != null && recordList.Count > 0)
			{
				int order = 1;
				foreach (var item in recordList)
				{
					if (item.DayCount == 1)
					{
						var holidayInfo = new Selnetix.FC8800.Struct.HolidayInfo();
						holidayInfo.Mode = (byte)(int)item.Mode;
						holidayInfo.IsLoop = item.UseLoop;
						holidayInfo.Order = (byte)order;
						holidayInfo.HolidayTime = item.StartHolidayTime;
						returnList.Add(holidayInfo);
					}
					else
					{
						for (int i = 0; i < item.DayCount;i++ )
						{
						var holidayInfo = new Selnetix.FC8800.Struct.HolidayInfo();
						holidayInfo.Mode = (byte)(int)item.Mode;
						holidayInfo.IsLoop = item.UseLoop;
						holidayInfo.Order = (byte)order;
						holidayInfo.HolidayTime = item.StartHolidayTime.AddDays(i);
						returnList.Add(holidayInfo);
						}
					}
				}
			}
			return returnList;
		}
		#endregion

		#region 出门按钮表

		/// <summary>
		/// Flattens records into one BLOpenDoorTimeInterval per item, each carrying its record's
		/// Order and its item's Week; 8 records of 7 items give 56 entries. Null input gives an
		/// empty list.
		/// </summary>
		private List<BLOpenDoorTimeInterval> ConvertTo(List<TimeIntervalBH804RecordV2> recordList)
		{
			List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();
			if (recordList != null)
			{
				recordList.ForEach(c =>
				{
					tmpList.AddRange(ConvertTo(c));
				});
			}
			return tmpList;
		}

		private List<BLOpenDoorTimeInterval> ConvertTo(TimeIntervalBH804RecordV2 record)
		{
			List<BLOpenDoorTimeInterval> tmpList = new List<BLOpenDoorTimeInterval>();
			foreach (var item in record.Items)
			{
				var model = new BLOpenDoorTimeInterval();
				model.StartTime = item.StartTime;
				model.EndTime = item.EndTime;
				model.Order = record.Order;
				model.Week = item.Week;
				tmpList.Add(model);
			}
			return tmpList;
		}

		/// <summary>
		/// 转换为要显示的
		/// </summary>
		/// <param name="timeInfoList"></param>
		/// <returns></returns>
		private List<TimeIntervalBH804RecordV2> ConvertToTimeInfo(List<TimeIntervalInfoV2> timeInfoList)
		{
			Dictionary<int, List<ItemTimeRecord>> tmpDic = null;
			tmpDic = new Dictionary<int, List<ItemTimeRecord>>();

			List<TimeIntervalBH804RecordV2> tmpList2 = new List<TimeIntervalBH804RecordV2>();
			// Accepts exactly 56 entries; any other count, or null, returns an empty list. Entry n
			// goes to Week n / 8 + 1 and Order n % 8 + 1, so entry 19 becomes Week 3, Order 4.
			if (timeInfoList != null && timeInfoList.Count == 56)
			{
				int i = 0;
				int j = 0;
				// i steps through the seven Week blocks eight at a time while j fixes the slot.
				// After i reaches 48 it is set to -8, so the step brings it back to 0 and j moves
				// to the next slot. When j reaches 8, all 56 entries have been read.
				for (; i <= timeInfoList.Count; i += 8)
				{
					var timeInfo = new ItemTimeRecord(timeInfoList[i + j].StartTime, timeInfoList[i + j].EndTime);
					timeInfo.Week = i / 8 + 1;

					if (tmpDic.ContainsKey(j + 1))
					{
						tmpDic[j + 1].Add(timeInfo);
					}
					else
					{
						tmpDic.Add(j + 1, new List<ItemTimeRecord> { timeInfo });
					}

					if (i == timeInfoList.Count - 8)
					{
						i = -8;
						j++;
					}
					if (j == 8)
					{
						break;
					}
				}

				// Each of the 8 records, Order 1 to 8, gets its slot's seven items in Week order.
				for (int k = 0; k < 8; k++)
				{
					TimeIntervalBH804RecordV2 record = new TimeIntervalBH804RecordV2();
					record.Order = k + 1;
					record.Items = new ObservableCollection<ItemTimeRecord>(tmpDic[k + 1]);

					tmpList2.Add(record);
				}

			}
			return tmpList2;
		}

		/// <summary>
		/// Inverse layout: accepts exactly 8 records, each holding at least 7 Items, and other
		/// counts return an empty list. Output n comes from record n % 8, item n / 8, so output 19
		/// is record index 3, item index 2. With records in Order and items in Week order, this
		/// matches the 56-entry conversion above.
		/// </summary>
		private List<TimeIntervalInfoV2> ConvertToTimeInfo(List<TimeIntervalBH804RecordV2> timeInfoList)
		{
			List<TimeIntervalInfoV2> tmpList = new List<TimeIntervalInfoV2>();
			if (timeInfoList != null && timeInfoList.Count == 8)
			{
				int i = 0;
				int j = 0;
				for (; i < timeInfoList.Count; i++)
				{
					var record = timeInfoList[i].Items[j];
					TimeIntervalInfoV2 info = new TimeIntervalInfoV2();
					info.StartTime = record.StartTime;
					info.EndTime = record.EndTime;
					tmpList.Add(info);

					// After the last record, i is set to -1, so the increment brings it back to 0
					// and j moves to the next item. Stopping when j reaches 7 gives 7 × 8 = 56
					// entries.
					if (i == timeInfoList.Count - 1)
					{
						i = -1;
						j++;
					}
					if (j == 7)
					{
						break;
					}
				}
			}
			return tmpList;
		}

		#endregion

		/// <summary>
		/// With isShowMsg false, as from Init, a failed read is silent and the fields keep their
		/// values. The refresh button passes true so both outcomes are reported.
		/// </summary>
		private void GetDeviceRunInfo(bool isShowMsg = false)
		{
			YKTCmdHelper.Cmd0x8040002(this.Device, delegate(YKTResultCode resultCode, RunInfo runInfo)
			{
				if (resultCode.IsOK())
				{
					if (isShowMsg)
					{
						MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key307/*刷新设备工作信息成功！*/));
					}
					this.RunDays = runInfo.RunDays;
					this.FormatCount = runInfo.FormatCount;
					this.DogResetCount = runInfo.DogResetCount;
					this.UPSState = Selnetix.Language.LanguageManager.GetString(runInfo.State);
					// Built from a magnitude and a sign flag, so Temperature 12.5 with
					// IsPositiveNum false gives -12.5.
					this.DeviceTemperature = runInfo.Temperature.IsPositiveNum ? runInfo.Temperature.Temperature : -runInfo.Temperature.Temperature;
					this.PowerUpTime = runInfo.StartTime;
					this.InputVoltage = runInfo.Voltage.Voltage;
				}
				else
				{
					if (isShowMsg)
					{
						MessageBoxEx.ShowDialog(string.Format(Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key308/*刷新设备工作信息失败，原因：[{0}]*/), (Selnetix.Language.LanguageManager.GetString(resultCode))));
					}
				}
			});
		}

		/// <summary>
		/// Reads the time from Cmd0x0013, then the device's own clock.
		/// </summary>
		private void GetTime()
		{
			YKTCmdHelper.Cmd0x0013(delegate(YKTResultCode resultCode, DateTime dTime)
			{
				if (resultCode.IsOK())
				{
					SysDateTime = dTime;
				}

				// The device time is requested only after Cmd0x0013 replies, whether or not that
				// reply is OK, and only if a device is focused at that moment.
				if (this.Device != null)
				{
					YKTCmdHelper.Cmd0x804001E(this.Device, delegate(YKTResultCode resultCode2, DateTime devTime)
					{
						if (resultCode2.IsOK())
						{
							this.DevDateTime = devTime;
							this.clock.Start(devTime);
						}
					});
				}
			});
		}

		/// <summary>
		/// ORs the Tags of the checked entries, starting from zero, so entries tagged 0x01 and 0x04
		/// give a Head of 0x05.
		/// </summary>
		private KeyboardInfo GetKeyboardInfo()
		{
			KeyboardHeadType m_HeadType = 0;
			this.KeyboardList.ToList().ForEach(c =>
			{
				if (c.IsChecked)
				{
					m_HeadType |= c.Tag;
				}
			});

			KeyboardInfo keyboardInfo = new KeyboardInfo();
			keyboardInfo.Head = m_HeadType;

			return keyboardInfo;
		}

		/// <summary>
		/// Reads the four interlock entries by index; it depends on InterlockList holding at least
		/// four.
		/// </summary>
		private InterlockingInfo GetInterlockingInfo()
		{
			InterlockingInfo interlockingInfo = new InterlockingInfo();
			interlockingInfo.DoorLock1 = this.InterlockList[0].IsChecked;
			interlockingInfo.DoorLock2 = this.InterlockList[1].IsChecked;
			interlockingInfo.DoorLock3 = this.InterlockList[2].IsChecked;
			interlockingInfo.DoorLock4 = this.InterlockList[3].IsChecked;
			return interlockingInfo;
		}

		/// <summary>
		/// Packs the total limit and the four per-door limits and counts into one object for
		/// Cmd0x8040010 and Cmd0x8040009.
		/// </summary>
		private PersonnelCountInfo GetPersonnelCountInfo()
		{
			PersonnelCountInfo personnelCountInfo = new PersonnelCountInfo();
			personnelCountInfo.TotalCountUpperLimit = this.TotalCountLimit;
			personnelCountInfo.DoorUpperLimit1 = this.DoorLimit1;
			personnelCountInfo.DoorUpperLimit2 = this.DoorLimit2;
			personnelCountInfo.DoorUpperLimit3 = this.DoorLimit3;
			personnelCountInfo.DoorUpperLimit4 = this.DoorLimit4;
			personnelCountInfo.DoorCount1 = this.DoorPersonnel1;
			personnelCountInfo.DoorCount2 = this.DoorPersonnel2;
			personnelCountInfo.DoorCount3 = this.DoorPersonnel3;
			personnelCountInfo.DoorCount4 = this.DoorPersonnel4;
			return personnelCountInfo;
		}

		/// <summary>
		/// EnterSecond and LeaveSecond narrow to byte and AlarmSecond to ushort, so values above
		/// 255 or 65535 wrap; an EnterSecond of 300 is sent as 44.
		/// </summary>
		private MainEngineInfo GetMainEngineInfo()
		{
			MainEngineInfo mainEngineInfo = new MainEngineInfo();
			mainEngineInfo.AlarmSecond = (ushort)this.AlarmSecond;
			mainEngineInfo.AlarmStatus = this.UseMainEngine;
			mainEngineInfo.BFPwd = this.BFPwd;
			mainEngineInfo.CFPwd = this.CFPwd;
			mainEngineInfo.EnterDelaySecond = (byte)this.EnterSecond;
			mainEngineInfo.LeaveDelaySecond = (byte)this.LeaveSecond;
			return mainEngineInfo;
		}

		/// <summary>
		/// Packs the read-card sound window, the selected SoundMsgType as MsgOrder, and the on/off
		/// flag.
		/// </summary>
		private ReadCardSoundInfo GetReadCardSoundInfo()
		{
			ReadCardSoundInfo readCardSoundInfo = new ReadCardSoundInfo();
			readCardSoundInfo.EndTime = this.SoundMsgEndTime;
			readCardSoundInfo.MsgOrder = this.SelectedSoundMsgType;
			readCardSoundInfo.SoundStatus = this.UseSoundMsg;
			readCardSoundInfo.StartTime = this.SoundMsgBeginTime;
			return readCardSoundInfo;
		}

		/// <summary>
		/// One flag per SoundRecordList entry, in list order; an empty list gives an empty switch
		/// list.
		/// </summary>
		private SpeechSoundSwitchInfo GetSpeechSoundsInfo()
		{
			SpeechSoundSwitchInfo info = new SpeechSoundSwitchInfo();
			info.SoundsSwitchList = new List<bool>();
			this.SoundRecordList.ToList().ForEach(c =>
			{
				info.SoundsSwitchList.Add(c.IsOpen);
			});
			return info;
		}

		/// <summary>
		/// Returns null when nothing is focused. Otherwise it passes the BaseObject.Clone result
		/// through FillParams, which also sends it to Cmd0x0005 with no resultAction.
		/// </summary>
		private BHCommDevice GetCloneDevice()
		{
			BHCommDevice dobj = null;
			if (this.Device != null)
			{
				dobj = BaseObject.Clone<BHCommDevice>(this.Device as BHCommDevice);
				this.FillParams(dobj);
			}
			return dobj;
		}

		#endregion
	}
}
