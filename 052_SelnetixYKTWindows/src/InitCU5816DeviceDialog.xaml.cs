/*
 * Collects initialization settings for a device through bindable properties and, on confirmation,
 * copies them into the CU5816InitDeviceInfo exposed as CurrentInfo. The constructor stores the
 * passed parameters and fills the time choices. The one-time Loaded handler builds 32 expander
 * records, shows the first 16, resolves the model type and copies the serial number and name from
 * the parameters. The radio and switch handlers rename, retime or reshow those same record
 * objects, so CacheList and ExpandItemRecordList share instances and an edit made through either
 * list is seen by both. OnOKClick writes the result only after the device name passes Check.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.FC8800.Struct;
using Selnetix.Search;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// InitCU5816DeviceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InitCU5816DeviceDialog : CustomControl.BasePopupWindowV2
    {
        /// <summary>
        /// m_BLControllerParams may be null; the Loaded handler and ParseParams both skip their
        /// parameter-based steps in that case.
        /// </summary>
        public InitCU5816DeviceDialog(BLControllerParams m_BLControllerParams)
        {
            InitializeComponent();

            // Expander records are built on Loaded, not here, so ExpandItemRecordList and
            // CacheList stay null until the window loads; the radio and switch handlers test for
            // that.
            Loaded += InitBHDeviceDialog_Loaded;

            CurrentParams = m_BLControllerParams;
            CurrentInfo = new CU5816InitDeviceInfo();

            // Choices offered for SelectedTime: 0.5, then whole numbers 1 through 50, then 65535,
            // giving 52 entries in that order.
            TimeList = new ObservableCollection<double>();
            TimeList.Add(0.5);
            for (int i = 1; i <= 50; i++)
            {
                TimeList.Add(i);
            }
            TimeList.Add(65535);

            // Matches the registered default of 2 and the value RadioButton_Checked resets records
            // to.
            SelectedTime = 2;
        }

        /// <summary>
        /// Source of SerialNumber and Model; its Model string is also the key of the DeviceConfig
        /// lookup that sets the Model property.
        /// </summary>
        public BLControllerParams CurrentParams { get; set; }

        /// <summary>
        /// Result object; OnOKClick writes into it only after Check passes, so a caller reading it
        /// after a rejected or cancelled dialog finds it untouched by this class.
        /// </summary>
        public CU5816InitDeviceInfo CurrentInfo { get; set; }

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(BoardMode), typeof(InitCU5816DeviceDialog), new PropertyMetadata(BoardMode.Lift));
        public BoardMode Mode
        {
            get { return (BoardMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public static readonly DependencyProperty WeigendModeProperty = DependencyProperty.Register("WeigendMode", typeof(ReadCardType), typeof(InitCU5816DeviceDialog), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public ReadCardType WeigendMode
        {
            get { return (ReadCardType)GetValue(WeigendModeProperty); }
            set { SetValue(WeigendModeProperty, value); }
        }

        public static readonly DependencyProperty RelayOutputTypeProperty = DependencyProperty.Register("RelayOutputType", typeof(RelayOutputType), typeof(InitCU5816DeviceDialog), new PropertyMetadata(RelayOutputType.NoOutput));
        public RelayOutputType RelayOutputType
        {
            get { return (RelayOutputType)GetValue(RelayOutputTypeProperty); }
            set { SetValue(RelayOutputTypeProperty, value); }
        }

        public static readonly DependencyProperty FireFightingAlarmTypeModeProperty = DependencyProperty.Register("FireFightingAlarmTypeMode", typeof(FireFightingAlarmType64), typeof(InitCU5816DeviceDialog), new PropertyMetadata(FireFightingAlarmType64.Close));
        public FireFightingAlarmType64 FireFightingAlarmTypeMode
        {
            get { return (FireFightingAlarmType64)GetValue(FireFightingAlarmTypeModeProperty); }
            set { SetValue(FireFightingAlarmTypeModeProperty, value); }
        }

        public static readonly DependencyProperty SaveModeProperty = DependencyProperty.Register("SaveMode", typeof(SaveRecordMode), typeof(InitCU5816DeviceDialog), new PropertyMetadata(SaveRecordMode.Loop));
        public SaveRecordMode SaveMode
        {
            get { return (SaveRecordMode)GetValue(SaveModeProperty); }
            set { SetValue(SaveModeProperty, value); }
        }

        public static readonly DependencyProperty UseKeyBoardManagerProperty = DependencyProperty.Register("UseKeyBoardManager", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(false));
        public bool UseKeyBoardManager
        {
            get { return (bool)GetValue(UseKeyBoardManagerProperty); }
            set { SetValue(UseKeyBoardManagerProperty, value); }
        }

        public static readonly DependencyProperty UseKeyboardPwdProperty = DependencyProperty.Register("UseKeyboardPwd", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(true));
        public bool UseKeyboardPwd
        {
            get { return (bool)GetValue(UseKeyboardPwdProperty); }
            set { SetValue(UseKeyboardPwdProperty, value); }
        }

        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(InitCU5816DeviceDialog), new PropertyMetadata(string.Empty));
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public static readonly DependencyProperty UseExpandProperty = DependencyProperty.Register("UseExpand", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(false));
        public bool UseExpand
        {
            get { return (bool)GetValue(UseExpandProperty); }
            set { SetValue(UseExpandProperty, value); }
        }

        public static readonly DependencyProperty UseInitProperty = DependencyProperty.Register("UseInit", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(false));
        public bool UseInit
        {
            get { return (bool)GetValue(UseInitProperty); }
            set { SetValue(UseInitProperty, value); }
        }

        public static readonly DependencyProperty UseDefaultPwdProperty = DependencyProperty.Register("UseDefaultPwd", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(true));
        public bool UseDefaultPwd
        {
            get { return (bool)GetValue(UseDefaultPwdProperty); }
            set { SetValue(UseDefaultPwdProperty, value); }
        }

        public static readonly DependencyProperty UseValidTimeProperty = DependencyProperty.Register("UseValidTime", typeof(bool), typeof(InitCU5816DeviceDialog), new PropertyMetadata(true));
        public bool UseValidTime
        {
            get { return (bool)GetValue(UseValidTimeProperty); }
            set { SetValue(UseValidTimeProperty, value); }
        }

        public static readonly DependencyProperty SNProperty = DependencyProperty.Register("SN", typeof(string), typeof(InitCU5816DeviceDialog), new PropertyMetadata(string.Empty));
        public string SN
        {
            get { return (string)GetValue(SNProperty); }
            set { SetValue(SNProperty, value); }
        }

        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register("DeviceName", typeof(string), typeof(InitCU5816DeviceDialog), new PropertyMetadata(string.Empty));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        /// <summary>
        /// Defaults to CU5816A and is replaced in the Loaded handler only when the parameters'
        /// Model is found in DeviceConfig.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(ObjectType), typeof(InitCU5816DeviceDialog), new PropertyMetadata(ObjectType.CU5816A));
        public ObjectType Model
        {
            get { return (ObjectType)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary>
        /// Records currently displayed; always a prefix of CacheList (the first 16, or all 32 when
        /// expanded) holding the same instances.
        /// </summary>
        public static readonly DependencyProperty ExpandItemRecordListProperty = DependencyProperty.Register("ExpandItemRecordList", typeof(ObservableCollection<ExpandItemRecord>), typeof(InitCU5816DeviceDialog), new PropertyMetadata(null));
        public ObservableCollection<ExpandItemRecord> ExpandItemRecordList
        {
            get { return (ObservableCollection<ExpandItemRecord>)GetValue(ExpandItemRecordListProperty); }
            set { SetValue(ExpandItemRecordListProperty, value); }
        }

        public static readonly DependencyProperty TimeListProperty = DependencyProperty.Register("TimeList", typeof(ObservableCollection<double>), typeof(InitCU5816DeviceDialog), new PropertyMetadata(null));
        public ObservableCollection<double> TimeList
        {
            get { return (ObservableCollection<double>)GetValue(TimeListProperty); }
            set { SetValue(TimeListProperty, value); }
        }

        /// <summary>
        /// Time chosen from TimeList; btnSetting_Click copies it onto each displayed record.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register("SelectedTime", typeof(double), typeof(InitCU5816DeviceDialog), new PropertyMetadata(2d));
        public double SelectedTime
        {
            get { return (double)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        /// <summary>
        /// All 32 expander records, created once on Loaded and null before that.
        /// </summary>
        public List<ExpandItemRecord> CacheList { get; set; }

        private void InitBHDeviceDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching makes the build run only once even if the window raises Loaded again, so
            // records and user edits are not rebuilt.
            Loaded -= InitBHDeviceDialog_Loaded;

            CacheList = new List<ExpandItemRecord>();
            ExpandItemRecordList = new ObservableCollection<ExpandItemRecord>();
            // The mode is read once here. Records made later keep this suffix until a radio button
            // handler renames them.
            string mstrName = this.Mode == BoardMode.Lift ? LanguageManager.GetString(CommKey.Comm_Key2866) : LanguageManager.GetString(CommKey.Comm_Key2867);
            
            // Records are numbered from 1; for i = 5 the name is "5" followed by the suffix text
            // chosen above.
            for (int i = 1; i <= 32; i++)
            {
                CacheList.Add(new ExpandItemRecord(i, string.Format("{0}{1}", i, mstrName)));
            }
            // Integer division: 32 / 2 = 16, so records 1 through 16 are shown until expansion is
            // switched on.
            for (int i = 0; i < CacheList.Count / 2; i++)
            {
                ExpandItemRecordList.Add(CacheList[i]);
            }

            DeviceStruct model;
            // The null check comes first, so the lookup never runs with a null CurrentParams; when
            // the key is absent Model keeps its default.
            if (CurrentParams != null && DeviceConfig.Single.DeviceInfoDic.TryGetValue(CurrentParams.Model, out model))
            {
                Model = (ObjectType)model.TypeID;
            }

            // Runs after the model lookup; DeviceName is taken from the same Model string that
            // served as the lookup key.
            ParseParams();
        }

        protected override void OnOKClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // On a failed check Check has already shown a message and DialogResult is left unset.
            if (Check())
            {
                this.CurrentInfo.UseInit = UseInit;
                this.CurrentInfo.UseDefaultPwd = UseDefaultPwd;
                this.CurrentInfo.UseValidTime = UseValidTime;
                this.CurrentInfo.DeviceName = DeviceName;
                this.CurrentInfo.SN = SN;
                this.CurrentInfo.BoardMode = Mode;
                this.CurrentInfo.ReadCardType = WeigendMode;
                this.CurrentInfo.SaveRecordMode = SaveMode;
                this.CurrentInfo.RelayOutputType = RelayOutputType;
                this.CurrentInfo.FireFightingAlarmType = FireFightingAlarmTypeMode;
                this.CurrentInfo.UseKeyboardManager = UseKeyBoardManager;
                this.CurrentInfo.UseKeyboardPwd = UseKeyboardPwd;
                this.CurrentInfo.KeyboardPwd = Password;
                this.CurrentInfo.UseExpandBoard = UseExpand;
                // ToList copies the displayed records into a new list, so ExpanderList holds 16 or
                // 32 entries depending on the last switch state, while the record objects
                // themselves stay shared with CacheList.
                this.CurrentInfo.ExpanderList = ExpandItemRecordList.ToList();
                this.DialogResult = DialogResultEx.OK;
            }
        }

        private void btnSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only displayed records receive the time; while 16 are shown, records 17 to 32 in
            // CacheList keep their own values.
            if (ExpandItemRecordList != null && ExpandItemRecordList.Count > 0)
            {
                foreach (ExpandItemRecord currentItem in ExpandItemRecordList)
                {
                    currentItem.SelectedTime = this.SelectedTime;
                }
            }
        }

        /// <summary>
        /// With null parameters SN and DeviceName stay empty, which makes Check reject the OK click
        /// until a name is typed.
        /// </summary>
        private void ParseParams()
        {
            if (this.CurrentParams != null)
            {
                SN = CurrentParams.SerialNumber;
                DeviceName = CurrentParams.Model;
            }
        }

        /// <summary>
        /// Whitespace-only names fail as well; the message text comes from the language table.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1827));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every record in CacheList is renamed and reset to 2, whether it is shown or not.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Null until Loaded has run, and CacheList is assigned just before it there, so this
            // guard also keeps the loop off a null CacheList if the handler fires before loading.
            if (ExpandItemRecordList != null)
            {
                for (int i = 0; i < CacheList.Count; i++)
                {
                    // Uses the same suffix the Loaded handler picks for BoardMode.Lift, so record
                    // 1 becomes "1" plus that text.
                    CacheList[i].Name = string.Format("{0}{1}", i + 1, LanguageManager.GetString(CommKey.Comm_Key2866));
                    CacheList[i].SelectedTime = 2;
                }
            }
        }

        /// <summary>
        /// Counterpart of RadioButton_Checked: renames every CacheList record with the suffix used
        /// for the non-Lift mode and resets each time to 0.5, the first TimeList entry.
        /// </summary>
        private void RadioButton_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ExpandItemRecordList != null)
            {
                for (int i = 0; i < CacheList.Count; i++)
                {
                    CacheList[i].Name = string.Format("{0}{1}", i + 1, LanguageManager.GetString(CommKey.Comm_Key2867));
                    CacheList[i].SelectedTime = 0.5;
                }
            }
        }

        /// <summary>
        /// Rebuilds the displayed list from the shared CacheList instances, so names and times set
        /// earlier survive toggling; which records are shown follows the UseExpand value at the
        /// moment the handler runs.
        /// </summary>
        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            if (ExpandItemRecordList != null)
            {
                // Clearing first keeps records from being listed twice after repeated toggles.
                ExpandItemRecordList.Clear();

                if (UseExpand)
                {
                    CacheList.ForEach(c =>
                    {
                        ExpandItemRecordList.Add(c);
                    });
                }
                else
                {
                    for (int i = 0; i < CacheList.Count / 2; i++)
                    {
                        ExpandItemRecordList.Add(CacheList[i]);
                    }
                }
            }
        }
    }
}
