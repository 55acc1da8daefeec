/*
 * Drives card issuing and card reading through the device focused in the device tree. Button
 * handlers choose a mode in CurrentFuncType, and SwitchFunc resets the previous mode's button and
 * status text. A card-read notification then sends the YKTCmdHelper command that fits that mode
 * and reports the outcome in a status property. The user-card modes can also create personnel and
 * card records through PersonnelTreeHelper and CardHelper, and they append result rows. isbusy
 * lets only one notification's work run at a time, and cardHash tracks card numbers already in
 * use. The Loaded handler must run before card reads arrive, since it builds the number and
 * section lists and subscribes to ReadCardNotify.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
    public partial class U20CControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Upper bound on rows in PwdList. Only btnAddPwd_Click checks it, so a list loaded from
        /// the device by Init or after an upload is not capped by it.
        /// </summary>
        private const int PWD_COUNT = 100;
        /// <summary>
        /// Where GetCardNo starts its search for a free number in Auto mode, and what it returns
        /// when no card is known at all.
        /// </summary>
        private const uint CARD_MIN = 1000000000;
        /// <summary>
        /// Exclusive upper bound. The user-card path refuses any number of CARD_MAX or more, and
        /// the free-number scans in GetCardNo and ProcessOnlyUserCard stop when they reach it.
        /// CheckOnlyUserCard accepts a begin number equal to it.
        /// </summary>
        private const uint CARD_MAX = 4000000000;

        /// <summary>
        /// Set when a card notification starts work. It is cleared by the command callbacks, by a
        /// failed check, by the default case and by the create buttons when they stop a mode. While
        /// it is set, further card reads are ignored.
        /// </summary>
        private bool isbusy;
        /// <summary>
        /// Numbers already used by known cards. Filled by GetCardNo and by the write-only mode, and
        /// read when choosing a begin number, so it may be null or out of date.
        /// </summary>
        private List<uint> cardHash;
        /// <summary>
        /// Time of the last accepted card notification. It starts at construction time, so a
        /// notification in the first second after the control is built is dropped.
        /// </summary>
        private DateTime lastReadCardTime = DateTime.Now;

        /// <summary>
        /// Reports ObjectType.U20C whatever node is focused.
        /// </summary>
        public Selnetix.DataStructure.ObjectType TreeType
        {
            get { return DataStructure.ObjectType.U20C; }
        }

        /// <summary>
        /// Rebuilds the password, result-row and department collections and the six enum-backed
        /// option lists. Rows the user added or results shown before this call are dropped, since
        /// each collection is replaced by a new one.
        /// </summary>
        public void Init()
        {
            this.PwdList = new ObservableCollection<CpuPwdRecord>();
            this.UserCardRecordList = new ObservableCollection<UserCardRecord>();
            this.DepartmentList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            this.WiegandTypeList = CommHelper.Fill<WiegandType>();
            this.OutputTypeList = CommHelper.Fill<OutputType>();
            this.CardFormatList = CommHelper.Fill<CardFormat>();
            this.CardAddTypeList = CommHelper.Fill<CardAddType>();
            this.CpuCardBindTypeList = CommHelper.Fill<CpuCardBindType>();
            this.CpuCardCreateTypeList = CommHelper.Fill<CpuCardCreateType>();

            // Passwords are copied from the focused device only when it has some. Otherwise
            // PwdList stays empty and PasswordList keeps whatever set it held before.
            if (DevObj != null)
            {
                if (DevObj.PasswordList.Count > 0)
                {
                    PwdList = new ObservableCollection<CpuPwdRecord>(DevObj.PasswordList);

                    // A new set is assigned so that bound combo boxes see the change.
                    PasswordList = new HashSet<ulong>();

                    // HashSet.Add ignores repeats, so two rows with the same password give one
                    // entry in PasswordList.
                    PwdList.ToList().ForEach(c => 
                    {
                        PasswordList.Add(c.Pwd);
                    });
                }
            }

            // Departments are rebuilt last. If the personnel tree has not finished loading, the
            // list stays empty and no message is shown.
            RefeshDepartment();
        }
        public void Exit()
        {
        }

        /// <summary>
        /// Read again from the device-tree focus on every access. It is null when nothing is
        /// focused or when the focused object is not a U20C. Two reads during one operation return
        /// different devices if the focus moves in between.
        /// </summary>
        public DataStructure.U20C DevObj
        {
            get
            {
                if (DeviceTreeHelper.Single.TreeView.FocusNode != null)
                {
                    DataStructure.U20C devObj = DeviceTreeHelper.Single.TreeView.FocusNode.ObjectInfo as DataStructure.U20C;
                    return devObj;
                }

                return null;
            }
        }

        /// <summary>
        /// Mode that decides what Single_ReadCardNotify does with the next card. The button
        /// handlers set it. SwitchFunc resets it to None when the mode changes, and the create
        /// buttons reset it when they stop a mode.
        /// </summary>
        public U20CFuncType CurrentFuncType { get; set; }

        #region Property

        /// <summary>
        /// Editable password rows shown in the password grid. UploadPwdAction sends them to the
        /// device, and they are replaced from the device by Init or after a successful upload. The
        /// create and read buttons refuse to start while this list is empty.
        /// </summary>
        public static readonly DependencyProperty PwdListProperty =
            DependencyProperty.Register("PwdList", typeof(ObservableCollection<CpuPwdRecord>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<CpuPwdRecord> PwdList
        {
            get
            {
                return (ObservableCollection<CpuPwdRecord>)GetValue(PwdListProperty);
            }
            set
            {
                SetValue(PwdListProperty, value);
            }
        }

        public static readonly DependencyProperty CardNoProperty =
           DependencyProperty.Register("CardNo", typeof(uint), typeof(U20CControl), new PropertyMetadata(0U));
        public uint CardNo
        {
            get
            {
                return (uint)GetValue(CardNoProperty);
            }
            set
            {
                SetValue(CardNoProperty, value);
            }
        }

        /// <summary>
        /// Option lists like this one are filled in Init from enum values by CommHelper.Fill. The
        /// matching Selected property holds the choice that is written to a setting card.
        /// </summary>
        public static readonly DependencyProperty WiegandTypeListProperty =
            DependencyProperty.Register("WiegandTypeList", typeof(ObservableCollection<KeyValuePair<WiegandType, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<WiegandType, string>> WiegandTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<WiegandType, string>>)GetValue(WiegandTypeListProperty);
            }
            set
            {
                SetValue(WiegandTypeListProperty, value);
            }
        }

        /// <summary>
        /// Copied into the parameter block that the SettingCard mode writes.
        /// </summary>
        public static readonly DependencyProperty SelectedWiegandTypeProperty =
           DependencyProperty.Register("SelectedWiegandType", typeof(WiegandType), typeof(U20CControl), new PropertyMetadata(WiegandType.Wiegand26Byte3));
        public WiegandType SelectedWiegandType
        {
            get { return (WiegandType)GetValue(SelectedWiegandTypeProperty); }
            set { SetValue(SelectedWiegandTypeProperty, value); }
        }

        public static readonly DependencyProperty OutputTypeListProperty =
            DependencyProperty.Register("OutputTypeList", typeof(ObservableCollection<KeyValuePair<OutputType, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<OutputType, string>> OutputTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<OutputType, string>>)GetValue(OutputTypeListProperty);
            }
            set
            {
                SetValue(OutputTypeListProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedOutputTypeProperty =
           DependencyProperty.Register("SelectedOutputType", typeof(OutputType), typeof(U20CControl), new PropertyMetadata(OutputType.ASC));
        public OutputType SelectedOutputType
        {
            get { return (OutputType)GetValue(SelectedOutputTypeProperty); }
            set { SetValue(SelectedOutputTypeProperty, value); }
        }

        public static readonly DependencyProperty CardFormatListProperty =
            DependencyProperty.Register("CardFormatList", typeof(ObservableCollection<KeyValuePair<CardFormat, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<CardFormat, string>> CardFormatList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<CardFormat, string>>)GetValue(CardFormatListProperty);
            }
            set
            {
                SetValue(CardFormatListProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedCardFormatProperty =
          DependencyProperty.Register("SelectedCardFormat", typeof(CardFormat), typeof(U20CControl), new PropertyMetadata(CardFormat.Card));
        public CardFormat SelectedCardFormat
        {
            get { return (CardFormat)GetValue(SelectedCardFormatProperty); }
            set { SetValue(SelectedCardFormatProperty, value); }
        }


        /// <summary>
        /// Status text for the user-card area. Its default, like the defaults of the other Descript
        /// properties, is the Comm_Key2551 text. That text is looked up once, when the class's
        /// static fields are initialised. SwitchFunc and the stop branches of the buttons restore
        /// the same text.
        /// </summary>
        public static readonly DependencyProperty UserCardDescriptProperty =
            DependencyProperty.Register("UserCardDescript", typeof(string), typeof(U20CControl), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));
        public string UserCardDescript
        {
            get
            {
                return (string)GetValue(UserCardDescriptProperty);
            }
            set
            {
                SetValue(UserCardDescriptProperty, value);
            }
        }

        /// <summary>
        /// Status text for both setting-card modes. It is reset by SwitchFunc when a setting-card
        /// mode is left.
        /// </summary>
        public static readonly DependencyProperty SettingCardDescriptProperty =
          DependencyProperty.Register("SettingCardDescript", typeof(string), typeof(U20CControl), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));
        public string SettingCardDescript
        {
            get
            {
                return (string)GetValue(SettingCardDescriptProperty);
            }
            set
            {
                SetValue(SettingCardDescriptProperty, value);
            }
        }

        /// <summary>
        /// Status text for the Empty mode, whichever of the two Empty commands UseForeReset
        /// selects.
        /// </summary>
        public static readonly DependencyProperty EmptyCardDescriptProperty =
          DependencyProperty.Register("EmptyCardDescript", typeof(string), typeof(U20CControl), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));
        public string EmptyCardDescript
        {
            get
            {
                return (string)GetValue(EmptyCardDescriptProperty);
            }
            set
            {
                SetValue(EmptyCardDescriptProperty, value);
            }
        }


        /// <summary>
        /// Distinct passwords offered for selection. It is rebuilt only in Init and after a
        /// successful upload, so rows added or edited in PwdList do not appear here until one of
        /// those runs.
        /// </summary>
        public static readonly DependencyProperty PasswordListProperty =
            DependencyProperty.Register("PasswordList", typeof(HashSet<ulong>), typeof(U20CControl), new PropertyMetadata());
        public HashSet<ulong> PasswordList
        {
            get
            {
                return (HashSet<ulong>)GetValue(PasswordListProperty);
            }
            set
            {
                SetValue(PasswordListProperty, value);
            }
        }

        /// <summary>
        /// Password sent with each user-card write and read command in this control, and stored in
        /// each result row.
        /// </summary>
        public static readonly DependencyProperty SelectedUserCardPasswordProperty =
         DependencyProperty.Register("SelectedUserCardPassword", typeof(ulong), typeof(U20CControl), new PropertyMetadata(0UL));
        public ulong SelectedUserCardPassword
        {
            get { return (ulong)GetValue(SelectedUserCardPasswordProperty); }
            set { SetValue(SelectedUserCardPasswordProperty, value); }
        }

        public static readonly DependencyProperty CardAddTypeListProperty =
            DependencyProperty.Register("CardAddTypeList", typeof(ObservableCollection<KeyValuePair<CardAddType, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<CardAddType, string>> CardAddTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<CardAddType, string>>)GetValue(CardAddTypeListProperty);
            }
            set
            {
                SetValue(CardAddTypeListProperty, value);
            }
        }

        /// <summary>
        /// With Auto, the number read from the card in the notification is used. With any other
        /// value, InputCardNo is used instead. GetCardNo also sets BeginEnabled from this choice.
        /// </summary>
        public static readonly DependencyProperty SelectedCardAddTypeProperty =
           DependencyProperty.Register("SelectedCardAddType", typeof(CardAddType), typeof(U20CControl), new PropertyMetadata(CardAddType.Auto));
        public CardAddType SelectedCardAddType
        {
            get { return (CardAddType)GetValue(SelectedCardAddTypeProperty); }
            set { SetValue(SelectedCardAddTypeProperty, value); }
        }

        /// <summary>
        /// Result rows for written or read user cards. Init clears them, and so does the grid's
        /// context menu.
        /// </summary>
        public static readonly DependencyProperty UserCardRecordListProperty =
            DependencyProperty.Register("UserCardRecordList", typeof(ObservableCollection<UserCardRecord>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<UserCardRecord> UserCardRecordList
        {
            get
            {
                return (ObservableCollection<UserCardRecord>)GetValue(UserCardRecordListProperty);
            }
            set
            {
                SetValue(UserCardRecordListProperty, value);
            }
        }

        /// <summary>
        /// Number typed by the user. It is used instead of the read number when SelectedCardAddType
        /// is not Auto, and GetCardNo returns it in that case.
        /// </summary>
        public static readonly DependencyProperty InputCardNoProperty =
          DependencyProperty.Register("InputCardNo", typeof(uint), typeof(U20CControl), new PropertyMetadata(0U));
        public uint InputCardNo
        {
            get
            {
                return (uint)GetValue(InputCardNoProperty);
            }
            set
            {
                SetValue(InputCardNoProperty, value);
            }
        }

        /// <summary>
        /// Filled once in the Loaded handler. The key 255 comes first and is shown with the
        /// Comm_Key2514 text, followed by 1 to 254 as plain numbers.
        /// </summary>
        public static readonly DependencyProperty NumberListProperty =
          DependencyProperty.Register("NumberList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<int, string>> NumberList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<int, string>>)GetValue(NumberListProperty);
            }
            set
            {
                SetValue(NumberListProperty, value);
            }
        }

        /// <summary>
        /// The default 255 selects the first NumberList entry. The value is cast to byte for the
        /// setting card, which loses nothing for any NumberList key.
        /// </summary>
        public static readonly DependencyProperty SelectedNumberProperty =
        DependencyProperty.Register("SelectedNumber", typeof(int), typeof(U20CControl), new PropertyMetadata(255));
        public int SelectedNumber
        {
            get { return (int)GetValue(SelectedNumberProperty); }
            set { SetValue(SelectedNumberProperty, value); }
        }

        /// <summary>
        /// Password used both to write and to read a setting card.
        /// </summary>
        public static readonly DependencyProperty SelectedSettingCardPasswordProperty =
            DependencyProperty.Register("SelectedSettingCardPassword", typeof(ulong), typeof(U20CControl), new PropertyMetadata(0UL));
        public ulong SelectedSettingCardPassword
        {
            get { return (ulong)GetValue(SelectedSettingCardPasswordProperty); }
            set { SetValue(SelectedSettingCardPasswordProperty, value); }
        }

        /// <summary>
        /// Password for both Empty-mode commands.
        /// </summary>
        public static readonly DependencyProperty SelectedEmptyCardPasswordProperty =
            DependencyProperty.Register("SelectedEmptyCardPassword", typeof(ulong), typeof(U20CControl), new PropertyMetadata(0UL));
        public ulong SelectedEmptyCardPassword
        {
            get { return (ulong)GetValue(SelectedEmptyCardPasswordProperty); }
            set { SetValue(SelectedEmptyCardPasswordProperty, value); }
        }

        /// <summary>
        /// This property and the three Read strings below show the last setting card read. They are
        /// cleared at the start of each read, so a failed read leaves them blank.
        /// </summary>
        public static readonly DependencyProperty ReadNumberProperty =
          DependencyProperty.Register("ReadNumber", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string ReadNumber
        {
            get
            {
                return (string)GetValue(ReadNumberProperty);
            }
            set
            {
                SetValue(ReadNumberProperty, value);
            }
        }

        public static readonly DependencyProperty ReadWiegandTypeProperty =
          DependencyProperty.Register("ReadWiegandType", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string ReadWiegandType
        {
            get
            {
                return (string)GetValue(ReadWiegandTypeProperty);
            }
            set
            {
                SetValue(ReadWiegandTypeProperty, value);
            }
        }

        public static readonly DependencyProperty ReadOutputTypeProperty =
         DependencyProperty.Register("ReadOutputType", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string ReadOutputType
        {
            get
            {
                return (string)GetValue(ReadOutputTypeProperty);
            }
            set
            {
                SetValue(ReadOutputTypeProperty, value);
            }
        }

        public static readonly DependencyProperty ReadCardFormatProperty =
        DependencyProperty.Register("ReadCardFormat", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string ReadCardFormat
        {
            get
            {
                return (string)GetValue(ReadCardFormatProperty);
            }
            set
            {
                SetValue(ReadCardFormatProperty, value);
            }
        }

        /// <summary>
        /// Switches the Empty mode between Cmd0x5004 and Cmd0x5007. When it is on,
        /// btnCreateEmptyCard_Click skips the password and selection checks. Turning it on goes
        /// through SwitchButton_Checked, which sets it back to false unless the user confirms and
        /// passes the password dialog.
        /// </summary>
        public static readonly DependencyProperty UseForeResetProperty =
           DependencyProperty.Register("UseForeReset", typeof(bool), typeof(U20CControl), new PropertyMetadata(false));
        public bool UseForeReset
        {
            get { return (bool)GetValue(UseForeResetProperty); }
            set
            {
                SetValue(UseForeResetProperty, value);
            }
        }

        /// <summary>
        /// Status text for the ICCard mode. SwitchFunc resets it when that mode is left.
        /// </summary>
        public static readonly DependencyProperty ICCardDescriptProperty =
            DependencyProperty.Register("ICCardDescript", typeof(string), typeof(U20CControl), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));
        public string ICCardDescript
        {
            get
            {
                return (string)GetValue(ICCardDescriptProperty);
            }
            set
            {
                SetValue(ICCardDescriptProperty, value);
            }
        }

        /// <summary>
        /// Key 0, shown with the Comm_Key2724 text, followed by 1 to 16. Filled in the Loaded
        /// handler.
        /// </summary>
        public static readonly DependencyProperty SectionListProperty =
          DependencyProperty.Register("SectionList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<int, string>> SectionList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<int, string>>)GetValue(SectionListProperty);
            }
            set
            {
                SetValue(SectionListProperty, value);
            }
        }

        /// <summary>
        /// The default 0 selects the first SectionList entry. The value is cast to byte for
        /// Cmd0x5008.
        /// </summary>
        public static readonly DependencyProperty SelectedSectionProperty =
         DependencyProperty.Register("SelectedSection", typeof(int), typeof(U20CControl), new PropertyMetadata(0));
        public int SelectedSection
        {
            get { return (int)GetValue(SelectedSectionProperty); }
            set { SetValue(SelectedSectionProperty, value); }
        }

        public static readonly DependencyProperty CpuCardBindTypeListProperty =
            DependencyProperty.Register("CpuCardBindTypeList", typeof(ObservableCollection<KeyValuePair<CpuCardBindType, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<CpuCardBindType, string>> CpuCardBindTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<CpuCardBindType, string>>)GetValue(CpuCardBindTypeListProperty);
            }
            set
            {
                SetValue(CpuCardBindTypeListProperty, value);
            }
        }

        /// <summary>
        /// Picks how a user card is issued: NewUser, Modify and OnlyMachine each have their own
        /// Process method. NewUser is the only type refused when the number already belongs to a
        /// person found in the tree. This value's text is stored as the Result of each issued row.
        /// </summary>
        public static readonly DependencyProperty SelectedCpuCardBindTypeProperty =
           DependencyProperty.Register("SelectedCpuCardBindType", typeof(CpuCardBindType), typeof(U20CControl), new PropertyMetadata(CpuCardBindType.NewUser));
        public CpuCardBindType SelectedCpuCardBindType
        {
            get { return (CpuCardBindType)GetValue(SelectedCpuCardBindTypeProperty); }
            set { SetValue(SelectedCpuCardBindTypeProperty, value); }
        }

        public static readonly DependencyProperty CpuCardCreateTypeListProperty =
            DependencyProperty.Register("CpuCardCreateTypeList", typeof(ObservableCollection<KeyValuePair<CpuCardCreateType, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<CpuCardCreateType, string>> CpuCardCreateTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<CpuCardCreateType, string>>)GetValue(CpuCardCreateTypeListProperty);
            }
            set
            {
                SetValue(CpuCardCreateTypeListProperty, value);
            }
        }

        /// <summary>
        /// Only the Department value makes CheckNewUserCard require a name and a department, and
        /// makes CheckOnlyUserCard require a valid begin number. Any other value skips those
        /// checks.
        /// </summary>
        public static readonly DependencyProperty SelectedCpuCardCreateTypeProperty =
           DependencyProperty.Register("SelectedCpuCardCreateType", typeof(CpuCardCreateType), typeof(U20CControl), new PropertyMetadata(CpuCardCreateType.Department));
        public CpuCardCreateType SelectedCpuCardCreateType
        {
            get { return (CpuCardCreateType)GetValue(SelectedCpuCardCreateTypeProperty); }
            set { SetValue(SelectedCpuCardCreateTypeProperty, value); }
        }

        /// <summary>
        /// Pairs of department identity and path text, rebuilt by RefeshDepartment. Result rows
        /// look up their department text here by SelectedDepartment.
        /// </summary>
        public static readonly DependencyProperty DepartmentListProperty =
            DependencyProperty.Register("DepartmentList", typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<IdentityGUID, string>> DepartmentList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)GetValue(DepartmentListProperty);
            }
            set
            {
                SetValue(DepartmentListProperty, value);
            }
        }

        /// <summary>
        /// Each change of selection rebuilds PersonnelNameList through department_SelectionChanged.
        /// NewUser cards create their person in this department.
        /// </summary>
        public static readonly DependencyProperty SelectedDepartmentProperty =
        DependencyProperty.Register("SelectedDepartment", typeof(IdentityGUID), typeof(U20CControl), new PropertyMetadata(IdentityGUID.Empty));
        public IdentityGUID SelectedDepartment
        {
            get
            {
                return (IdentityGUID)GetValue(SelectedDepartmentProperty);
            }
            set
            {
                SetValue(SelectedDepartmentProperty, value);
            }
        }

        /// <summary>
        /// Name given to the person created for a NewUser card, and stored in the result row. In
        /// the Department create type it must not be blank.
        /// </summary>
        public static readonly DependencyProperty PersonnelNameProperty =
           DependencyProperty.Register("PersonnelName", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string PersonnelName
        {
            get
            {
                return (string)GetValue(PersonnelNameProperty);
            }
            set
            {
                SetValue(PersonnelNameProperty, value);
            }
        }

        /// <summary>
        /// People under SelectedDepartment, rebuilt by RefeshPersonnel.
        /// </summary>
        public static readonly DependencyProperty PersonnelNameListProperty =
            DependencyProperty.Register("PersonnelNameList", typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>), typeof(U20CControl), new PropertyMetadata());
        public ObservableCollection<KeyValuePair<IdentityGUID, string>> PersonnelNameList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)GetValue(PersonnelNameListProperty);

            }
            set
            {
                SetValue(PersonnelNameListProperty, value);
            }
        }

        /// <summary>
        /// Person whose cards are extended in Modify mode. CheckModifyUserCard looks it up in the
        /// tree before it is used.
        /// </summary>
        public static readonly DependencyProperty SelectedPersonnelProperty =
            DependencyProperty.Register("SelectedPersonnel", typeof(IdentityGUID), typeof(U20CControl), new PropertyMetadata(IdentityGUID.Empty));
        public IdentityGUID SelectedPersonnel
        {
            get
            {
                return (IdentityGUID)GetValue(SelectedPersonnelProperty);
            }
            set
            {
                SetValue(SelectedPersonnelProperty, value);
            }
        }

        /// <summary>
        /// Passed through to GetSpecifyTypeNodes when the personnel list is rebuilt. Changing it
        /// alone does not rebuild the list; the next department selection does.
        /// </summary>
        public static readonly DependencyProperty IsSubProperty =
           DependencyProperty.Register("IsSub", typeof(bool), typeof(U20CControl), new PropertyMetadata(false));
        public bool IsSub
        {
            get { return (bool)GetValue(IsSubProperty); }
            set { SetValue(IsSubProperty, value); }
        }

        /// <summary>
        /// Text of the first number tried in OnlyMachine mode. It is never advanced, so each card
        /// rescans upward from it and skips numbers already in cardHash.
        /// </summary>
        public static readonly DependencyProperty BeginCardNoProperty =
           DependencyProperty.Register("BeginCardNo", typeof(string), typeof(U20CControl), new PropertyMetadata(string.Empty));
        public string BeginCardNo
        {
            get
            {
                return (string)GetValue(BeginCardNoProperty);
            }
            set
            {
                SetValue(BeginCardNoProperty, value);
            }
        }

        /// <summary>
        /// Set by GetCardNo: true in Auto mode, false otherwise.
        /// </summary>
        public static readonly DependencyProperty BeginEnabledProperty =
            DependencyProperty.Register("BeginEnabled", typeof(bool), typeof(U20CControl), new PropertyMetadata(true));
        public bool BeginEnabled
        {
            get { return (bool)GetValue(BeginEnabledProperty); }
            set
            {
                SetValue(BeginEnabledProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Setup that needs the named controls and the device-tree event waits for Loaded.
        /// </summary>
        public U20CControl()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(U20CControl_Loaded);
        }

        #region Event
        /// <summary>
        /// Unhooks itself first. Loaded can fire again when the control is re-added to the visual
        /// tree, and unhooking keeps the lists from being built and ReadCardNotify from being
        /// subscribed more than once.
        /// </summary>
        private void U20CControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= U20CControl_Loaded;
            // The expander's upload runs UploadPwdAction with a callback the expander supplies.
            // UploadPwdAction calls that callback on each of its paths.
            this.expander1.UploadAction = UploadPwdAction;


            this.NumberList = new ObservableCollection<KeyValuePair<int, string>>();
            this.SectionList = new ObservableCollection<KeyValuePair<int, string>>();

            // 255 goes first so that it is the top entry and matches SelectedNumber's default. The
            // loop then adds 1 through 254, giving 255 entries in all.
            NumberList.Add(new KeyValuePair<int, string>(255, LanguageManager.GetString(CommKey.Comm_Key2514)));
            for (int i = 1; i < 255; i++)
            {
                NumberList.Add(new KeyValuePair<int, string>(i, i.ToString()));
            }

            // 0 comes first, then 1 through 16: 17 entries, matching SelectedSection's default of
            // 0.
            SectionList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_Key2724)));
            for (int i = 1; i <= 16; i++)
            {
                SectionList.Add(new KeyValuePair<int, string>(i, i.ToString()));
            }

            // From here on, each card read reported by the device tree reaches
            // Single_ReadCardNotify, whatever mode is active.
            DeviceTreeHelper.Single.ReadCardNotify += new ReadCardHandler(Single_ReadCardNotify);
        }

        /// <summary>
        /// Uploads PwdList to the focused device after the user confirms. The callback is called
        /// once on each path shown here: after the duplicate message, on Cancel, when no device is
        /// focused (before the message), and in the command's reply (before its result is shown).
        /// </summary>
        private void UploadPwdAction(Action callback)
        {
            if (DevObj != null)
            {
                if (PwdList.Count > 0)
                {
                    // Duplicate check. With passwords 5, 5 and 7, the set holds two values against
                    // three rows, so the upload is refused. An empty PwdList skips the check and
                    // is uploaded as an empty list.
                    List<ulong> pwdList = PwdList.Select(c => c.Pwd).ToList();
                    HashSet<ulong> set = new HashSet<ulong>(pwdList);
                    if (set.Count < pwdList.Count)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2672));
                        callback();
                        return;
                    }
                }
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2670), MessageBoxButtons.OKCancel, dialogResult =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // DevObj.PasswordList takes a copy of the rows before Cmd0x0005 is sent
                        // with that same object.
                        DevObj.PasswordList = PwdList.ToList();
                        YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // On success the grid is reloaded from the device object, which is
                                // read again through the tree focus, and PasswordList is rebuilt
                                // as in Init. If the object now has no passwords, the grid keeps
                                // its rows.
                                if (DevObj != null)
                                {
                                    if (DevObj.PasswordList.Count > 0)
                                    {
                                        PwdList = new ObservableCollection<CpuPwdRecord>(DevObj.PasswordList);

                                        PasswordList = new HashSet<ulong>();

                                        PwdList.ToList().ForEach(c =>
                                        {
                                            PasswordList.Add(c.Pwd);
                                        });
                                    }
                                }
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key293), LanguageManager.GetString(resultCode)));
                            }
                        }, DevObj);                        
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
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key289));
            }
        }

        /// <summary>
        /// A fresh context menu is attached on each right-click. It has one item, which empties the
        /// result grid, and the row under the pointer does not affect it.
        /// </summary>
        private void userCardGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.userCardGrid.GetRow(sender, e.GetPosition((IInputElement)sender));
            ContextMenu menu = new ContextMenu();

            MenuItem item = new MenuItem();
            item.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            item.Click += (o, ex) =>
            {
                UserCardRecordList.Clear();
            };
            menu.Items.Add(item);

            this.userCardGrid.ContextMenu = menu;
        }

        /// <summary>
        /// A row is added only while fewer than PWD_COUNT rows exist, no two rows share a password,
        /// and no row still has Pwd 0. Duplicates are checked first, so two rows of 0 give the
        /// duplicate message, while a single row of 0 gives the Comm_Key2631 message. An empty list
        /// gets its first row without any check.
        /// </summary>
        private void btnAddPwd_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count < PWD_COUNT)
            {
                if (PwdList.Count == 0)
                {
                    PwdList.Add(new CpuPwdRecord());
                }
                else
                {
                    int count = PwdList.Count(c => c.Pwd == 0);
                    HashSet<ulong> set = new HashSet<ulong>(PwdList.Select(c => c.Pwd));
                    if (set.Count < PwdList.Count)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2672));
                        return;
                    }

                    if (count == 0)
                    {
                        PwdList.Add(new CpuPwdRecord());
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2631));
                    }
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2630));
            }
        }

        /// <summary>
        /// Builds a new menu on each right-click. The clear item is always present, and the delete
        /// item appears only when a row was hit.
        /// </summary>
        private void pwd_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cardGrid = this.pwdGrid.GetRow(sender, e.GetPosition((IInputElement)sender));          
            ContextMenu menu = new ContextMenu();
            List<CpuPwdRecord> recordList = new List<CpuPwdRecord>();

            MenuItem item = new MenuItem();
            item.Header = LanguageManager.GetString(CommKey.Comm_Key2266);
            item.Click += (o, ex) =>
            {
                PwdList.Clear();
            };
            menu.Items.Add(item);

            if (cardGrid != null)
            {
                // The target is the clicked row alone when exactly one row is selected or the
                // clicked row is outside the selection; otherwise it is the whole selection. For
                // example, with A and B selected, a right-click on B deletes both, and a
                // right-click on an unselected C deletes only C.
                if (this.pwdGrid.SelectedItems.Count == 1 || !this.pwdGrid.SelectedItems.Contains(cardGrid))
                {
                    recordList.Add(cardGrid as CpuPwdRecord);
                }
                else
                {
                    foreach (CpuPwdRecord record in this.pwdGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }
            }

            if (recordList.Count >= 1)
            {
                item = new MenuItem();
                item.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
                item.Click += (o, ex) =>
                {
                    // Rows are matched by Pwd value, so each target removes the first row whose
                    // password equals its own.
                    recordList.ForEach(c =>
                    {
                        int index = PwdList.ToList().FindIndex(d => d.Pwd == c.Pwd);
                        if (index != -1)
                        {
                            PwdList.RemoveAt(index);
                        }
                    });
                };
                menu.Items.Add(item);
            }

            this.pwdGrid.ContextMenu = menu;            
        }

        /// <summary>
        /// Unlike the create buttons, this is not a toggle. Each click enters ICCard mode, and the
        /// mode ends only when SwitchFunc is called for another mode.
        /// </summary>
        private void btnWriteSection_Click(object sender, RoutedEventArgs e)
        {
            SwitchFunc(U20CFuncType.ICCard);
            CurrentFuncType = U20CFuncType.ICCard;
            ICCardDescript = LanguageManager.GetString(CommKey.Comm_Key2722);
        }

        /// <summary>
        /// Toggles UserCard mode by the button's own text. If ReadUserCard was active, SwitchFunc
        /// first resets the button to the Comm_Key2673 text, so the click starts UserCard. While
        /// UserCard is already active, SwitchFunc does nothing, the button shows the Comm_Key1427
        /// text, and the click stops the mode and clears isbusy.
        /// </summary>
        private void btnCreateUserCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.UserCard);
                // SwitchFunc runs before this check, so a click with no password selected still
                // ends any other active mode before the message appears.
                if (cmbUser.SelectedIndex != -1)
                {
                    if (this.btnCreateUserCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2673))
                    {
                        this.btnCreateUserCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                        CurrentFuncType = U20CFuncType.UserCard;
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                    }
                    else
                    {
                        isbusy = false;
                        btnCreateUserCard.Content = LanguageManager.GetString(CommKey.Comm_Key2673);
                        CurrentFuncType = U20CFuncType.None;
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));
            }

        }

        /// <summary>
        /// The same toggle as the user-card button, using btnCreateSettingCard and the Comm_Key2686
        /// text, and guarded by a selection in cmbSetting.
        /// </summary>
        private void btnCreateSettingCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.SettingCard);
                if (cmbSetting.SelectedIndex != -1)
                {
                    if (this.btnCreateSettingCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2686))
                    {
                        this.btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                        CurrentFuncType = U20CFuncType.SettingCard;
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                    }
                    else
                    {
                        isbusy = false;
                        this.btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key2686);
                        CurrentFuncType = U20CFuncType.None;
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));
            }
        }

        /// <summary>
        /// SwitchFunc runs before any check. With UseForeReset on, the toggle works without any
        /// password row or selection. With it off, the same checks as the other create buttons
        /// apply, using cmbEmpty.
        /// </summary>
        private void btnCreateEmptyCard_Click(object sender, RoutedEventArgs e)
        {
            SwitchFunc(U20CFuncType.Empty);
            if (!UseForeReset)
            {
                if (PwdList.Count > 0)
                {
                    if (cmbEmpty.SelectedIndex != -1)
                    {
                        if (this.btnCreateEmptyCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2687))
                        {
                            this.btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                            CurrentFuncType = U20CFuncType.Empty;
                            EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                        }
                        else
                        {
                            isbusy = false;
                            this.btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                            CurrentFuncType = U20CFuncType.None;
                            EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));
                }
            }
            else
            {
                if (this.btnCreateEmptyCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2687))
                {
                    this.btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                    CurrentFuncType = U20CFuncType.Empty;
                    EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                }
                else
                {
                    isbusy = false;
                    this.btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                    CurrentFuncType = U20CFuncType.None;
                    EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                }
            }
           
        }

        /// <summary>
        /// Enters ReadUserCard mode; this button is not a toggle. If UserCard mode was active,
        /// SwitchFunc restores the create button's text first.
        /// </summary>
        private void btnReadUserCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.ReadUserCard);
                if (cmbUser.SelectedIndex != -1)
                {
                    CurrentFuncType = U20CFuncType.ReadUserCard;
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));
            }
        }

        /// <summary>
        /// Enters ReadSettingCard mode; this button is not a toggle. If SettingCard mode was
        /// active, SwitchFunc restores btnCreateSettingCard's text first.
        /// </summary>
        private void btnReadSettingCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.ReadSettingCard);
                if (cmbSetting.SelectedIndex != -1)
                {
                    CurrentFuncType = U20CFuncType.ReadSettingCard;
                    SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));
            }
        }

        private void btnImportPersonnel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnClearPersonnel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The confirmation appears only when the personnel tree has finished loading. Otherwise
        /// DepartmentList is left empty and no message is shown.
        /// </summary>
        private void btnRefeshDepartment_Click(object sender, RoutedEventArgs e)
        {
            if (RefeshDepartment())
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2734));
            }
        }
        /// <summary>
        /// Each change of department rebuilds the personnel list from scratch.
        /// </summary>
        private void department_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefeshPersonnel();
        }

        /// <summary>
        /// Lets at most one notification per second through, and only while no card operation is
        /// pending. Example: after a notification accepted at 0 s, one at 0.5 s returns before the
        /// timestamp is updated, so one at 1.2 s is still measured from 0 s and is accepted. A
        /// notification dropped because isbusy is set still moves lastReadCardTime.
        /// </summary>
        private void Single_ReadCardNotify(ReadCardEventArgs e)
        {
            if ((DateTime.Now - lastReadCardTime).TotalSeconds < 1)
            {
                return;
            }
            lastReadCardTime = DateTime.Now;

            if (isbusy == false)
            {
                isbusy = true;

                switch (CurrentFuncType)
                {
                    case U20CFuncType.UserCard:
                        {
                            // Example: in Auto mode, a card read as 3999999999 passes the check
                            // below, and 4000000000 is refused with isbusy cleared.
                            uint newCardNo = SelectedCardAddType == CardAddType.Auto ? e.CardNo : this.InputCardNo;

                            if (newCardNo >= CARD_MAX)
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2701));
                                isbusy = false;
                                return;
                            }

                            Card curCard = null;
                            var existCard = CardHelper.Single.GetCardInfo(newCardNo.ToString());
                            // An existing card record is checked against its owner when it is
                            // already tied to a person (PersonnelID > 0). Only unknown numbers
                            // fall through with curCard left null.
                            if (existCard != null && ((Card)existCard.ObjectInfo).PersonnelID > 0)
                            {
                                var existPersonnel = PersonnelTreeHelper.Single.GetNode(((Card)existCard.ObjectInfo).PersonnelID);
                                // When issuing a new card, the operation is refused if a personnel
                                // node is found for the card's PersonnelID. In every other case
                                // the existing card record is reused as curCard.
                                if (existPersonnel != null && this.SelectedCpuCardBindType == CpuCardBindType.NewUser)
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1886), newCardNo, existPersonnel.NodeName));
                                    isbusy = false;
                                    return;
                                }
                            }
                            if (existCard != null)
                            {
                                curCard = (Card)existCard.ObjectInfo;
                            }

                            // Only NewUser receives the existing record; Modify and OnlyMachine
                            // look up what they need themselves.
                            switch (this.SelectedCpuCardBindType)
                            {
                                case CpuCardBindType.NewUser:
                                    this.ProcessNewUserCard(newCardNo, curCard);
                                    break;
                                case CpuCardBindType.Modify:
                                    this.ProcessModifyUserCard(newCardNo);
                                    break;
                                case CpuCardBindType.OnlyMachine:
                                    this.ProcessOnlyUserCard(newCardNo);
                                    break;
                            }
                        }
                        break;
                    case U20CFuncType.ReadUserCard:
                        {
                            // The status shows the reading text, then the calling thread waits
                            // half a second before Cmd0x5005 is sent with the selected user-card
                            // password.
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2714));
                            Thread.Sleep(500);
                            YKTCmdHelper.Cmd0x5005((resultCode, cardNo) =>
                            {
                                isbusy = false;
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2709), cardNo);

                                    // A successful read adds a row holding the number the device
                                    // returned and the password selected now, which is the one the
                                    // read used.
                                    UserCardRecord userCardRecord = new UserCardRecord();
                                    userCardRecord.CardNo = cardNo;
                                    userCardRecord.Password = SelectedUserCardPassword;
                                    userCardRecord.Result = LanguageManager.GetString(CommKey.Comm_Key2717);

                                    userCardGrid.ScrollIntoView(userCardRecord);
                                    UserCardRecordList.Add(userCardRecord);
                                }
                                else
                                {
                                    UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2710), cardNo, LanguageManager.GetString(resultCode));
                                }
                            }, DevObj, SelectedUserCardPassword);
                        }
                        break;
                    case U20CFuncType.SettingCard:
                        {
                            this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2691));
                            Thread.Sleep(500);

                            // The four selections become the parameter block that Cmd0x5003 writes
                            // with the setting-card password. Number fits a byte for every
                            // NumberList key from 1 to 255.
                            var parmsInfo = new U20CParamInfo();
                            parmsInfo.Number = (byte)SelectedNumber;
                            parmsInfo.WG = SelectedWiegandType;
                            parmsInfo.Output = SelectedOutputType;
                            parmsInfo.Format = SelectedCardFormat;
                            YKTCmdHelper.Cmd0x5003(resultCode =>
                            {
                                isbusy = false;
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2680));
                                }
                                else
                                {
                                    this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2681), LanguageManager.GetString(resultCode));
                                }
                            }, DevObj, SelectedSettingCardPassword, parmsInfo);
                        }
                        break;
                    case U20CFuncType.ReadSettingCard:
                        {
                            this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2715));
                            // Previous results are blanked before the read, so a failure does not
                            // leave old values on screen.
                            this.ReadNumber = string.Empty;
                            this.ReadWiegandType = string.Empty;
                            this.ReadOutputType = string.Empty;
                            this.ReadCardFormat = string.Empty;

                            Thread.Sleep(500);
                            YKTCmdHelper.Cmd0x5006((resultCode, parmsInfo) =>
                            {
                                isbusy = false;
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // 255 maps back to the same Comm_Key2514 text that NumberList
                                    // uses; other numbers are shown as digits. The three enum
                                    // values are turned into text through LanguageManager.
                                    ReadNumber = parmsInfo.Number == 255 ? LanguageManager.GetString(CommKey.Comm_Key2514) : parmsInfo.Number.ToString();
                                    ReadWiegandType = LanguageManager.GetString(parmsInfo.WG);
                                    ReadOutputType = LanguageManager.GetString(parmsInfo.Output);
                                    ReadCardFormat = LanguageManager.GetString(parmsInfo.Format);

                                    this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2712));

                                }
                                else
                                {
                                    this.SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2713), LanguageManager.GetString(resultCode));
                                }
                            }, DevObj, SelectedSettingCardPassword);
                        }
                        break;
                    case U20CFuncType.Empty:
                        {
                            // The wait comes before the branch, so both Empty commands are delayed
                            // alike. Each command is sent with SelectedEmptyCardPassword, and each
                            // clears isbusy in its reply.
                            Thread.Sleep(500);
                            if (!UseForeReset)
                            {
                                this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2692));
                                YKTCmdHelper.Cmd0x5004((resultCode) =>
                                {
                                    isbusy = false;
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2688));
                                    }
                                    else
                                    {
                                        this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2689), LanguageManager.GetString(resultCode));
                                    }
                                }, DevObj, SelectedEmptyCardPassword);
                            }
                            else
                            {
                                this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2716));
                                YKTCmdHelper.Cmd0x5007((resultCode) =>
                                {
                                    isbusy = false;
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2720));
                                    }
                                    else
                                    {
                                        this.EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2721), LanguageManager.GetString(resultCode));
                                    }
                                }, DevObj, SelectedEmptyCardPassword);
                            }
                        }
                        break;
                    case U20CFuncType.ICCard:
                        {
                            this.ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2723));
                            Thread.Sleep(500);
                            // Sends the chosen section, 0 to 16, as a byte. The status text shows
                            // success or the result code's text.
                            YKTCmdHelper.Cmd0x5008((resultCode, newSection) =>
                            {
                                isbusy = false;
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    this.ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2725));
                                }
                                else
                                {
                                    this.ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2726), LanguageManager.GetString(resultCode));
                                }
                            }, DevObj, (byte)SelectedSection);
                        }
                        break;
                    // None, and any mode without a branch here, clears isbusy at once so that
                    // later reads are not blocked.
                    default:
                        isbusy = false;
                        break;
                }
            }
        }

        #endregion


        #region Function
        /// <summary>
        /// The numbers of the known cards. Card numbers that do not parse as uint, such as blank
        /// or non-numeric entries, are left out and never block a number.
        /// </summary>
        private List<uint> LoadKnownCardNos()
        {
            // Example: entries "1000000003", "" and "A1" give a list holding only 1000000003.
            List<uint> cardNos = new List<uint>();
            CardHelper.Single.CardNodeDic.Select(c => ((Card)c.Value.ObjectInfo).CardNo).ToList().ForEach(c =>
            {
                uint tmpResult;
                if (uint.TryParse(c, out tmpResult))
                {
                    cardNos.Add(tmpResult);
                }
            });
            return cardNos;
        }

        /// <summary>
        /// In Auto mode, returns the lowest number from CARD_MIN upward not held by a known card,
        /// and refreshes cardHash. With cards 1000000000 and 1000000001 it returns 1000000002; with
        /// no cards it returns CARD_MIN; with every number below CARD_MAX taken it returns
        /// CARD_MAX. Other modes return InputCardNo. Each Contains is a linear search, so the scan
        /// grows with both the list size and the run of taken numbers.
        /// </summary>
        private uint GetCardNo()
        {
            uint curCardNo = CARD_MIN;

            switch (SelectedCardAddType)
            {
                case CardAddType.Auto:
                    {
                        BeginEnabled = true;
                        if (CardHelper.Single.CardNodeDic.Count > 0)
                        {
                            cardHash = LoadKnownCardNos();

                            cardHash.Sort((item1, item2) =>
                            {
                                if (item1 > item2)
                                {
                                    return -1;
                                }
                                else if (item1 == item2)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 1;
                                }
                            });

                            // Stops at the first number not in cardHash. If none is found,
                            // curCardNo ends equal to CARD_MAX.
                            for (; curCardNo < CARD_MAX; curCardNo++)
                            {
                                if (!cardHash.Contains(curCardNo))
                                {
                                    break;
                                }
                            }

                            return curCardNo;
                        }
                        else
                        {
                            return curCardNo;
                        }
                    }
                default:
                    {
                        // Any mode other than Auto disables the begin field and takes the typed
                        // number as is.
                        BeginEnabled = false;
                        return this.InputCardNo;
                    }
            }
        }

        /// <summary>
        /// Leaving a mode restores that mode's button text and status text, then sets
        /// CurrentFuncType to None; the caller sets the new mode afterward. Asking for the mode
        /// already active changes nothing. This is how the create buttons tell a second click
        /// (stop) from a first (start). ICCard has no button text to restore.
        /// </summary>
        private void SwitchFunc(U20CFuncType nextType)
        {
            if (CurrentFuncType != nextType)
            {
                switch (CurrentFuncType)
                {
                    case U20CFuncType.None:
                        break;
                    case U20CFuncType.UserCard:
                    case U20CFuncType.ReadUserCard:
                        this.btnCreateUserCard.Content = LanguageManager.GetString(CommKey.Comm_Key2673);
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.SettingCard:
                    case U20CFuncType.ReadSettingCard:
                        this.btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key2686);
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.Empty:
                        this.btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                        EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.ICCard:
                        ICCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    default:
                        break;
                }

                this.CurrentFuncType = U20CFuncType.None;
            }
        }

        /// <summary>
        /// 检查新发行
        /// </summary>
        private bool CheckNewUserCard()
        {
            // The reason for a refusal is written to UserCardDescript. The caller clears isbusy
            // when this returns false.
            if (SelectedCpuCardCreateType == CpuCardCreateType.Department)
            {
                if (string.IsNullOrWhiteSpace(PersonnelName))
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key927);
                    return false;
                }
                else if (cmbDepartment.SelectedIndex == -1)
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2732);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The checks run in order: a department chosen in cmbDepartment2, a person chosen, that
        /// person still in the tree, and the number not already bound to that person. Numbers are
        /// compared as decimal text, so 1000000123 matches a stored "1000000123".
        /// </summary>
        private bool CheckModifyUserCard(uint tmpCardNo)
        {
            if (cmbDepartment2.SelectedIndex == -1)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2737);
                return false;
            }
            if (cmbPersonnel.SelectedIndex == -1)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2738);
                return false;
            }
            BaseViewNode existPsn = PersonnelTreeHelper.Single.GetNode(SelectedPersonnel);
            if (existPsn == null)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2739);
                return false;
            }
            // A person with no bound cards passes the last check at once.
            var existCards = CardHelper.Single.GetBindingCardInfo(existPsn.ObjectInfo.ID);
            if (existCards != null && existCards.Count > 0)
            {
                Card foundCard = existCards.Find(c => c.CardNo == tmpCardNo.ToString());
                if (foundCard != null)
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2740);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 新发行发卡
        /// </summary>
        private void ProcessNewUserCard(uint tmpCardNo, Card tmpCard)
        {
            // Runs a chain of callbacks. Cmd0x5002 writes the number to the card with the selected
            // password. On success, a person named PersonnelName is created in SelectedDepartment,
            // and then a card record is created or the existing one is rebound. isbusy is cleared
            // at the end of each branch of the chain, or at once when the check fails.
            if (CheckNewUserCard())
            {
                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                Thread.Sleep(500);
                YKTCmdHelper.Cmd0x5002((resultCode3, cardNo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode3))
                    {
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2741), cardNo); ;
                        UserCardRecord userCardRecord = new UserCardRecord();
                        userCardRecord.CardNo = tmpCardNo;
                        userCardRecord.Password = SelectedUserCardPassword;
                        userCardRecord.Result = LanguageManager.GetString(SelectedCpuCardBindType);
                        // List.Find on key/value pairs returns a default pair when
                        // SelectedDepartment is not in DepartmentList, so Department is then null.
                        userCardRecord.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                        userCardRecord.Name = PersonnelName;
                        userCardGrid.ScrollIntoView(userCardRecord);
                        // The person is created only after the card write succeeded, so a failed
                        // write leaves no new person behind.
                        Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        personnel.Name = PersonnelName;
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel, (resultCode, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2742));
                                // A null tmpCard means no card record existed for
                                // this number, so a new CPU-card record is created. Otherwise the
                                // existing record is rebound to the new person and set back to
                                // Normal.
                                if (tmpCard == null)
                                {
                                    Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                    newCardInfo.Name = tmpCardNo.ToString();
                                    newCardInfo.CardNo = tmpCardNo.ToString();
                                    newCardInfo.CardType = (int)CardType.CPU;
                                    newCardInfo.CardState = (int)CardState.Used;
                                    newCardInfo.Remark = string.Empty;
                                    newCardInfo.PersonnelID = newPersonnel.ID;
                                    // isbusy is cleared when the record call returns. On success,
                                    // the new record's ID is copied back from the created object.
                                    CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                   {
                                       isbusy = false;
                                       if (YKTResultCodeHelper.IsError(resultCode2))
                                       {
                                           UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2745), resultCode2);
                                       }
                                       else
                                       {
                                           newCardInfo.ID = newCard.ID;
                                           UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2744);
                                       }
                                   });
                                }
                                else
                                {
                                    // The existing record takes the new person's ID and the state
                                    // Used, and is saved through Cmd0x0005. Only a failure changes
                                    // the status text in this branch.
                                    tmpCard.PersonnelID = newPersonnel.ID;
                                    tmpCard.CardState = (int)CardState.Used;
                                  YKTCmdHelper.Cmd0x0005((newObject2,resultCode2)=>
                                  {
                                      isbusy = false;
                                      if (YKTResultCodeHelper.IsError(resultCode2))
                                      {
                                          UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2290), personnel.Name);
                                      }
                                  }, tmpCard);
                                }
                            }
                            else
                            {
                                isbusy = false;
                                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2743) + LanguageManager.GetString(resultCode);
                            }
                        }, SelectedDepartment, false);
                        // The result row is added as soon as the person creation has been
                        // requested, so it appears even if creating the person or the card record
                        // fails later.
                        UserCardRecordList.Add(userCardRecord);
                    }
                    else
                    {
                        isbusy = false;
                        // A failed card write ends the chain here and shows the result code's
                        // text.
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo, LanguageManager.GetString(resultCode3));
                    }
                }, DevObj, SelectedUserCardPassword, tmpCardNo);
            }
            else
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// 修改排卡
        /// </summary>
        private void ProcessModifyUserCard(uint tmpCardNo)
        {
            // Adds a card to an existing person. After Cmd0x5002 writes the number, the person's
            // cards plus the new number are walked one at a time. A record is created for any
            // number that has none, and the authorizations read from the person's first card are
            // copied to each record created.
            if (CheckModifyUserCard(tmpCardNo))
            {             
                // CheckModifyUserCard has just confirmed that this node exists.
                BaseViewNode getNode = PersonnelTreeHelper.Single.GetNode(SelectedPersonnel);

                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                Thread.Sleep(500);
                YKTCmdHelper.Cmd0x5002((resultCode3, cardNo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode3))
                    {
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2746), cardNo);
                        UserCardRecord userCardRecord = new UserCardRecord();
                        userCardRecord.CardNo = tmpCardNo;
                        userCardRecord.Password = SelectedUserCardPassword;
                        userCardRecord.Result = LanguageManager.GetString(SelectedCpuCardBindType);
                        // The department text comes from SelectedDepartment, not from the person's
                        // node. It is null when that identity is not in DepartmentList.
                        userCardRecord.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                        userCardRecord.Name = getNode.NodeName;
                        userCardGrid.ScrollIntoView(userCardRecord);

                        // Stays null when the person has no first card, and then copyAction skips
                        // the copy.
                        Dictionary<string, List<CardAuthorize>> copyDic = null;
                        List<Card> getCardList = CardHelper.Single.GetBindingCardInfo(getNode.ObjectInfo.ID) ?? new List<Card>();
                        // The person's first card is taken before the new number is appended
                        // last; it is null if the person had no card.
                        Card firstCard = getCardList.FirstOrDefault();
                        // With no bound cards, the list holds only this new number.
                        getCardList.Add(new Card() { CardNo = tmpCardNo.ToString() });

                        // Copies copyDic's authorizations to a newly created card when a first
                        // card supplied them. In both branches the callback is what moves the walk
                        // on.
                        Action<Card, Action> copyAction = (newCard, callback) =>
                        {
                            if (copyDic != null)
                            {
                                PersonnelTreeHelper.Single.CopyAuthorizeToCard(copyDic, newCard, () =>
                                {
                                    callback();
                                });
                            }
                            else
                            {
                                callback();
                            }
                        };

                        Action modifyAction = () =>
                        {
                            // Each branch of the item handler hands on to nextAction, either
                            // directly or through copyAction's callback. The final action clears
                            // isbusy and shows the done text.
                            CommFunction.AsynForeachList(getCardList.ToList(), (item, nextAction) =>
                            {
                                PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo);
                                var tmpCard = CardHelper.Single.GetCardInfo(item.CardNo);
                                
                                // Numbers that already have a record are skipped without changes.
                                if (tmpCard == null)
                                {
                                    Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                    newCardInfo.Name = tmpCardNo.ToString();
                                    newCardInfo.CardNo = tmpCardNo.ToString();
                                    newCardInfo.CardType = (int)CardType.CPU;
                                    newCardInfo.CardState = (int)CardState.Used;
                                    newCardInfo.Remark = string.Empty;
                                    newCardInfo.PersonnelID = getNode.ObjectInfo.ID;

                                    CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                    {
                                        // A failed record creation sets the status text and moves
                                        // on to the next card; the final action sets its own text
                                        // afterward.
                                        if (YKTResultCodeHelper.IsError(resultCode2))
                                        {
                                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2748), cardNo);
                                            nextAction();
                                            return;
                                        }

                                        newCardInfo.ID = newCard.ID;
                                        copyAction(newCardInfo, () =>
                                        {
                                            nextAction();
                                        });
                                    });
                                }
                                else
                                {
                                    nextAction();
                                }
                            },
                            () =>
                            {
                                isbusy = false;
                                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2747), cardNo);
                            });
                        };

                        // Authorizations are fetched from the person's first card before the loop
                        // starts, so copyDic is set by the time copyAction reads it.
                        if (firstCard != null)
                        {
                            PersonnelTreeHelper.Single.GetCardAuthorize(firstCard, (resultDic) =>
                            {
                                copyDic = resultDic;
                                modifyAction();
                            });
                        }
                        else
                        {
                            modifyAction();
                        }

                        // As on the NewUser path, the result row is added while the record work is
                        // still pending.
                        UserCardRecordList.Add(userCardRecord);
                    }
                    else
                    {
                        isbusy = false;
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo, LanguageManager.GetString(resultCode3));
                    }
                }, DevObj, SelectedUserCardPassword, tmpCardNo);
            }
            else
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// Writes a number to the card without creating any person or card record. When BeginCardNo
        /// parses, the number becomes the first free one at or above it. Otherwise, the number
        /// passed in from the notification is written as is.
        /// </summary>
        private void ProcessOnlyUserCard(uint tmpCardNo)
        {
            if (CheckOnlyUserCard())
            {
                uint beginNo;
                if (uint.TryParse(this.BeginCardNo, out beginNo))
                {
                    tmpCardNo = beginNo;
                    // cardHash is loaded only if GetCardNo or an earlier card has not filled it
                    // already.
                    if (cardHash == null)
                    {
                        cardHash = LoadKnownCardNos();
                    }
                    // Example: BeginCardNo 1000000005, with cardHash holding 1000000005 and
                    // 1000000006, gives 1000000007. cardHash is filled from the known cards on
                    // first use, and each number written is added to it. The loop stops at
                    // CARD_MAX, so a begin of CARD_MAX or higher is used unchanged.
                    for (; tmpCardNo < CARD_MAX; tmpCardNo++)
                    {
                        if (!cardHash.Contains(tmpCardNo))
                        {
                            break;
                        }
                    }
                }

                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                Thread.Sleep(500);
                YKTCmdHelper.Cmd0x5002((resultCode, cardNo) =>
                {
                    // isbusy is cleared as soon as the write replies, before the result is
                    // checked.
                    isbusy = false;
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2677), cardNo);
                        if (cardHash != null)
                        {
                            // Recording the written number makes the next card, which scans from
                            // the same BeginCardNo, skip it. Example: begin 1000000005 with
                            // nothing known writes 1000000005, and the next card gets 1000000006.
                            cardHash.Add(tmpCardNo);
                        }
                        UserCardRecord userCardRecord = new UserCardRecord();
                        userCardRecord.CardNo = tmpCardNo;
                        userCardRecord.Password = SelectedUserCardPassword;
                        userCardRecord.Result = LanguageManager.GetString(SelectedCpuCardBindType);

                        // Department and name go only into the result row; nothing is stored for
                        // them.
                        userCardRecord.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                        userCardRecord.Name = PersonnelName;
                        userCardGrid.ScrollIntoView(userCardRecord);
                        Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        personnel.Name = PersonnelName;
                        
                        UserCardRecordList.Add(userCardRecord);
                    }
                    else
                    {
                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo, LanguageManager.GetString(resultCode));
                    }
                }, DevObj, SelectedUserCardPassword, tmpCardNo);
            }
            else
            {
                isbusy = false;
            }
        }


        /// <summary>
        /// Only the Department create type validates BeginCardNo. A blank value, text that is not a
        /// uint such as "12a", and values outside 1 to CARD_MAX each get their own message. Other
        /// create types pass, and ProcessOnlyUserCard then falls back to the passed-in number if
        /// the text does not parse.
        /// </summary>
        private bool CheckOnlyUserCard()
        {
            if (SelectedCpuCardCreateType == CpuCardCreateType.Department)
            {
                if (string.IsNullOrWhiteSpace(this.BeginCardNo))
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2750);
                    return false;
                }
                else
                {
                    uint beginNo;
                    if (!uint.TryParse(this.BeginCardNo, out beginNo))
                    {
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2751);
                        return false;
                    }
                    else if (beginNo < 1 || beginNo > CARD_MAX)
                    {
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2752);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        private bool RefeshDepartment()
        {
            // The list is replaced first, so a call made while the tree is loading leaves it
            // empty.
            DepartmentList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            if (PersonnelTreeHelper.Single.IsFinished)
            {
                List<BaseViewNode> getNodeList = new List<BaseViewNode>();
                foreach (var departmentItem in PersonnelTreeHelper.Single.AllNodeDic)
                {
                    // Gathers the nodes of each type that IsSubclassOf reports as derived from
                    // Organize. The filter below then drops nodes whose own type is exactly
                    // Organize.
                    if (BaseObject.IsSubclassOf(departmentItem.Key, ObjectType.Organize))
                    {
                        List<BaseViewNode> getList = departmentItem.Value.Select(c => c.Value).ToList();
                        getNodeList.AddRange(getList);
                    }
                }
                getNodeList.ForEach(c =>
                {
                    if (c.ObjectInfo.ObjectType != ObjectType.Organize)
                    {
                        // The service node's name followed by a slash is removed. For example,
                        // Location "Root/Sales/East" with service node "Root" gives "Sales/East".
                        // string.Replace removes every occurrence, not only a leading one.
                        string tmpName = c.Location.Replace(string.Format("{0}/",((BaseViewNode)PersonnelTreeHelper.Single.ServiceNode).NodeName), "");
                        DepartmentList.Add(new KeyValuePair<IdentityGUID, string>(c.Identity, tmpName));
                    }
                });

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Starts with an empty list, so with no department selected, or a department with no
        /// people, it stays empty. A selected department missing from the tree shows the
        /// Comm_Key2736 message.
        /// </summary>
        private void RefeshPersonnel()
        {
            PersonnelNameList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            if (SelectedDepartment != IdentityGUID.Empty)
            {
                BaseViewNode node = PersonnelTreeHelper.Single.GetNode(SelectedDepartment);
                if (node != null)
                {
                    // A null result leaves the list empty without a message.
                    List<BaseViewNode> nodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, IsSub);
                    if (nodeList != null)
                    {
                        foreach (var item in nodeList)
                        {
                            this.PersonnelNameList.Add(new KeyValuePair<IdentityGUID, string>(item.Identity, item.NodeName));
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2736));
                }
            }
        }

        /// <summary>
        /// Acts only when the switch turns on. The user confirms, then must pass
        /// ValidataPasswordDialog against the communication password. Cancelling the confirmation
        /// or failing the dialog sets UseForeReset back to false; success leaves it on, so the
        /// Empty mode uses Cmd0x5007.
        /// </summary>
        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.UseForeReset)
            {
                string text = LanguageManager.GetString(CommKey.Comm_Key2719);
                MessageBoxEx.ShowDialog(text, MessageBoxButtons.OKCancel, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
                        dialog.ShowDialog(dialogResultArgs =>
                        {
                            if (!dialog.IsSuccessed)
                            {
                                this.UseForeReset = false;
                            }
                        });
                    }
                    else
                    {                        
                        this.UseForeReset = false;
                    }
                });
            }
        }
    }
}
