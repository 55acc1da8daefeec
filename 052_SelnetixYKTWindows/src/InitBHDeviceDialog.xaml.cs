/*
 * Collects the settings used to initialise an access controller: init, default-password and
 * valid-time options, serial number, device name and, for each door, a name, a card-reader format
 * from WGList and an open-door time in seconds. The constructor stores the controller parameters
 * and creates an empty BLInitDeviceInfo. Once the window loads, it fills the reader list, resolves
 * Model from DeviceConfig and seeds the fields through ParseParams. On OK, Check validates the
 * fields, then the values are copied into CurrentInfo with one, two or four door entries chosen by
 * Model, and the dialog closes with OK.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.Search;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// InitBHDeviceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InitBHDeviceDialog : BasePopupWindowV2
    {
        /// <summary>
        /// UseInit starts false, while UseDefaultPwd and UseValidTime start true.
        /// </summary>
        public static readonly DependencyProperty UseInitProperty =
            DependencyProperty.Register(
            "UseInit",
            typeof(bool),
            typeof(InitBHDeviceDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty UseDefaultPwdProperty =
            DependencyProperty.Register(
            "UseDefaultPwd",
            typeof(bool),
            typeof(InitBHDeviceDialog), new PropertyMetadata(true));
        public static readonly DependencyProperty UseValidTimeProperty =
            DependencyProperty.Register(
            "UseValidTime",
            typeof(bool),
            typeof(InitBHDeviceDialog), new PropertyMetadata(true));
        /// <summary>
        /// SN and DeviceName start empty, and ParseParams overwrites them from CurrentParams when
        /// the window loads.
        /// </summary>
        public static readonly DependencyProperty SNProperty =
            DependencyProperty.Register(
            "SN",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register(
            "DeviceName",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Each door slot has three properties: a name, a reader format and an open-door time.
        /// Names start empty, the reader format defaults to Wiegand26Byte3, and the open time
        /// defaults to 3, which is the smallest value Check accepts.
        /// </summary>
        public static readonly DependencyProperty DoorName1Property =
            DependencyProperty.Register(
            "DoorName1",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Holds the reader-format choices as enum-value and display-text pairs; it stays null
        /// until the Loaded handler fills it.
        /// </summary>
        public static readonly DependencyProperty WGListProperty =
            DependencyProperty.Register(
            "WGList",
            typeof(ObservableCollection<KeyValuePair<ReadCardType, string>>),
            typeof(InitBHDeviceDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedWG1Property =
            DependencyProperty.Register(
            "SelectedWG1",
            typeof(ReadCardType),
            typeof(InitBHDeviceDialog), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public static readonly DependencyProperty OpenDoorSecond1Property =
            DependencyProperty.Register(
            "OpenDoorSecond1",
            typeof(int),
            typeof(InitBHDeviceDialog), new PropertyMetadata(3));

        /// <summary>
        /// Slots 2 to 4 are always validated by Check, but they are only copied into CurrentInfo
        /// when Model has that many doors.
        /// </summary>
        public static readonly DependencyProperty DoorName2Property =
            DependencyProperty.Register(
            "DoorName2",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectedWG2Property =
            DependencyProperty.Register(
            "SelectedWG2",
            typeof(ReadCardType),
            typeof(InitBHDeviceDialog), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public static readonly DependencyProperty OpenDoorSecond2Property =
            DependencyProperty.Register(
            "OpenDoorSecond2",
            typeof(int),
            typeof(InitBHDeviceDialog), new PropertyMetadata(3));

        public static readonly DependencyProperty DoorName3Property =
            DependencyProperty.Register(
            "DoorName3",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectedWG3Property =
            DependencyProperty.Register(
            "SelectedWG3",
            typeof(ReadCardType),
            typeof(InitBHDeviceDialog), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public static readonly DependencyProperty OpenDoorSecond3Property =
            DependencyProperty.Register(
            "OpenDoorSecond3",
            typeof(int),
            typeof(InitBHDeviceDialog), new PropertyMetadata(3));

        public static readonly DependencyProperty DoorName4Property =
            DependencyProperty.Register(
            "DoorName4",
            typeof(string),
            typeof(InitBHDeviceDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectedWG4Property =
            DependencyProperty.Register(
            "SelectedWG4",
            typeof(ReadCardType),
            typeof(InitBHDeviceDialog), new PropertyMetadata(ReadCardType.Wiegand26Byte3));
        public static readonly DependencyProperty OpenDoorSecond4Property =
            DependencyProperty.Register(
            "OpenDoorSecond4",
            typeof(int),
            typeof(InitBHDeviceDialog), new PropertyMetadata(3));

        /// <summary>
        /// Model defaults to BH801, which is a one-door case in OnOKClick, and keeps that value
        /// when the device lookup on load finds no entry.
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
           DependencyProperty.Register(
           "Model",
           typeof(ObjectType),
           typeof(InitBHDeviceDialog), new PropertyMetadata(ObjectType.BH801));

        /// <summary>
        /// CurrentInfo is created once here and filled on each successful OK; DoorList is cleared
        /// there, so repeated attempts never stack up doors.
        /// </summary>
        public InitBHDeviceDialog(BLControllerParams m_BLControllerParams)
        {
            this.InitializeComponent();
            // Filling the list, resolving the model and seeding the defaults are deferred to the
            // Loaded handler.
            this.Loaded += InitBHDeviceDialog_Loaded;

            this.CurrentParams = m_BLControllerParams;
            this.CurrentInfo = new BLInitDeviceInfo();
        }

        /// <summary>
        /// This may be null; then Model stays BH801 and ParseParams leaves every field at its
        /// default, including the empty door names that Check rejects.
        /// </summary>
        public BLControllerParams CurrentParams { get; set; }
        /// <summary>
        /// CurrentInfo is the dialog's output: it is only populated by OnOKClick after Check
        /// passes.
        /// </summary>
        public BLInitDeviceInfo CurrentInfo { get; set; }
        public bool UseInit
        {
            get
            {
                return (bool)GetValue(UseInitProperty);
            }
            set
            {
                SetValue(UseInitProperty, value);
            }
        }
        public bool UseDefaultPwd
        {
            get
            {
                return (bool)GetValue(UseDefaultPwdProperty);
            }
            set
            {
                SetValue(UseDefaultPwdProperty, value);
            }
        }

        public bool UseValidTime
        {
            get
            {
                return (bool)GetValue(UseValidTimeProperty);
            }
            set
            {
                SetValue(UseValidTimeProperty, value);
            }
        }
        public string SN
        {
            get
            {
                return (string)GetValue(SNProperty);
            }
            set
            {
                SetValue(SNProperty, value);
            }
        }

        public string DeviceName
        {
            get
            {
                return (string)GetValue(DeviceNameProperty);
            }
            set
            {
                SetValue(DeviceNameProperty, value);
            }
        }

        public string DoorName1
        {
            get
            {
                return (string)GetValue(DoorName1Property);
            }
            set
            {
                SetValue(DoorName1Property, value);
            }
        }

        public ObservableCollection<KeyValuePair<ReadCardType, string>> WGList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<ReadCardType, string>>)GetValue(WGListProperty);
            }
            set
            {
                SetValue(WGListProperty, value);
            }
        }

        public ReadCardType SelectedWG1
        {
            get
            {
                return (ReadCardType)GetValue(SelectedWG1Property);
            }
            set
            {
                SetValue(SelectedWG1Property, value);
            }
        }

        public int OpenDoorSecond1
        {
            get
            {
                return (int)GetValue(OpenDoorSecond1Property);
            }
            set
            {
                SetValue(OpenDoorSecond1Property, value);
            }
        }


        public string DoorName2
        {
            get
            {
                return (string)GetValue(DoorName2Property);
            }
            set
            {
                SetValue(DoorName2Property, value);
            }
        }

        public ReadCardType SelectedWG2
        {
            get
            {
                return (ReadCardType)GetValue(SelectedWG2Property);
            }
            set
            {
                SetValue(SelectedWG2Property, value);
            }
        }

        public int OpenDoorSecond2
        {
            get
            {
                return (int)GetValue(OpenDoorSecond2Property);
            }
            set
            {
                SetValue(OpenDoorSecond2Property, value);
            }
        }


        public string DoorName3
        {
            get
            {
                return (string)GetValue(DoorName3Property);
            }
            set
            {
                SetValue(DoorName3Property, value);
            }
        }

        public ReadCardType SelectedWG3
        {
            get
            {
                return (ReadCardType)GetValue(SelectedWG3Property);
            }
            set
            {
                SetValue(SelectedWG3Property, value);
            }
        }

        public int OpenDoorSecond3
        {
            get
            {
                return (int)GetValue(OpenDoorSecond3Property);
            }
            set
            {
                SetValue(OpenDoorSecond3Property, value);
            }
        }



        public string DoorName4
        {
            get
            {
                return (string)GetValue(DoorName4Property);
            }
            set
            {
                SetValue(DoorName4Property, value);
            }
        }

        public ReadCardType SelectedWG4
        {
            get
            {
                return (ReadCardType)GetValue(SelectedWG4Property);
            }
            set
            {
                SetValue(SelectedWG4Property, value);
            }
        }

        public int OpenDoorSecond4
        {
            get
            {
                return (int)GetValue(OpenDoorSecond4Property);
            }
            set
            {
                SetValue(OpenDoorSecond4Property, value);
            }
        }


        public ObjectType Model
        {
            get
            {
                return (ObjectType)GetValue(ModelProperty);
            }
            set
            {
                SetValue(ModelProperty, value);
            }
        }

        private void InitBHDeviceDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the setup run once, so a later Loaded event cannot rebuild
            // the list or reset fields the user has already edited.
            this.Loaded -= InitBHDeviceDialog_Loaded;
            this.WGList = CommHelper.Fill<ReadCardType>();
            // The final value produced by Fill is dropped from the choices, so Fill must return at
            // least one entry or RemoveAt(-1) throws.
            this.WGList.RemoveAt(this.WGList.Count - 1);
            DeviceStruct deviceStruct;
            // The lookup key is the controller's model string, and the matching entry's TypeID is
            // cast to ObjectType. For example, an entry whose TypeID is BH802 makes OK produce two
            // doors.
            if (CurrentParams != null && DeviceConfig.Single.DeviceInfoDic.TryGetValue(CurrentParams.Model, out deviceStruct))
            {
                Model = (ObjectType)deviceStruct.TypeID;
            }
            // This runs after Model is resolved and WGList exists, so the seeded fields appear
            // alongside a filled reader list.
            ParseParams();
        }

        /// <summary>
        /// When Check fails, it has already shown its message, and the dialog stays open with
        /// DialogResult untouched.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                CurrentInfo.UseInit = UseInit;
                CurrentInfo.UseDefaultPwd = UseDefaultPwd;
                CurrentInfo.UseValidTime = UseValidTime;
                CurrentInfo.DeviceName = DeviceName;
                CurrentInfo.SN = SN;
                // Clearing first keeps DoorList equal to the doors of this click only, even if OK
                // was pressed before.
                CurrentInfo.DoorList.Clear();
                // Door count follows Model: four, two or one door. Any model outside these six
                // leaves DoorList empty, yet the dialog still closes with OK.
                switch (Model)
                {
                    // Four-door models take all four slots in order 1 to 4.
                    case ObjectType.BH804:
                    case ObjectType.BL401:
                        {
                            BLInitDoorInfo doorInfo3 = new BLInitDoorInfo();
                            doorInfo3.Name = DoorName1;
                            doorInfo3.WGType = SelectedWG1;
                            doorInfo3.Second = OpenDoorSecond1;
                            CurrentInfo.DoorList.Add(doorInfo3);

                            BLInitDoorInfo doorInfo4 = new BLInitDoorInfo();
                            doorInfo4.Name = DoorName2;
                            doorInfo4.WGType = SelectedWG2;
                            doorInfo4.Second = OpenDoorSecond2;
                            CurrentInfo.DoorList.Add(doorInfo4);

                            BLInitDoorInfo doorInfo5 = new BLInitDoorInfo();
                            doorInfo5.Name = DoorName3;
                            doorInfo5.WGType = SelectedWG3;
                            doorInfo5.Second = OpenDoorSecond3;
                            CurrentInfo.DoorList.Add(doorInfo5);

                            BLInitDoorInfo doorInfo6 = new BLInitDoorInfo();
                            doorInfo6.Name = DoorName4;
                            doorInfo6.WGType = SelectedWG4;
                            doorInfo6.Second = OpenDoorSecond4;
                            CurrentInfo.DoorList.Add(doorInfo6);
                        }
                        break;
                    // Two-door models take slots 1 and 2 only; the values in slots 3 and 4 are
                    // validated but dropped.
                    case ObjectType.BH802:
                    case ObjectType.BL201:
                        {
                            BLInitDoorInfo doorInfo1 = new BLInitDoorInfo();
                            doorInfo1.Name = DoorName1;
                            doorInfo1.WGType = SelectedWG1;
                            doorInfo1.Second = OpenDoorSecond1;
                            CurrentInfo.DoorList.Add(doorInfo1);

                            BLInitDoorInfo doorInfo2 = new BLInitDoorInfo();
                            doorInfo2.Name = DoorName2;
                            doorInfo2.WGType = SelectedWG2;
                            doorInfo2.Second = OpenDoorSecond2;
                            CurrentInfo.DoorList.Add(doorInfo2);
                        }
                        break;
                    // One-door models take slot 1 only.
                    case ObjectType.BH801:
                    case ObjectType.BL101:
                        {
                            BLInitDoorInfo doorInfo = new BLInitDoorInfo();
                            doorInfo.Name = DoorName1;
                            doorInfo.WGType = SelectedWG1;
                            doorInfo.Second = OpenDoorSecond1;
                            CurrentInfo.DoorList.Add(doorInfo);
                        }
                        break;
                }
                // This is set only after CurrentInfo is fully populated for the chosen model.
                this.DialogResult = DialogResultEx.OK;
            }
        }

        /// <summary>
        /// DeviceName is prefilled with the model string. Each door name is its slot number
        /// followed by the localized Comm_Key1826 text, for example "1" plus that text for slot 1.
        /// All four names are generated even for one-door models, which lets Check's four-name test
        /// pass for them. Nothing is set when CurrentParams is null.
        /// </summary>
        private void ParseParams()
        {
            if (this.CurrentParams != null)
            {
                SN = CurrentParams.SerialNumber;
                DeviceName = CurrentParams.Model;
                DoorName1 = string.Format("1{0}", LanguageManager.GetString(CommKey.Comm_Key1826));
                DoorName2 = string.Format("2{0}", LanguageManager.GetString(CommKey.Comm_Key1826));
                DoorName3 = string.Format("3{0}", LanguageManager.GetString(CommKey.Comm_Key1826));
                DoorName4 = string.Format("4{0}", LanguageManager.GetString(CommKey.Comm_Key1826));
            }
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure, showing its message and
        /// returning false: a blank device name, any blank door name among all four, or any open
        /// time below 3 among all four. For example, OpenDoorSecond2 = 2 fails even on a BH801,
        /// where door 2 is never sent.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1827));
                return false;
            }
            if (string.IsNullOrWhiteSpace(DoorName1) ||
                string.IsNullOrWhiteSpace(DoorName2) ||
                string.IsNullOrWhiteSpace(DoorName3) ||
                string.IsNullOrWhiteSpace(DoorName4))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1828));
                return false;
            }
            // 3 seconds is the lower bound and also the default value, so untouched slots always
            // pass.
            if (OpenDoorSecond1 < 3 ||
                OpenDoorSecond2 < 3 ||
                OpenDoorSecond3 < 3 ||
                OpenDoorSecond4 < 3)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1829));
                return false;
            }
            return true;
        }
    }
}
