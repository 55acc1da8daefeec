/*
 * Lets the user find the U20CW device on a serial port, keep a list of card passwords in pwd.dat
 * next to the program, and write or read user cards, setting cards, clear cards and IC card
 * sections on swipe. Each button arms one function by setting CurrentFuncType. The device's
 * ReadCardNotify event, subscribed in the Loaded handler, then runs the armed function through a
 * switch on the UI dispatcher. The fields isbusy and lastReadCardTime gate those swipe events.
 * Each device step is a callback chain that sends the next request only after the previous one
 * returns OK. User card writes can also create personnel and card records through
 * PersonnelTreeHelper and CardHelper. Init must run before the buttons are used, because it
 * creates PwdList and the other collections the handlers read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;

using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.U20C.Struct;
using Selnetix.Comm.Helper;
using System.Collections.ObjectModel;

namespace Selnetix.CommManager
{
    /// <summary>
    /// U20CControl.xaml 的交互逻辑
    /// </summary>
    public partial class U20CControl : UserControl, ICommModuleControl
    {
        /// <summary>
        /// 密码个数
        /// </summary>
        const int PWD_COUNT = 100;
        /// <summary>
        /// 卡号最小值
        /// </summary>
        const uint CARD_MIN = 1000000000;
        /// <summary>
        /// 卡号最大值
        /// </summary>
        const uint CARD_MAX = 4000000000;

        /// <summary>
        /// Time of the last swipe event that got past the one-second filter in
        /// Single_ReadCardNotify. It starts at construction time, so a swipe reported within the
        /// first second after the control is created is dropped.
        /// </summary>
        DateTime lastReadCardTime = DateTime.Now;
        /// <summary>
        /// Set to true when a swipe starts being handled, and set back to false by the branch or
        /// device callback that finishes it. While it is true, Single_ReadCardNotify ignores
        /// further swipes. The stop branches of the three create toggles also clear it, which frees
        /// a swipe that is still marked busy.
        /// </summary>
        bool isbusy = false;
        /// <summary>
        /// Numeric card numbers of the stored cards, filled by GetCardNo in Auto mode and read by
        /// ProcessOnlyUserCard to skip numbers already in use. It stays null until GetCardNo finds
        /// at least one stored card, and it keeps its last contents when a later call finds none.
        /// </summary>
        List<uint> cardHash = null;
        /// <summary>
        /// Only component setup runs here. The list data and the device event hookup wait for the
        /// Loaded event and for Init.
        /// </summary>
        public U20CControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(U20CControl_Loaded);
        }
        
        public CommModuleType CurrentModuleType
        {
            get { return CommModuleType.U20CW;}
        }

        /// <summary>
        /// Creates the bound collections and loads saved passwords. Every collection is created
        /// empty before the file is read, so a missing, empty or unreadable pwd.dat still leaves
        /// PwdList and PasswordList usable rather than null.
        /// </summary>
        public void Init()
        {
            PwdList = new System.Collections.ObjectModel.ObservableCollection<CpuPwdRecord>();
            PasswordList = new System.Collections.Generic.HashSet<UInt64>();
            UserCardRecordList = new System.Collections.ObjectModel.ObservableCollection<UserCardRecord>();

            DepartmentList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            // Each enum list is produced by CommHelper.Fill as value/label pairs. The Selected*
            // properties default to members of these same enums.
            WiegandTypeList = Selnetix.YKT.Windows.CommHelper.Fill<WiegandType>();
            OutputTypeList = Selnetix.YKT.Windows.CommHelper.Fill<OutputType>();
            CardFormatList = Selnetix.YKT.Windows.CommHelper.Fill<CardFormat>();
            CardAddTypeList = Selnetix.YKT.Windows.CommHelper.Fill<CardAddType>();
            CpuCardBindTypeList = Selnetix.YKT.Windows.CommHelper.Fill<CpuCardBindType>();
            CpuCardCreateTypeList = Selnetix.YKT.Windows.CommHelper.Fill<CpuCardCreateType>();


            
            try
            {
                //读取PWD
                string pwdFilePath = PathHelper.GetStartUpPath(Selnetix.Comm.Helper.PathType.CurrentPath) + "\\pwd.dat";
                // pwd.dat sits in the program's start-up folder. When the file is missing, the
                // lists stay empty and no message is shown.
                if (File.Exists(pwdFilePath))
                {
                    using (FileStream fs = new FileStream(pwdFilePath, System.IO.FileMode.Open))
                    {
                        int startIndex = 0;
                        // The whole file is read into one buffer sized from the stream length.
                        int fileSize = (int)fs.Length;
                        byte[] buff = new byte[fileSize];
                        fs.Read(buff, 0, buff.Length);

                        if (buff.Length > 0)
                        {
                            // ReadClassList decodes the buffer as a list of CpuPwdRecord starting
                            // at startIndex, which is passed by ref. btnSavePwd_Click writes the
                            // file with the matching WriteClassList, so both must agree on the
                            // record layout.
                            List<CpuPwdRecord> pwdList = buff.ReadClassList<List<CpuPwdRecord>, CpuPwdRecord>(ref startIndex);
                            if (pwdList != null && pwdList.Count > 0)
                            {
                                PwdList = new System.Collections.ObjectModel.ObservableCollection<CpuPwdRecord>(pwdList);
                                if (PwdList.Count > 0)
                                {
                                    // PasswordList holds the distinct Pwd values. The HashSet
                                    // drops repeated values, so it can have fewer entries than
                                    // PwdList has rows.
                                    PasswordList = new HashSet<UInt64>(PwdList.Select(c => c.Pwd).ToList());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening or decoding pwd.dat is shown with Comm_Key2802.
                // Loading then goes on with the empty lists created above.
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2802), ex.Message));
            }
            // Fills DepartmentList if the personnel tree has finished loading. Its false result is
            // ignored here; the refresh button can load the list later.
            RefeshDepartment();
            
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Builds the number and section choice lists and connects to the device's swipe event. It
        /// removes itself first, so a control that is unloaded and loaded again does not add a
        /// second subscription or duplicate list entries.
        /// </summary>
        void U20CControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(U20CControl_Loaded);
            NumberList = new ObservableCollection<KeyValuePair<int, string>>();
            SectionList = new ObservableCollection<KeyValuePair<int, string>>();
            // Number 255 goes first with its own label (Comm_Key2514), followed by 1 to 254, so
            // the list has 255 entries. SelectedNumber defaults to 255 to match this first entry,
            // and the ReadSettingCard branch maps a read-back 255 to the same label.
            NumberList.Add(new KeyValuePair<int, string>(255, LanguageManager.GetString(CommKey.Comm_Key2514)));
            for (int i = 1; i < 255; i++)
            {
                NumberList.Add(new KeyValuePair<int, string>(i, i.ToString()));
            }
            // Section 0 comes first, then 1 to 16. The chosen value is sent to the device as a
            // byte in the ICCard branch of the swipe handler.
            SectionList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_Key2724)));//全部卡段
            for (int i = 1; i <= 16; i++)
            {
                SectionList.Add(new KeyValuePair<int, string>(i, i.ToString()));
            }

            // Swipes reported by the shared U20CWHelper.Single device handler reach
            // Single_ReadCardNotify. That method hands its work to the Dispatcher before touching
            // any bound property.
            U20CWHelper.Single.U20CHandler.ReadCardNotify += new Selnetix.YKT.Devices.ReadCardHandler(Single_ReadCardNotify);
        }

        /// <summary>
        /// Shows the connected or not-connected state on the connect button and the status text.
        /// Both paths re-enable the button. Only the not-connected path resets ProgressValue to 0,
        /// so a new port scan starts its progress from zero.
        /// </summary>
        private void SetUIState(bool isConnect)
        {
            ConnectEnabled = true;
            if (isConnect)
            {
                btnConnect.Icon = "path_connect";
                btnConnect.Foreground = Brushes.Lime;
                ConnectStr = LanguageManager.GetString(CommKey.Comm_Connected);
                ConnectColor = Colors.Lime;
            }
            else
            {
                ProgressValue = 0;
                btnConnect.Icon = "path_disconect";
                btnConnect.Foreground = new SolidColorBrush(Color.FromRgb(254, 76, 64));
                ConnectStr = LanguageManager.GetString(CommKey.Comm_UnConnected);
                ConnectColor = Colors.Red;
            }
        }

        #region 属性
        /// <summary>
        /// 当前选中的功能
        /// </summary>
        public U20CFuncType CurrentFuncType { get; set; }
        /// <summary>
        /// 密码列表
        /// </summary>
        public static readonly DependencyProperty PwdListProperty =
            DependencyProperty.Register("PwdList",
                                        typeof(ObservableCollection<CpuPwdRecord>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Rows shown in the password grid and saved to pwd.dat. The default is null, so handlers
        /// that read PwdList.Count need Init to have run first.
        /// </summary>
        public ObservableCollection<CpuPwdRecord> PwdList
        {
            get { return (ObservableCollection<CpuPwdRecord>)GetValue(PwdListProperty); }
            set { SetValue(PwdListProperty, value); }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public static readonly DependencyProperty CardNoProperty =
            DependencyProperty.Register("CardNo",
                                        typeof(uint),
                                        typeof(U20CControl),
                                        new PropertyMetadata((uint)0));

        public uint CardNo
        {
            get { return (uint)GetValue(CardNoProperty); }
            set { SetValue(CardNoProperty, value); }
        }
        /// <summary>
        /// 韦根类型列表
        /// </summary>
        public static readonly DependencyProperty WiegandTypeListProperty =
            DependencyProperty.Register("WiegandTypeList",
                                        typeof(ObservableCollection<KeyValuePair<WiegandType, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<WiegandType, string>> WiegandTypeList
        {
            get { return (ObservableCollection<KeyValuePair<WiegandType, string>>)GetValue(WiegandTypeListProperty); }
            set { SetValue(WiegandTypeListProperty, value); }
        }

        /// <summary>
        /// 当前选中的韦根类型
        /// </summary>
        public static readonly DependencyProperty SelectedWiegandTypeProperty =
            DependencyProperty.Register("SelectedWiegandType",
                                        typeof(WiegandType),
                                        typeof(U20CControl),
                                        new PropertyMetadata(WiegandType.Wiegand34Byte4));

        public WiegandType SelectedWiegandType
        {
            get { return (WiegandType)GetValue(SelectedWiegandTypeProperty); }
            set { SetValue(SelectedWiegandTypeProperty, value); }
        }

        /// <summary>
        /// 输出类型列表
        /// </summary>
        public static readonly DependencyProperty OutputTypeListProperty =
            DependencyProperty.Register("OutputTypeList",
                                        typeof(ObservableCollection<KeyValuePair<OutputType, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<OutputType, string>> OutputTypeList
        {
            get { return (ObservableCollection<KeyValuePair<OutputType, string>>)GetValue(OutputTypeListProperty); }
            set { SetValue(OutputTypeListProperty, value); }
        }

        /// <summary>
        /// 当前选中的输出类型
        /// </summary>
        public static readonly DependencyProperty SelectedOutputTypeProperty =
            DependencyProperty.Register("SelectedOutputType",
                                        typeof(OutputType),
                                        typeof(U20CControl),
                                        new PropertyMetadata(OutputType.ASC));

        public OutputType SelectedOutputType
        {
            get { return (OutputType)GetValue(SelectedOutputTypeProperty); }
            set { SetValue(SelectedOutputTypeProperty, value); }
        }

        /// <summary>
        /// 卡号格式类型列表
        /// </summary>
        public static readonly DependencyProperty CardFormatListProperty =
            DependencyProperty.Register("CardFormatList",
                                        typeof(ObservableCollection<KeyValuePair<CardFormat, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CardFormat, string>> CardFormatList
        {
            get { return (ObservableCollection<KeyValuePair<CardFormat, string>>)GetValue(CardFormatListProperty); }
            set { SetValue(CardFormatListProperty, value); }
        }

        /// <summary>
        /// 当前选中的卡号格式类型
        /// </summary>
        public static readonly DependencyProperty SelectedCardFormatProperty =
            DependencyProperty.Register("SelectedCardFormat",
                                        typeof(CardFormat),
                                        typeof(U20CControl),
                                        new PropertyMetadata(CardFormat.Card));

        public CardFormat SelectedCardFormat
        {
            get { return (CardFormat)GetValue(SelectedCardFormatProperty); }
            set { SetValue(SelectedCardFormatProperty, value); }
        }

        /// <summary>
        /// 制作用户卡时的描述
        /// </summary>
        public static readonly DependencyProperty UserCardDescriptProperty =
            DependencyProperty.Register("UserCardDescript",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));

        /// <summary>
        /// Status text of the user card panel. The default Comm_Key2551 string is read once, when
        /// the type registers the property. SwitchFunc and the stop branch put the same key back as
        /// idle text.
        /// </summary>
        public string UserCardDescript
        {
            get { return (string)GetValue(UserCardDescriptProperty); }
            set { SetValue(UserCardDescriptProperty, value); }
        }
        /// <summary>
        /// 制作系统设置卡时的描述
        /// </summary>
        public static readonly DependencyProperty SettingCardDescriptProperty =
            DependencyProperty.Register("SettingCardDescript",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));

        public string SettingCardDescript
        {
            get { return (string)GetValue(SettingCardDescriptProperty); }
            set { SetValue(SettingCardDescriptProperty, value); }
        }

        /// <summary>
        /// 制作清除卡时的描述
        /// </summary>
        public static readonly DependencyProperty EmptyCardDescriptProperty =
            DependencyProperty.Register("EmptyCardDescript",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));

        public string EmptyCardDescript
        {
            get { return (string)GetValue(EmptyCardDescriptProperty); }
            set { SetValue(EmptyCardDescriptProperty, value); }
        }

        /// <summary>
        /// 密码列表
        /// </summary>
        public static readonly DependencyProperty PasswordListProperty =
            DependencyProperty.Register("PasswordList",
                                        typeof(HashSet<UInt64>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// A HashSet raises no change events, so the code replaces the whole set instead of adding
        /// to it. Setting the dependency property is what tells bindings to refresh. The set is
        /// rebuilt from PwdList in Init and after a save.
        /// </summary>
        public HashSet<UInt64> PasswordList
        {
            get { return (HashSet<UInt64>)GetValue(PasswordListProperty); }
            set { SetValue(PasswordListProperty, value); }
        }

        /// <summary>
        /// 选中的制作用户卡密码
        /// </summary>
        public static readonly DependencyProperty SelectedUserCardPasswordProperty =
            DependencyProperty.Register("SelectedUserCardPassword",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Kept as text and parsed with UInt64.TryParse each time it is used. The buttons refuse
        /// blank text. Text that is not a number ends a swipe with a PasswordIsNone message.
        /// </summary>
        public string SelectedUserCardPassword
        {
            get { return (string)GetValue(SelectedUserCardPasswordProperty); }
            set { SetValue(SelectedUserCardPasswordProperty, value); }
        }
        /// <summary>
        /// 制作卡的类型
        /// </summary>
        public static readonly DependencyProperty CardAddTypeListProperty =
            DependencyProperty.Register("CardAddTypeList",
                                        typeof(ObservableCollection<KeyValuePair<CardAddType, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CardAddType, string>> CardAddTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CardAddType, string>>)GetValue(CardAddTypeListProperty); }
            set { SetValue(CardAddTypeListProperty, value); }
        }

        /// <summary>
        /// 制作卡的类型
        /// </summary>
        public static readonly DependencyProperty SelectedCardAddTypeProperty =
            DependencyProperty.Register("SelectedCardAddType",
                                        typeof(CardAddType),
                                        typeof(U20CControl),
                                        new PropertyMetadata(CardAddType.Auto));

        public CardAddType SelectedCardAddType
        {
            get { return (CardAddType)GetValue(SelectedCardAddTypeProperty); }
            set { SetValue(SelectedCardAddTypeProperty, value); }
        }
        /// <summary>
        /// 用户卡列表
        /// </summary>
        public static readonly DependencyProperty UserCardRecordListProperty =
            DependencyProperty.Register("UserCardRecordList",
                                        typeof(ObservableCollection<UserCardRecord>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<UserCardRecord> UserCardRecordList
        {
            get { return (ObservableCollection<UserCardRecord>)GetValue(UserCardRecordListProperty); }
            set { SetValue(UserCardRecordListProperty, value); }
        }
        /// <summary>
        /// 输入卡号
        /// </summary>
        public static readonly DependencyProperty InputCardNoProperty =
            DependencyProperty.Register("InputCardNo",
                                        typeof(uint),
                                        typeof(U20CControl),
                                        new PropertyMetadata((uint)0));

        /// <summary>
        /// Card number typed by the user. With CardAddType.ManualInput the swipe handler writes
        /// this value instead of the swiped number, and GetCardNo returns it for every add type
        /// other than Auto.
        /// </summary>
        public uint InputCardNo
        {
            get { return (uint)GetValue(InputCardNoProperty); }
            set { SetValue(InputCardNoProperty, value); }
        }
        /// <summary>
        /// 系统设置卡编号列表
        /// </summary>
        public static readonly DependencyProperty NumberListProperty =
            DependencyProperty.Register("NumberList",
                                        typeof(ObservableCollection<KeyValuePair<int, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<int, string>> NumberList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(NumberListProperty); }
            set { SetValue(NumberListProperty, value); }
        }
        /// <summary>
        /// 当前选中的编号
        /// </summary>
        public static readonly DependencyProperty SelectedNumberProperty =
            DependencyProperty.Register("SelectedNumber",
                                        typeof(int),
                                        typeof(U20CControl),
                                        new PropertyMetadata(255));

        /// <summary>
        /// Cast to byte when a setting card is written. Every NumberList choice, 1 to 255, fits in
        /// that byte.
        /// </summary>
        public int SelectedNumber
        {
            get { return (int)GetValue(SelectedNumberProperty); }
            set { SetValue(SelectedNumberProperty, value); }
        }

        /// <summary>
        /// 全部密码
        /// </summary>
        public static readonly DependencyProperty SelectedSettingCardPasswordProperty =
            DependencyProperty.Register("SelectedSettingCardPassword",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string SelectedSettingCardPassword
        {
            get { return (string)GetValue(SelectedSettingCardPasswordProperty); }
            set { SetValue(SelectedSettingCardPasswordProperty, value); }
        }

        /// <summary>
        /// 全部密码
        /// </summary>
        public static readonly DependencyProperty SelectedEmptyCardPasswordProperty =
            DependencyProperty.Register("SelectedEmptyCardPassword",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string SelectedEmptyCardPassword
        {
            get { return (string)GetValue(SelectedEmptyCardPasswordProperty); }
            set { SetValue(SelectedEmptyCardPasswordProperty, value); }
        }

        /// <summary>
        /// 读取到的编号
        /// </summary>
        public static readonly DependencyProperty ReadNumberProperty =
            DependencyProperty.Register("ReadNumber",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string ReadNumber
        {
            get { return (string)GetValue(ReadNumberProperty); }
            set { SetValue(ReadNumberProperty, value); }
        }

        /// <summary>
        /// 读取到的韦根类型
        /// </summary>
        public static readonly DependencyProperty ReadWiegandTypeProperty =
            DependencyProperty.Register("ReadWiegandType",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string ReadWiegandType
        {
            get { return (string)GetValue(ReadWiegandTypeProperty); }
            set { SetValue(ReadWiegandTypeProperty, value); }
        }

        /// <summary>
        /// 读取到的输出类型
        /// </summary>
        public static readonly DependencyProperty ReadOutputTypeProperty =
            DependencyProperty.Register("ReadOutputType",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string ReadOutputType
        {
            get { return (string)GetValue(ReadOutputTypeProperty); }
            set { SetValue(ReadOutputTypeProperty, value); }
        }
        /// <summary>
        /// 读取到的卡号格式
        /// </summary>
        public static readonly DependencyProperty ReadCardFormatProperty =
            DependencyProperty.Register("ReadCardFormat",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string ReadCardFormat
        {
            get { return (string)GetValue(ReadCardFormatProperty); }
            set { SetValue(ReadCardFormatProperty, value); }
        }
        /// <summary>
        /// 是否使用复位密钥
        /// </summary>
        public static readonly DependencyProperty UseForeResetProperty =
            DependencyProperty.Register("UseForeReset",
                                        typeof(bool),
                                        typeof(U20CControl),
                                        new PropertyMetadata(false));
        /// <summary>
        /// When true, the clear-card button works without a password, and the Empty branch of the
        /// swipe handler sends Msg0x000U20C00BHandler instead of the password-based request.
        /// SwitchButton_Checked asks for confirmation and the communication password before the
        /// flag may stay on.
        /// </summary>
        public bool UseForeReset
        {
            get { return (bool)GetValue(UseForeResetProperty); }
            set { SetValue(UseForeResetProperty, value); }
        }
        /// <summary>
        /// 写IC卡段时的描述
        /// </summary>
        public static readonly DependencyProperty ICCardDescriptProperty =
            DependencyProperty.Register("ICCardDescript",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));

        public string ICCardDescript
        {
            get { return (string)GetValue(ICCardDescriptProperty); }
            set { SetValue(ICCardDescriptProperty, value); }
        }

        /// <summary>
        /// 卡段编号列表
        /// </summary>
        public static readonly DependencyProperty SectionListProperty =
            DependencyProperty.Register("SectionList",
                                        typeof(ObservableCollection<KeyValuePair<int, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<int, string>> SectionList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(SectionListProperty); }
            set { SetValue(SectionListProperty, value); }
        }
        /// <summary>
        /// 当前选中的卡段编号
        /// </summary>
        public static readonly DependencyProperty SelectedSectionProperty =
            DependencyProperty.Register("SelectedSection",
                                        typeof(int),
                                        typeof(U20CControl),
                                        new PropertyMetadata(0));

        /// <summary>
        /// Section number sent to the device by the ICCard branch. The default 0 matches the first
        /// entry that SectionList gets in the Loaded handler.
        /// </summary>
        public int SelectedSection
        {
            get { return (int)GetValue(SelectedSectionProperty); }
            set { SetValue(SelectedSectionProperty, value); }
        }

        /// <summary>
        /// 制作卡的类型
        /// </summary>
        public static readonly DependencyProperty CpuCardBindTypeListProperty =
            DependencyProperty.Register("CpuCardBindTypeList",
                                        typeof(ObservableCollection<KeyValuePair<CpuCardBindType, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CpuCardBindType, string>> CpuCardBindTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CpuCardBindType, string>>)GetValue(CpuCardBindTypeListProperty); }
            set { SetValue(CpuCardBindTypeListProperty, value); }
        }

        /// <summary>
        /// 卡的绑定方式
        /// </summary>
        public static readonly DependencyProperty SelectedCpuCardBindTypeProperty =
            DependencyProperty.Register("SelectedCpuCardBindType",
                                        typeof(CpuCardBindType),
                                        typeof(U20CControl),
                                        new PropertyMetadata(CpuCardBindType.NewUser));

        public CpuCardBindType SelectedCpuCardBindType
        {
            get { return (CpuCardBindType)GetValue(SelectedCpuCardBindTypeProperty); }
            set { SetValue(SelectedCpuCardBindTypeProperty, value); }
        }

        /// <summary>
        /// 制作卡的类型
        /// </summary>
        public static readonly DependencyProperty CpuCardCreateTypeListProperty =
            DependencyProperty.Register("CpuCardCreateTypeList",
                                        typeof(ObservableCollection<KeyValuePair<CpuCardCreateType, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CpuCardCreateType, string>> CpuCardCreateTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CpuCardCreateType, string>>)GetValue(CpuCardCreateTypeListProperty); }
            set { SetValue(CpuCardCreateTypeListProperty, value); }
        }

        /// <summary>
        /// 卡的创建类型
        /// </summary>
        public static readonly DependencyProperty SelectedCpuCardCreateTypeProperty =
            DependencyProperty.Register("SelectedCpuCardCreateType",
                                        typeof(CpuCardCreateType),
                                        typeof(U20CControl),
                                        new PropertyMetadata(CpuCardCreateType.Department));

        public CpuCardCreateType SelectedCpuCardCreateType
        {
            get { return (CpuCardCreateType)GetValue(SelectedCpuCardCreateTypeProperty); }
            set { SetValue(SelectedCpuCardCreateTypeProperty, value); }
        }
        /// <summary>
        /// 部门列表
        /// </summary>
        public static readonly DependencyProperty DepartmentListProperty =
            DependencyProperty.Register("DepartmentList",
                                        typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<IdentityGUID, string>> DepartmentList
        {
            get { return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)GetValue(DepartmentListProperty); }
            set { SetValue(DepartmentListProperty, value); }
        }

        /// <summary>
        /// 选中的部门
        /// </summary>
        public static readonly DependencyProperty SelectedDepartmentProperty =
            DependencyProperty.Register("SelectedDepartment",
                                        typeof(IdentityGUID),
                                        typeof(U20CControl),
                                        new PropertyMetadata(IdentityGUID.Empty));

        public IdentityGUID SelectedDepartment
        {
            get { return (IdentityGUID)GetValue(SelectedDepartmentProperty); }
            set { SetValue(SelectedDepartmentProperty, value); }
        }
        /// <summary>
        /// 人员姓名
        /// </summary>
        public static readonly DependencyProperty PersonnelNameProperty =
            DependencyProperty.Register("PersonnelName",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string PersonnelName
        {
            get { return (string)GetValue(PersonnelNameProperty); }
            set { SetValue(PersonnelNameProperty, value); }
        }
        /// <summary>
        /// 人员姓名列表
        /// </summary>
        public static readonly DependencyProperty PersonnelNameListProperty =
            DependencyProperty.Register("PersonnelNameList",
                                        typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>),
                                        typeof(U20CControl),
                                        new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<IdentityGUID, string>> PersonnelNameList
        {
            get { return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)GetValue(PersonnelNameListProperty); }
            set { SetValue(PersonnelNameListProperty, value); }
        }
        /// <summary>
        /// 选中的人员
        /// </summary>
        public static readonly DependencyProperty SelectedPersonnelProperty =
            DependencyProperty.Register("SelectedPersonnel",
                                        typeof(IdentityGUID),
                                        typeof(U20CControl),
                                        new PropertyMetadata(IdentityGUID.Empty));

        public IdentityGUID SelectedPersonnel
        {
            get { return (IdentityGUID)GetValue(SelectedPersonnelProperty); }
            set { SetValue(SelectedPersonnelProperty, value); }
        }
        /// <summary>
        /// 是否包含下级
        /// </summary>
        public static readonly DependencyProperty IsSubProperty =
            DependencyProperty.Register("IsSub",
                                        typeof(bool),
                                        typeof(U20CControl),
                                        new PropertyMetadata(false));

        /// <summary>
        /// Passed to GetSpecifyTypeNodes in RefeshPersonnel. It decides whether personnel below the
        /// chosen department are listed as well.
        /// </summary>
        public bool IsSub
        {
            get { return (bool)GetValue(IsSubProperty); }
            set { SetValue(IsSubProperty, value); }
        }
        /// <summary>
        /// 输入卡号
        /// </summary>
        public static readonly DependencyProperty BeginCardNoProperty =
            DependencyProperty.Register("BeginCardNo",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Start number for OnlyMachine writes, held as text. CheckOnlyUserCard requires it to
        /// parse to 1..CARD_MAX in Auto mode. ProcessOnlyUserCard writes the first free number at
        /// or above it, and a successful Auto write raises it by one.
        /// </summary>
        public string BeginCardNo
        {
            get { return (string)GetValue(BeginCardNoProperty); }
            set { SetValue(BeginCardNoProperty, value); }
        }
        /// <summary>
        /// 输入卡号
        /// </summary>
        public static readonly DependencyProperty BeginEnabledProperty =
            DependencyProperty.Register("BeginEnabled",
                                        typeof(bool),
                                        typeof(U20CControl),
                                        new PropertyMetadata(true));

        /// <summary>
        /// Set to true by GetCardNo in Auto mode and to false for every other add type.
        /// </summary>
        public bool BeginEnabled
        {
            get { return (bool)GetValue(BeginEnabledProperty); }
            set { SetValue(BeginEnabledProperty, value); }
        }

        /// <summary>
        /// 当前连接的进度
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue",
                                        typeof(int),
                                        typeof(U20CControl),
                                        new PropertyMetadata(0));

        /// <summary>
        /// Number of ports tried so far in the connect scan. ProgressMax is set to the port count
        /// before the scan starts.
        /// </summary>
        public int ProgressValue
        {
            get { return (int)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        /// <summary>
        /// 进度最大值
        /// </summary>
        public static readonly DependencyProperty ProgressMaxProperty =
            DependencyProperty.Register("ProgressMax",
                                        typeof(int),
                                        typeof(U20CControl),
                                        new PropertyMetadata(100));

        public int ProgressMax
        {
            get { return (int)GetValue(ProgressMaxProperty); }
            set { SetValue(ProgressMaxProperty, value); }
        }

        /// <summary>
        /// 连接开始按钮
        /// </summary>
        public static readonly DependencyProperty ConnectEnabledProperty =
            DependencyProperty.Register("ConnectEnabled",
                                        typeof(bool),
                                        typeof(U20CControl),
                                        new PropertyMetadata(true));

        public bool ConnectEnabled
        {
            get { return (bool)GetValue(ConnectEnabledProperty); }
            set { SetValue(ConnectEnabledProperty, value); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public static readonly DependencyProperty DescriptProperty =
            DependencyProperty.Register("Descript",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(string.Empty));

        public string Descript
        {
            get { return (string)GetValue(DescriptProperty); }
            set { SetValue(DescriptProperty, value); }
        }

        /// <summary>
        /// 连接结果
        /// </summary>
        public static readonly DependencyProperty ConnectStrProperty =
            DependencyProperty.Register("ConnectStr",
                                        typeof(string),
                                        typeof(U20CControl),
                                        new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_UnConnected)));

        public string ConnectStr
        {
            get { return (string)GetValue(ConnectStrProperty); }
            set { SetValue(ConnectStrProperty, value); }
        }

        /// <summary>
        /// 连接结果颜色
        /// </summary>
        public static readonly DependencyProperty ConnectColorProperty =
            DependencyProperty.Register("ConnectColor",
                                        typeof(Color),
                                        typeof(U20CControl),
                                        new PropertyMetadata(Colors.Red));

        public Color ConnectColor
        {
            get { return (Color)GetValue(ConnectColorProperty); }
            set { SetValue(ConnectColorProperty, value); }
        }
        #endregion

        #region 事件
        /// <summary>
        /// Scans the serial ports for the device. The UI is first put in the not-connected state,
        /// which also zeroes the progress. Then each port name from SerialPort.GetPortNames is
        /// tested in turn.
        /// </summary>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            SetUIState(false);

            string[] comList = SerialPort.GetPortNames();
            if (comList != null && comList.Length > 0)
            {
                // The progress bar runs from 0 to the number of ports, and each tested port adds
                // 1. Example: with three ports present, ProgressMax is 3, and ProgressValue
                // reaches 3 if all three fail.
                ProgressMax = SerialPort.GetPortNames().Length;
                List<string> commonPortList = comList.ToList();
                // AsynForeachList gets three things: the port list, a per-port lambda that
                // receives nextAction, and a closing lambda that shows the Comm_Key2798 message.
                CommFunction.AsynForeachList(commonPortList,
                    (port, nextAction) =>
                    {
                        ProgressValue += 1;
                        Descript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2799), port);
                        U20CWHelper.Single.U20CHandler.TestPort(port,
                            new Action<YKTResultCode>(resultCode =>
                            {
                                // TestPort reports through a callback. The result is handled
                                // inside Dispatcher.Invoke because it sets dependency properties
                                // and shows dialogs, which must run on the UI thread.
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    // A port that answers OK marks the control connected and does
                                    // not call nextAction. Only a failed port calls nextAction to
                                    // go on with the scan.
                                    if (resultCode.IsOK())
                                    {
                                        Descript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2800), port);
                                        SetUIState(true);
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2797));
                                    }
                                    else
                                    {
                                        Descript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2801), port);
                                        nextAction();
                                    }
                                }));
                            }));
                    },
                    () =>
                    {
                        // The closing lambda also switches to the UI thread before showing its
                        // message.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2798));
                        }));
                    });
                return;
            }

            // No serial ports exist: a message is shown and no scan is started.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2796));
            ConnectEnabled = true;
        }

        /// <summary>
        /// Writes PwdList to pwd.dat and then refreshes PasswordList. The file is deleted and then
        /// recreated with FileMode.CreateNew, which throws if a file is still there, so the delete
        /// must come first. Any failure, including a file that is in use, is caught and shown with
        /// Comm_Key695.
        /// </summary>
        private void btnSavePwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Records are serialized into memory first, so the file on disk is only deleted
                // once serialization has succeeded.
                MemoryStream ms = new MemoryStream();
                ms.WriteClassList<List<CpuPwdRecord>, CpuPwdRecord>(PwdList.ToList());

                string pwdFilePath = PathHelper.GetStartUpPath(Selnetix.Comm.Helper.PathType.CurrentPath) + "\\pwd.dat";
                if (File.Exists(pwdFilePath))
                {
                    File.Delete(pwdFilePath);
                }

                using (FileStream fs = new FileStream(pwdFilePath, System.IO.FileMode.CreateNew, FileAccess.Write))
                {
                    fs.Write(ms.ToArray());
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key694));

                    // PasswordList is rebuilt only when PwdList has rows. Saving an empty list
                    // leaves the previous set of passwords in place.
                    if (PwdList.Count > 0)
                    {
                        PasswordList = new HashSet<UInt64>(PwdList.Select(c => c.Pwd).ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key695), ex.Message));
            }
        }

        /// <summary>
        /// Rebuilds the user record grid's context menu on every right-click. Its single entry
        /// clears UserCardRecordList.
        /// </summary>
        private void userCardGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = userCardGrid.GetRow(sender, e.GetPosition(sender as BaseDataGrid));
            ContextMenu cms = null;

            cms = new ContextMenu();
            MenuItem menuItem = null;

            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);//全部删除
            menuItem.Click += (o, ex) =>
            {
                UserCardRecordList.Clear();
            };
            cms.Items.Add(menuItem);

            userCardGrid.ContextMenu = cms;
        }

        /// <summary>
        /// Adds one blank password row. It allows at most PWD_COUNT (100) rows, no repeated Pwd
        /// values, and only one row whose Pwd is still 0. Example: rows 12 and 0 give a zero count
        /// of 1, so Comm_Key2631 is shown and no row is added. Rows 12 and 12 give a set of one
        /// value against two rows, so the duplicate message Comm_Key2672 is shown.
        /// </summary>
        private void btnAddPwd_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count < PWD_COUNT)
            {
                // An empty list skips the checks, since there is nothing to compare against.
                if (PwdList.Count == 0)
                {
                    PwdList.Add(new CpuPwdRecord());
                }
                else
                {
                    int count = PwdList.Count(c => c.Pwd == 0);
                    HashSet<UInt64> pwdHash = new HashSet<UInt64>(PwdList.Select(c => c.Pwd));
                    if (pwdHash.Count < PwdList.Count)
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
        /// Builds the password grid's context menu. 'Delete all' is always offered. 'Delete
        /// selected' is added when the right-click landed on a row.
        /// </summary>
        private void pwd_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = pwdGrid.GetRow(sender, e.GetPosition(sender as BaseDataGrid));
            ContextMenu cms = null;
            
            cms = new ContextMenu();
            MenuItem menuItem = null;

            List<CpuPwdRecord> recordList = new List<CpuPwdRecord>();

            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2266);//全部删除
            menuItem.Click += (o, ex) =>
            {
                PwdList.Clear();
            };
            cms.Items.Add(menuItem);

            if (row != null)
            {
                // If the clicked row is the only selection, or lies outside the selection, only
                // that row is targeted. If it is part of a multi-row selection, every selected row
                // is targeted.
                if (pwdGrid.SelectedItems.Count == 1
                    || !pwdGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as CpuPwdRecord);
                }
                else
                {
                    foreach (var item in pwdGrid.SelectedItems)
                    {
                        recordList.Add(item as CpuPwdRecord);
                    }
                }
            }

            if (recordList.Count >= 1)
            {
                menuItem = new MenuItem();
                menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key2267);//删除选中
                {
                    menuItem.Click += (o, ex) =>
                    {
                        recordList.ForEach(c =>
                        {
                            // Each target is located by its Pwd value in a fresh copy of PwdList,
                            // and the first row with that value is removed. A value that is no
                            // longer present (index -1) is skipped.
                            int index = PwdList.ToList().FindIndex(d=>d.Pwd==c.Pwd);
                            if (index != -1)
                            {
                                PwdList.RemoveAt(index);
                            }
                        });
                    };
                }
                cms.Items.Add(menuItem);
            }

            pwdGrid.ContextMenu = cms;
        }

        /// <summary>
        /// Arms the IC card section write. Unlike the create buttons this is not a toggle: the
        /// function stays armed until another button switches it, and each swipe writes
        /// SelectedSection.
        /// </summary>
        private void btnWriteSection_Click(object sender, RoutedEventArgs e)
        {
            SwitchFunc(U20CFuncType.ICCard);
            CurrentFuncType = U20CFuncType.ICCard;
            ICCardDescript = LanguageManager.GetString(CommKey.Comm_Key2722);
        }

        /// <summary>
        /// Start/stop toggle for writing user cards, where the button text holds the state. Text
        /// Comm_Key2673 means idle, so a press arms UserCard and shows Comm_Key1427. Any other text
        /// means armed, so a press disarms and clears isbusy. PwdList must have rows and a password
        /// must be chosen first.
        /// </summary>
        private void btnCreateUserCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                // SwitchFunc runs before the checks, so even a refused press resets whichever
                // other panel was armed. Coming from ReadUserCard, SwitchFunc has already put the
                // button text back to Comm_Key2673, so the toggle below arms UserCard.
                SwitchFunc(U20CFuncType.UserCard);

                if (!string.IsNullOrWhiteSpace(SelectedUserCardPassword))
                {
                    if (btnCreateUserCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2673))
                    {
                        btnCreateUserCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                        CurrentFuncType = U20CFuncType.UserCard;
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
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
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));//请选择一个非空密码
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));//请先添加密码
            }
        }

        /// <summary>
        /// Same toggle pattern as the user card button, keyed on Comm_Key2686 and
        /// SelectedSettingCardPassword, arming SettingCard.
        /// </summary>
        private void btnCreateSettingCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.SettingCard);

                if (!string.IsNullOrWhiteSpace(SelectedSettingCardPassword))
                {
                    if (btnCreateSettingCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2686))
                    {
                        btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                        CurrentFuncType = U20CFuncType.SettingCard;
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
                    }
                    else
                    {
                        isbusy = false;
                        btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key2686);
                        CurrentFuncType = U20CFuncType.None;
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));//请选择一个非空密码
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));//请先添加密码
            }
        }

        /// <summary>
        /// Toggle for the clear-card function, keyed on Comm_Key2687. With UseForeReset off, it
        /// needs password rows and a chosen password like the other create buttons. With
        /// UseForeReset on, the branches below arm or disarm without any password check.
        /// </summary>
        private void btnCreateEmptyCard_Click(object sender, RoutedEventArgs e)
        {
            SwitchFunc(U20CFuncType.Empty);
            if (!UseForeReset)
            {
                if (PwdList.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(SelectedEmptyCardPassword))
                    {
                        if (btnCreateEmptyCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2687))
                        {
                            btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                            CurrentFuncType = U20CFuncType.Empty;
                            EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
                        }
                        else
                        {
                            isbusy = false;
                            btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                            CurrentFuncType = U20CFuncType.None;
                            EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));//请选择一个非空密码
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));//请先添加密码
                }
            }
            else
            {
                // Password-free path. The Empty branch of the swipe handler tests UseForeReset
                // again at swipe time and then sends the request that takes no password.
                if (btnCreateEmptyCard.Content.ToString() == LanguageManager.GetString(CommKey.Comm_Key2687))
                {
                    btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key1427);
                    CurrentFuncType = U20CFuncType.Empty;
                    EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
                }
                else
                {
                    isbusy = false;
                    btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                    CurrentFuncType = U20CFuncType.None;
                    EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                }
                
            }
        }

        /// <summary>
        /// Arms reading of user cards. This is not a toggle and the button text is left alone. The
        /// function stays armed for every swipe until SwitchFunc moves to another one.
        /// </summary>
        private void btnReadUserCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.ReadUserCard);

                if (!string.IsNullOrWhiteSpace(SelectedUserCardPassword))
                {
                   CurrentFuncType = U20CFuncType.ReadUserCard;
                   UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));//请选择一个非空密码
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));//请先添加密码
            }
        }

        /// <summary>
        /// Arms reading of setting cards with the same rules as btnReadUserCard_Click, using
        /// SelectedSettingCardPassword.
        /// </summary>
        private void btnReadSettingCard_Click(object sender, RoutedEventArgs e)
        {
            if (PwdList.Count > 0)
            {
                SwitchFunc(U20CFuncType.ReadSettingCard);

                if (!string.IsNullOrWhiteSpace(SelectedSettingCardPassword))
                {
                    CurrentFuncType = U20CFuncType.ReadSettingCard;
                   SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2675);//请刷卡...
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2682));//请选择一个非空密码
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2683));//请先添加密码
            }
        }

        private void btnImportPersonnel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnClearPersonnel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// RefeshDepartment returns false while the personnel tree is still loading. In that case
        /// the list is left empty and no message is shown.
        /// </summary>
        private void btnRefeshDepartment_Click(object sender, RoutedEventArgs e)
        {
            if (RefeshDepartment())
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2734));
            }
        }

        /// <summary>
        /// The personnel list is rebuilt from SelectedDepartment each time the department choice
        /// changes.
        /// </summary>
        private void department_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefeshPersonnel();
        }

        /// <summary>
        /// Runs when the switch is checked and guards UseForeReset. The user must confirm
        /// Comm_Key2719 and then pass ValidataPasswordDialog against the communication password.
        /// Declining or failing sets UseForeReset back to false. The flag is already true while the
        /// dialogs are open.
        /// </summary>
        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            if (UseForeReset)
            {
                string msg = LanguageManager.GetString(CommKey.Comm_Key2719);
                MessageBoxButtons dialogButtons = MessageBoxButtons.YesNO;
                
                MessageBoxEx.ShowDialog(msg, dialogButtons, new Action<DialogResultEx>(dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
                        dialog.ShowDialog(new BaseWindow.DialogResultHandler(dialogResultArgs =>
                        {
                            if (!dialog.IsSuccessed)
                            {
                                // A failed or cancelled password check turns the flag off again.
                                UseForeReset = false;
                            }
                        }));
                    }
                    else
                    {
                        UseForeReset = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Entry point for swipes, which are filtered twice. A swipe arriving less than a second
        /// after the last accepted one is dropped. A swipe arriving while isbusy is set is also
        /// dropped. Accepted swipes run the branch for the armed CurrentFuncType on the dispatcher.
        /// </summary>
        void Single_ReadCardNotify(Selnetix.YKT.Devices.ReadCardEventArgs e)
        {
            // Example: swipes at 0.0 s, 0.6 s and 1.3 s. The second comes 0.6 s after the first,
            // so it is dropped without updating lastReadCardTime. The third comes 1.3 s after the
            // first, so it is accepted.
            if (DateTime.Now.Subtract(lastReadCardTime).TotalSeconds < 1)
            {
                return;
            }

            // The time is recorded before the isbusy test. A swipe that arrives during a busy
            // operation therefore does nothing but still starts a new one-second window.
            lastReadCardTime = DateTime.Now;
            if (!isbusy)
            {
                // Marked busy before anything else runs. From here on, the branch that handles the
                // swipe, or its device callbacks, decide when to clear the flag.
                isbusy = true;
                Card tmpCard = null;
                // Dispatcher.Invoke is synchronous, so the event call returns only after the
                // branch has run. The branches' 500 ms pauses therefore happen on the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (CurrentFuncType)
                    {
                        case U20CFuncType.UserCard:
                            // With ManualInput the typed InputCardNo is written and the swiped
                            // card's own number is ignored. Every other add type uses the number
                            // the encoder reported.
                            uint cardNo = SelectedCardAddType == CardAddType.ManualInput ? InputCardNo : e.CardNo;
                            // Only the upper limit is checked here: 4000000000 (CARD_MAX) is
                            // refused and 3999999999 goes on. Numbers below CARD_MIN are allowed
                            // on this path.
                            if (cardNo >= CARD_MAX)
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2701));
                                isbusy = false;
                                break;
                            }

                            // Card records are looked up by the number as a decimal string, the
                            // same form in which card records get their CardNo elsewhere in this
                            // class.
                            var cardNode = CardHelper.Single.GetCardInfo(cardNo.ToString());
                            // A stored card that already carries a personnel ID is checked against
                            // the personnel tree before it is reused. In the New flow, a card
                            // whose owner exists in the tree is refused.
                            if (cardNode != null && ((cardNode.ObjectInfo as Card).PersonnelID > 0))
                            {
                                var personnelNode = PersonnelTreeHelper.Single.GetNode((cardNode.ObjectInfo as Card).PersonnelID);
                                if (personnelNode != null && SelectedCpuCardBindType == CpuCardBindType.NewUser)
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1886), cardNo, personnelNode.NodeName));//卡'{0}'已经与人员'{1}'绑定.
                                    isbusy = false;
                                    break;
                                }
                            }

                            // An existing card record, bound or not, is passed on so
                            // ProcessNewUserCard can rebind it instead of creating a second
                            // record. The Modify and OnlyMachine paths receive only the number.
                            if (cardNode != null)
                            {
                                tmpCard = cardNode.ObjectInfo as Card;
                            }

                            // The bind type decides what follows the card write. NewUser also
                            // creates a personnel record. Modify attaches the number to the chosen
                            // existing person. OnlyMachine writes the card without adding records.
                            switch (SelectedCpuCardBindType)
                            {
                                case CpuCardBindType.NewUser:
                                    ProcessNewUserCard(cardNo, tmpCard);
                                    break;
                                case CpuCardBindType.Modify:
                                    ProcessModifyUserCard(cardNo);
                                    break;
                                case CpuCardBindType.OnlyMachine:
                                    ProcessOnlyUserCard(cardNo);
                                    break;
                            }

                            break;
                        // Reads a user card with the selected password. The serial number returned
                        // by the device is shown and logged as a row in UserCardRecordList.
                        case U20CFuncType.ReadUserCard:
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2714));
                            System.Threading.Thread.Sleep(500);

                            // U20CHandler.IsBusy is the device handler's own flag, separate from
                            // this control's isbusy.
                            U20CWHelper.Single.U20CHandler.IsBusy = true;
                            UInt64 tmpPwd;
                            // The selected password text must parse as an unsigned 64-bit number.
                            // Anything else reports PasswordIsNone and sends nothing to the device.
                            if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                            {
                                // The password goes to the device as the 8 bytes from
                                // BitConverter.GetBytes, in the machine's byte order. On a
                                // little-endian PC, the password 258 is sent as 02 01 00 00 00 00
                                // 00 00.
                                byte[] pwdBuff = BitConverter.GetBytes(tmpPwd);
                                U20CWHelper.Single.U20CHandler.Msg0x000U20C008Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode, resultSN) =>
                                {
                                    // isbusy is cleared as soon as the device answers, before the
                                    // UI update runs.
                                    this.isbusy = false;
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            this.UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2709), resultSN);

                                            //增加读取记录
                                            UserCardRecord record = new UserCardRecord();
                                            record.CardNo = resultSN;
                                            record.Password = tmpPwd;
                                            record.Result = LanguageManager.GetString(CommKey.Comm_Key2717);//读取成功
                                            userCardGrid.ScrollIntoView(record);
                                            UserCardRecordList.Add(record);
                                        }
                                        else
                                        {
                                            this.UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2710), resultSN, LanguageManager.GetString(resultCode));
                                        }
                                    }));
                                }));
                            }
                            else
                            {
                                // A password that does not parse is reported as a PasswordIsNone
                                // failure with serial 0, and no request is sent.
                                this.UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2710), 0, LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                            }
                            
                            break;
                        // Writes a setting card holding the chosen number, Wiegand type, output
                        // type and card format. Three requests run in order:
                        // Msg0x000U20C001Handler, Msg0x000U20C003Handler, then
                        // Msg0x000U20C004Handler with the parameters. Each is sent only when the
                        // previous one returned OK. The first failure ends the chain, and its
                        // result code is shown.
                        case U20CFuncType.SettingCard:
                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2691));

                            var param = new U20CParamInfo();
                            // SelectedNumber is narrowed to a byte; every NumberList choice fits.
                            param.Number = (byte)SelectedNumber;
                            param.WG = SelectedWiegandType;
                            param.Output = SelectedOutputType;
                            param.Format = SelectedCardFormat;

                            System.Threading.Thread.Sleep(500);

                            U20CWHelper.Single.U20CHandler.IsBusy = true;
                            if (UInt64.TryParse(SelectedSettingCardPassword, out tmpPwd))
                            {
                                var pwdBufff = BitConverter.GetBytes(tmpPwd);
                                U20CWHelper.Single.U20CHandler.Msg0x000U20C001Handler(pwdBufff, new Action<YKTResultCode, uint>((resultCode, card) =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        U20CWHelper.Single.U20CHandler.Msg0x000U20C003Handler(pwdBufff, new Action<YKTResultCode, uint>((resultCode2, card2) =>
                                        {
                                            if (resultCode2.IsOK())
                                            {
                                                U20CWHelper.Single.U20CHandler.Msg0x000U20C004Handler(pwdBufff, param, new Action<YKTResultCode, uint>((resultCode3, card3) =>
                                                {
                                                    // Each end of the chain, success or failure, clears
                                                    // both isbusy and the device handler's IsBusy before
                                                    // showing the result.
                                                    this.isbusy = false;
                                                    U20CWHelper.Single.U20CHandler.IsBusy = false;
                                                    this.isbusy = false;
                                                    this.Dispatcher.Invoke(new Action(() =>
                                                    {
                                                        if (resultCode3.IsOK())
                                                        {
                                                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2680));
                                                        }
                                                        else
                                                        {
                                                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2681), LanguageManager.GetString(resultCode3));
                                                        }
                                                    }));
                                                }));
                                            }
                                            else
                                            {
                                                this.isbusy = false;
                                                U20CWHelper.Single.U20CHandler.IsBusy = false;
                                                this.Dispatcher.Invoke(new Action(() =>
                                                    {
                                                        SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2681), LanguageManager.GetString(resultCode2));
                                                    }));
                                            }
                                        }));
                                    }
                                    else
                                    {
                                        this.isbusy = false;
                                        U20CWHelper.Single.U20CHandler.IsBusy = false;
                                        this.isbusy = false;
                                        this.Dispatcher.Invoke(new Action(() =>
                                            {
                                                SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2681), LanguageManager.GetString(resultCode));
                                            }));
                                    }
                                }));
                            }
                            else
                            {
                                SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2681), LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                            }
                            
                            break;
                        // Reads a setting card back into the Read* fields with
                        // Msg0x000U20C005Handler.
                        case U20CFuncType.ReadSettingCard:
                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2715));
                            // The display fields are emptied before the read, so after a failed
                            // read they show nothing instead of values from an earlier card.
                            ReadNumber = "";
                            ReadWiegandType = "";
                            ReadOutputType = "";
                            ReadCardFormat = "";
                            System.Threading.Thread.Sleep(500);

                            if (UInt64.TryParse(SelectedSettingCardPassword, out tmpPwd))
                            {
                                var pwdBuff = BitConverter.GetBytes(tmpPwd);

                                U20CWHelper.Single.U20CHandler.IsBusy = true;
                                U20CWHelper.Single.U20CHandler.Msg0x000U20C005Handler(pwdBuff, new Action<YKTResultCode, U20CParamInfo>((resultCode, info) =>
                                {
                                    U20CWHelper.Single.U20CHandler.IsBusy = false;
                                    this.isbusy = false;
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            // 255 is shown with the same label NumberList uses for
                                            // it; any other number is shown as digits. The enum
                                            // fields are shown by their localized names.
                                            ReadNumber = (info.Number == 255 ? (LanguageManager.GetString(CommKey.Comm_Key2514)) : (info.Number.ToString()));
                                            ReadWiegandType = LanguageManager.GetString(info.WG);
                                            ReadOutputType = LanguageManager.GetString(info.Output);
                                            ReadCardFormat = LanguageManager.GetString(info.Format);

                                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2712));
                                        }
                                        else
                                        {
                                            SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2713), LanguageManager.GetString(resultCode));
                                        }
                                    }));
                                }));
                            }
                            else
                            {
                                SettingCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2713), LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                            }
                            
                            break;
                        // Clears a card. The pause and the UseForeReset test run inside a nested
                        // Dispatcher.Invoke, which executes at once because this code is already
                        // on the dispatcher thread.
                        case U20CFuncType.Empty:
                            System.Threading.Thread.Sleep(500);
                            this.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (!UseForeReset)
                                    {
                                        EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2692));

                                        // Password path: Msg0x000U20C002Handler is sent with the
                                        // selected clear-card password. isbusy is cleared inside
                                        // the UI callback once the device answers.
                                        if (UInt64.TryParse(SelectedEmptyCardPassword, out tmpPwd))
                                        {
                                            var pwdBuff = BitConverter.GetBytes(tmpPwd);

                                            U20CWHelper.Single.U20CHandler.IsBusy = true;
                                            U20CWHelper.Single.U20CHandler.Msg0x000U20C002Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode, card) =>
                                            {
                                                U20CWHelper.Single.U20CHandler.IsBusy = false;
                                                this.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    this.isbusy = false;
                                                    if (resultCode.IsOK())
                                                    {
                                                        EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2688));
                                                    }
                                                    else
                                                    {
                                                        EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2689), LanguageManager.GetString(resultCode));
                                                    }
                                                }));
                                            }));
                                        }
                                        else
                                        {
                                            EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2689), LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                                        }
                                    }
                                    else
                                    {
                                        EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2716));

                                        U20CWHelper.Single.U20CHandler.IsBusy = true;
                                        // Reset path, taken when UseForeReset is on:
                                        // Msg0x000U20C00BHandler is sent with no password bytes.
                                        U20CWHelper.Single.U20CHandler.Msg0x000U20C00BHandler(new Action<YKTResultCode, uint>((resultCode, sn) =>
                                        {
                                            U20CWHelper.Single.U20CHandler.IsBusy = false;
                                            this.Dispatcher.Invoke(new Action(() =>
                                            {
                                                this.isbusy = false;
                                                if (resultCode.IsOK())
                                                {
                                                    EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2720));
                                                }
                                                else
                                                {
                                                    EmptyCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2721), LanguageManager.GetString(resultCode));
                                                }
                                            }));
                                        }));
                                    }
                                }));
                            break;
                        // Writes the IC card section chosen in SelectedSection, where 0 is the
                        // first SectionList entry.
                        case U20CFuncType.ICCard:
                            {
                                ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2723));

                                System.Threading.Thread.Sleep(500);

                                U20CWHelper.Single.U20CHandler.IsBusy = true;
                                U20CWHelper.Single.U20CHandler.Msg0x000U20C009Handler((byte)SelectedSection, new Action<YKTResultCode, byte>((resultCode, resultSection) =>
                                {
                                    U20CWHelper.Single.U20CHandler.IsBusy = false;
                                    this.isbusy = false;
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2725));
                                        }
                                        else
                                        {
                                            ICCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2726), LanguageManager.GetString(resultCode));
                                        }
                                    }));
                                }));
                            }
                            
                            break;
                        // None or any other state: the swipe is ignored and isbusy is cleared at
                        // once, so the next swipe is handled.
                        default:
                            this.isbusy = false;
                            break;
                    }
                }));
            }
        }

        /// <summary>
        /// 获取一个没有卡片的卡号
        /// </summary>
        /// <returns></returns>
        private uint GetCardNo()
        {
            // Picks the card number for the current add type and sets BeginEnabled as a side
            // effect. In Auto mode it collects every stored card number that parses as a uint into
            // cardHash. It then returns the lowest number from CARD_MIN upward that is not in
            // cardHash. Other add types return InputCardNo.
            switch (SelectedCardAddType)
            {
                case CardAddType.Auto:
                    BeginEnabled = true;
                    uint cardNo = CARD_MIN;
                    // With no stored cards, the result is CARD_MIN (1000000000) and cardHash is
                    // not touched.
                    var cardNodeList = CardHelper.Single.CardNodeDic;
                    if (cardNodeList.Count > 0)
                    {
                        cardHash = new List<uint>();
                        var tmpCardList = cardNodeList.Select(c =>
                        {
                            return (c.Value.ObjectInfo as Card).CardNo;
                        }).ToList();
                        tmpCardList.ForEach(c =>
                        {
                            uint num;
                            // Stored card numbers that are not plain unsigned integers are skipped
                            // and never block a number.
                            if (uint.TryParse(c, out num))
                            {
                                cardHash.Add(num);
                            }
                        });
                        cardHash.Sort(new Comparison<uint>((item1, item2) => { return (item1 > item2 ? -1 : (item1 == item2 ? 0 : 1)); }));

                        // Linear scan upward from CARD_MIN. Example: stored 1000000000 and
                        // 1000000001 give 1000000002. If every number below CARD_MAX were taken,
                        // the loop would end and return CARD_MAX (4000000000).
                        while (cardNo < CARD_MAX)
                        {
                            if (!cardHash.Contains(cardNo))
                            {
                                break;
                            }
                            cardNo++;
                        }
                        return cardNo;
                    }
                    return cardNo;
                default:
                    BeginEnabled = false;
                    return InputCardNo;
            }
        }

        /// <summary>
        /// 根据下一个状态切换
        /// </summary>
        private void SwitchFunc(U20CFuncType nextType)
        {
            // Leaves the armed function when a different one is requested. The old function's
            // panel gets its idle button text and description back, and CurrentFuncType becomes
            // None; callers set the new value afterwards. Requesting the function already armed
            // does nothing, which lets a create button's second press reach its stop branch.
            if (CurrentFuncType != nextType)
            {
                switch (CurrentFuncType)
                {
                    // A read function shares its panel and button with the matching create
                    // function, so both states restore the same controls.
                    case U20CFuncType.UserCard:
                    case U20CFuncType.ReadUserCard:
                        btnCreateUserCard.Content = LanguageManager.GetString(CommKey.Comm_Key2673);
                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.SettingCard:
                    case U20CFuncType.ReadSettingCard:
                        btnCreateSettingCard.Content = LanguageManager.GetString(CommKey.Comm_Key2686);
                        SettingCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.Empty:
                        btnCreateEmptyCard.Content = LanguageManager.GetString(CommKey.Comm_Key2687);
                        EmptyCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                    case U20CFuncType.ICCard:
                        ICCardDescript = LanguageManager.GetString(CommKey.Comm_Key2551);
                        break;
                }

                CurrentFuncType = U20CFuncType.None;
            }
        }

        /// <summary>
        /// 添加新的用户卡之前检验参数信息
        /// </summary>
        /// <returns></returns>
        private bool CheckNewUserCard()
        {
            // Only the Department create type has requirements: a non-blank PersonnelName and a
            // department chosen in cmbDepartment. Other create types pass. A refusal is shown in
            // UserCardDescript, and the caller clears isbusy.
            if (SelectedCpuCardCreateType == CpuCardCreateType.Department)
            { 
                if (string.IsNullOrWhiteSpace(PersonnelName))
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key927);//人员姓名不能为空
                    return false;
                }
                if (cmbDepartment.SelectedIndex == -1)
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2732);//未选择部门
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// 写入已经存在的用户卡之前检验参数信息
        /// </summary>
        /// <returns></returns>
        private bool CheckModifyUserCard(uint tmpCardNo)
        {
            // Modify needs a department and a person chosen, and the person must still exist in
            // the personnel tree. The swiped number must also not already be one of that person's
            // bound cards. Example: if the person holds card "1000000005", swiping 1000000005 is
            // refused with Comm_Key2740.
            if (cmbDepartment2.SelectedIndex == -1)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2737);//未选择部门
                return false;
            }
            if (cmbPersonnel.SelectedIndex == -1)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2738);//未选择人员
                return false;
            }

            var personnelNode = PersonnelTreeHelper.Single.GetNode(SelectedPersonnel);
            if (personnelNode == null)
            {
                UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2739);//选中的人员不存在
                return false;
            }
            var tmpCardList = CardHelper.Single.GetBindingCardInfo(personnelNode.ObjectInfo.ID);
            if (tmpCardList != null && tmpCardList.Count > 0)
            {
                var tmpReadCard = tmpCardList.Find(c => c.CardNo == tmpCardNo.ToString());
                if (tmpReadCard != null)
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2740);//读取卡和选中人员互相绑定
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 制作只有用户卡之前的验证
        /// </summary>
        /// <returns></returns>
        private bool CheckOnlyUserCard()
        {
            // Only Auto mode checks BeginCardNo. It must be non-blank, parse as a uint and lie in
            // 1..CARD_MAX inclusive, so "0" is refused and "4000000000" passes here. Other add
            // types pass without checks.
            if (SelectedCardAddType == CardAddType.Auto)
            {
                if (string.IsNullOrWhiteSpace(BeginCardNo))
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2750);//起始卡号不能为空
                    return false;
                }
                uint num;
                if (!uint.TryParse(BeginCardNo, out num))
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2751);//起始卡号格式有误
                    return false;
                }
                if (num < 1 || num > CARD_MAX)
                {
                    UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2752);//起始卡号的值超出范围
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 处理新的用户卡
        /// </summary>
        private void ProcessNewUserCard(uint tmpCardNo, Card tmpCard)
        {
            // NewUser flow. After the input checks, the card is written with three device requests
            // (Msg0x000U20C001Handler, 006, then 007 with the number). On success a personnel
            // record is created in SelectedDepartment and a card record is bound to it. isbusy is
            // cleared at each ending: a failed check, a bad password, a failed device step, or the
            // end of the personnel or card callbacks.
            if (CheckNewUserCard())
            {
                UInt64 tmpPwd;
                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                System.Threading.Thread.Sleep(500);

                // excuteAction is the one place the device result is handled. Each step of the
                // chain ends by calling it with the failing or final result code and the number as
                // text, and it runs on the UI thread through Dispatcher.Invoke.
                Action<YKTResultCode, string> excuteAction = new Action<YKTResultCode, string>((resultCode3, cardNo) =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (resultCode3.IsOK())
                        {
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2741), cardNo);
                            // The password is parsed again here to fill the record. It already
                            // parsed before the write, so this fails only if the selection changed
                            // in between.
                            if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                            {
                                //增加成功记录
                                UserCardRecord record = new UserCardRecord();
                                record.CardNo = tmpCardNo;
                                record.Password = tmpPwd;
                                record.Result = LanguageManager.GetString(SelectedCpuCardBindType);
                                // The department name is looked up in DepartmentList. When
                                // SelectedDepartment is not in the list, Find returns a default
                                // pair and the name is null.
                                record.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                                record.Name = PersonnelName;
                                userCardGrid.ScrollIntoView(record);

                                //增加人员
                                Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                                personnel.Name = PersonnelName;
                                // The personnel record is created through a callback. Card
                                // handling waits inside it because the card record needs the new
                                // person's ID as its PersonnelID.
                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel,
                                    new Action<YKTResultCode, Personnel>((resultCode, newPersonnel) =>
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2742));

                                            // If no record is stored for this number, a new IC
                                            // card record in Used state is created for the new
                                            // person. Otherwise the existing record is rebound to
                                            // the new person, set to Used and sent with Cmd0x0005.
                                            if (tmpCard == null)
                                            {
                                                //创建新卡
                                                Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                newCardInfo.Name = tmpCardNo.ToString();
                                                newCardInfo.CardNo = tmpCardNo.ToString();
                                                newCardInfo.CardType = (int)CardType.IC;
                                                newCardInfo.CardState = (int)CardState.Used;
                                                newCardInfo.Remark = string.Empty;
                                                newCardInfo.PersonnelID = newPersonnel.ID;
                                                CardHelper.Single.CreateCardObject(newCardInfo, new Action<YKTResultCode, Card>((resultCode2, newCard) =>
                                                {
                                                    isbusy = false;
                                                    if (resultCode2.IsError())
                                                    {
                                                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2745), resultCode2);
                                                    }
                                                    else
                                                    {
                                                        newCardInfo.ID = newCard.ID;
                                                        UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2744);
                                                    }
                                                }));
                                            }
                                            else
                                            {
                                                tmpCard.PersonnelID = newPersonnel.ID;
                                                tmpCard.CardState = (int)CardState.Used;
                                                YKTCmdHelper.Cmd0x0005(new Action<BaseObject, YKTResultCode>((newObject2, resultCode2) =>
                                                {
                                                    isbusy = false;
                                                    if (resultCode2.IsError())
                                                    {
                                                        UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2290), personnel.Name);
                                                    }
                                                }), tmpCard);
                                            }
                                        }
                                        else
                                        {
                                            isbusy = false;
                                            UserCardDescript = LanguageManager.GetString(CommKey.Comm_Key2743)+LanguageManager.GetString(resultCode);
                                        }
                                    }), SelectedDepartment, false);
                                
                                // The row is added as soon as the personnel request is sent. It
                                // therefore reflects the card write and appears whether or not the
                                // record creation later succeeds.
                                UserCardRecordList.Add(record);
                            }
                            else
                            {
                                isbusy = false;
                                UserCardDescript = LanguageManager.GetString(YKTResultCode.PasswordIsNone);
                            }
                        }
                        else
                        {
                            isbusy = false;
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo, LanguageManager.GetString(resultCode3));
                        }
                    }));
                });

                // The write chain: each request runs only if the one before returned OK, and the
                // device handler's IsBusy is cleared before excuteAction gets the result. Example:
                // if Msg0x000U20C006Handler fails, Msg0x000U20C007Handler is never sent and
                // excuteAction receives the 006 code.
                if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                {
                    var pwdBuff = BitConverter.GetBytes(tmpPwd);
                    U20CWHelper.Single.U20CHandler.IsBusy = true;
                    U20CWHelper.Single.U20CHandler.Msg0x000U20C001Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode, card) =>
                    {
                        if (resultCode.IsOK())
                        {
                            U20CWHelper.Single.U20CHandler.Msg0x000U20C006Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode2, card2) =>
                            {
                                if (resultCode2.IsOK())
                                {
                                    U20CWHelper.Single.U20CHandler.Msg0x000U20C007Handler(pwdBuff, tmpCardNo, new Action<YKTResultCode, uint>((resultCode3, card3) =>
                                    {
                                        U20CWHelper.Single.U20CHandler.IsBusy = false;
                                        excuteAction(resultCode3, tmpCardNo.ToString());
                                    }));
                                }
                                else
                                {
                                    U20CWHelper.Single.U20CHandler.IsBusy = false;
                                    excuteAction(resultCode2, tmpCardNo.ToString());
                                    
                                }
                            }));
                        }
                        else
                        {
                            U20CWHelper.Single.U20CHandler.IsBusy = false;
                            excuteAction(resultCode, tmpCardNo.ToString());
                        }
                    }));
                }
                else
                {
                    UserCardDescript = LanguageManager.GetString(YKTResultCode.PasswordIsNone);
                    isbusy = false;
                }
            }
            else
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// 处理修改人员用户卡
        /// </summary>
        private void ProcessModifyUserCard(uint tmpCardNo)
        {
            // Modify flow. The card is written with the same three requests as the NewUser flow.
            // The swiped number is then added as a card of the person chosen in cmbPersonnel, with
            // that person's existing authorizations copied onto it when there are any.
            if (CheckModifyUserCard(tmpCardNo))
            {
                UInt64 tmpPwd;
                // The person node is fetched once, before the write, and used by the callbacks
                // later. CheckModifyUserCard has already confirmed that it exists.
                var tmpPersonnelNode = PersonnelTreeHelper.Single.GetNode(SelectedPersonnel);
                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                System.Threading.Thread.Sleep(500);

                Action<YKTResultCode, string> excuteAction = new Action<YKTResultCode, string>((resultCode3, cardNo) =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (resultCode3.IsOK())
                        {
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2746), cardNo);
                            if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                            {
                                //增加成功记录
                                UserCardRecord record = new UserCardRecord();
                                record.CardNo = tmpCardNo;
                                record.Password = tmpPwd;
                                record.Result = LanguageManager.GetString(SelectedCpuCardBindType);
                                record.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                                record.Name = tmpPersonnelNode.NodeName;
                                userCardGrid.ScrollIntoView(record);

                                Dictionary<string, List<CardAuthorize>> copyDic = null;

                                var tmpCardList = CardHelper.Single.GetBindingCardInfo(tmpPersonnelNode.ObjectInfo.ID) ?? new List<Card>();
                                var firstCard = tmpCardList.FirstOrDefault();
                                // The placeholder Card has only CardNo set. It lets the loop below
                                // look the swiped number up; it is never saved itself.
                                tmpCardList.Add(new Card() { CardNo = tmpCardNo.ToString() });
                                // copyAction copies the authorizations in copyDic onto a newly
                                // created card and then calls the callback. With no copyDic, it
                                // calls the callback straight away. copyDic is assigned before
                                // modifyAction starts, so it is already set when this runs.
                                Action<Card, Action> copyAction = new Action<Card, Action>((newCard, callback) =>
                                {
                                    if (copyDic != null)
                                    {
                                        PersonnelTreeHelper.Single.CopyAuthorizeToCard(copyDic, newCard, new Action(() =>
                                                {
                                                    callback();
                                                }));
                                    }
                                    else
                                    {
                                        callback();
                                    }
                                });

                                // Walks the card list one item at a time. For an item with no
                                // stored record, a new IC card record in Used state is created for
                                // the swiped number (tmpCardNo), bound to the person, and given
                                // the copied authorizations. Items that already have a stored
                                // record are passed over.
                                Action modifyAction = new Action(() =>
                                {
                                    CommFunction.AsynForeachList(tmpCardList.ToList(),
                                            new Action<Card, Action>((item, nextAction) =>
                                            {
                                                PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo);
                                                var tmpNode = CardHelper.Single.GetCardInfo(item.CardNo);
                                                if (tmpNode == null)
                                                {
                                                    //创建新卡
                                                    Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                    newCardInfo.Name = tmpCardNo.ToString();
                                                    newCardInfo.CardNo = tmpCardNo.ToString();
                                                    newCardInfo.CardType = (int)CardType.IC;
                                                    newCardInfo.CardState = (int)CardState.Used;
                                                    newCardInfo.Remark = string.Empty;
                                                    newCardInfo.PersonnelID = tmpPersonnelNode.ObjectInfo.ID;
                                                    CardHelper.Single.CreateCardObject(newCardInfo, new Action<YKTResultCode, Card>((resultCode2, newCard) =>
                                                    {
                                                        if (resultCode2.IsError())
                                                        {
                                                            // A failed creation is reported, and the walk goes
                                                            // on with the next item.
                                                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2748), cardNo);
                                                            nextAction();
                                                        }
                                                        else
                                                        {
                                                            newCardInfo.ID = newCard.ID;
                                                            //数据copy
                                                            copyAction(newCardInfo, new Action(() =>
                                                                {
                                                                    nextAction();
                                                                }));
                                                        }
                                                    }));
                                                }
                                                else
                                                {
                                                    nextAction();
                                                }
                                            }),
                                            new Action(() =>
                                            {
                                                // Runs after the whole list has been walked. It
                                                // frees the swipe handler and reports completion.
                                                isbusy = false;
                                                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2747), cardNo);
                                            }));
                                });
                                // Authorizations are read from the person's first bound card,
                                // taken before the placeholder was added.
                                if (firstCard != null)
                                {
                                    PersonnelTreeHelper.Single.GetCardAuthorize(firstCard, new Action<Dictionary<string, List<CardAuthorize>>>(resultDic =>
                                        {
                                            copyDic = resultDic;
                                            modifyAction();
                                        }));
                                }
                                else
                                {
                                    modifyAction();
                                }

                                // As in the NewUser flow, the row is added before the card record
                                // work finishes.
                                UserCardRecordList.Add(record);
                            }
                            else
                            {
                                isbusy = false;
                                UserCardDescript = string.Format(LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                            }
                        }
                        else
                        {
                            this.isbusy = false;
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo, LanguageManager.GetString(resultCode3));
                        }
                    }));
                });

                if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                {
                    var pwdBuff = BitConverter.GetBytes(tmpPwd);
                    U20CWHelper.Single.U20CHandler.IsBusy = true;
                    U20CWHelper.Single.U20CHandler.Msg0x000U20C001Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode, card) =>
                    {
                        if (resultCode.IsOK())
                        {
                            U20CWHelper.Single.U20CHandler.Msg0x000U20C006Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode2, card2) =>
                            {
                                if (resultCode2.IsOK())
                                {
                                    U20CWHelper.Single.U20CHandler.Msg0x000U20C007Handler(pwdBuff, tmpCardNo, new Action<YKTResultCode, uint>((resultCode3, card3) =>
                                    {
                                        U20CWHelper.Single.U20CHandler.IsBusy = false;
                                        excuteAction(resultCode3, tmpCardNo.ToString());
                                    }));
                                }
                                else
                                {
                                    U20CWHelper.Single.U20CHandler.IsBusy = false;
                                    excuteAction(resultCode2, tmpCardNo.ToString());
                                }
                            }));
                        }
                        else
                        {
                            U20CWHelper.Single.U20CHandler.IsBusy = false;
                            excuteAction(resultCode, tmpCardNo.ToString());
                        }
                    }));
                }
                else
                {
                    UserCardDescript = string.Format(LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                    isbusy = false;
                }
            }
            else
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// 只写用户卡
        /// </summary>
        private void ProcessOnlyUserCard(uint tmpCardNo)
        {
            // OnlyMachine flow. A number is written to the card through the same three requests
            // and a row is logged, but no personnel or card records are created. GetCardNo runs
            // first; in Auto mode it refreshes cardHash, which the number search below relies on.
            if (CheckOnlyUserCard())
            {
                uint cardNo = GetCardNo();

                uint cardNo2;
                // Whenever BeginCardNo parses, whatever the add type, the number written is the
                // first one at or above it that cardHash does not contain, stopping at CARD_MAX.
                // Otherwise the swiped or typed number is kept. Example: BeginCardNo "1000000010"
                // with 1000000010 and 1000000011 stored gives 1000000012. With cardHash null,
                // BeginCardNo is used as it is.
                if (uint.TryParse(BeginCardNo, out cardNo2))
                {
                    tmpCardNo = cardNo2;
                    while (tmpCardNo < CARD_MAX)
                    {
                        if (cardHash == null || !cardHash.Contains(tmpCardNo))
                        {
                            break;
                        }
                        tmpCardNo++;
                    }
                }

                UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2690));
                System.Threading.Thread.Sleep(500);

                UInt64 tmpPwd;
                Action<YKTResultCode, string> excuteAction = new Action<YKTResultCode, string>((resultCode3, cardNo4) =>
                {
                    
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // isbusy is cleared first, for success and failure alike.
                        isbusy = false;
                        if (resultCode3.IsOK())
                        {
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2677), cardNo4);
                            if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                            {
                                //增加成功记录
                                UserCardRecord record = new UserCardRecord();
                                record.CardNo = tmpCardNo;
                                record.Password = tmpPwd;
                                record.Result = LanguageManager.GetString(SelectedCpuCardBindType);
                                record.Department = DepartmentList.ToList().Find(c => c.Key == SelectedDepartment).Value;
                                record.Name = PersonnelName;
                                userCardGrid.ScrollIntoView(record);

                                UserCardRecordList.Add(record);
                                // In Auto mode, BeginCardNo advances by one from its own value,
                                // not from the number written. Example: "1000000010", written as
                                // 1000000010, becomes "1000000011".
                                if (SelectedCardAddType == CardAddType.Auto)
                                {
                                    uint id;
                                    if (uint.TryParse(BeginCardNo, out id))
                                    {
                                        BeginCardNo = (id + 1).ToString();
                                    }
                                }
                            }
                            else
                            {
                                isbusy = false;
                                UserCardDescript = string.Format(LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                            }
                        }
                        else
                        {
                            isbusy = false;
                            UserCardDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2678), cardNo4, LanguageManager.GetString(resultCode3));
                        }
                    }));
                });

                if (UInt64.TryParse(SelectedUserCardPassword, out tmpPwd))
                {
                    var pwdBuff = BitConverter.GetBytes(tmpPwd);
                    U20CWHelper.Single.U20CHandler.IsBusy = true;
                    U20CWHelper.Single.U20CHandler.Msg0x000U20C001Handler(pwdBuff, new Action<YKTResultCode, uint>((resultCode, card3) =>
                        {
                            if (resultCode.IsOK())
                            {
                                U20CWHelper.Single.U20CHandler.Msg0x000U20C006Handler(pwdBuff, new Action<YKTResultCode,uint>((resultCode2,card) =>
                                    {
                                        if (resultCode2.IsOK())
                                        {
                                            U20CWHelper.Single.U20CHandler.Msg0x000U20C007Handler(pwdBuff, tmpCardNo, new Action<YKTResultCode,uint>((resultCode3,card2) =>
                                            {
                                                U20CWHelper.Single.U20CHandler.IsBusy = false;
                                                excuteAction(resultCode3, tmpCardNo.ToString());
                                            }));
                                        }
                                        else
                                        {
                                            U20CWHelper.Single.U20CHandler.IsBusy = false;
                                            excuteAction(resultCode2, tmpCardNo.ToString());
                                        }
                                    }));
                            }
                            else
                            {
                                U20CWHelper.Single.U20CHandler.IsBusy = false;
                                excuteAction(resultCode, tmpCardNo.ToString());
                            }
                        }));
                }
                else
                {
                    isbusy = false;
                    UserCardDescript = string.Format(LanguageManager.GetString(YKTResultCode.PasswordIsNone));
                }
            }
            else
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// 刷新部门
        /// </summary>
        private bool RefeshDepartment()
        {
            // Rebuilds DepartmentList from the personnel tree and returns true. While
            // PersonnelTreeHelper has not finished loading, it returns false and leaves the list
            // empty. A new collection is assigned, so bindings are notified through the dependency
            // property.
            DepartmentList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            if (PersonnelTreeHelper.Single.IsFinished)
            {
                var departmentKeyList = PersonnelTreeHelper.Single.AllNodeDic;
                List<BaseViewNode> departmentTypeList = new List<BaseViewNode>();
                foreach (var item in departmentKeyList)
                {
                    // Organize nodes and their subtypes (groups) are collected. The service root itself
                    // is left out below.
                    if (BaseObject.IsSubclassOf(item.Key, ObjectType.Organize))
                    {
                        var departmentList = item.Value.Select(c => c.Value).ToList();
                        departmentTypeList.AddRange(departmentList);
                    }
                }

                departmentTypeList.ForEach(c =>
                {
                    if (c.ObjectInfo.ObjectType != ObjectType.Organize)
                    {
                        // The label is the node's path with the service node's name and slash
                        // removed. Example: service node "Root" and location "Root/Sales/East"
                        // give "Sales/East". string.Replace removes every occurrence, not only the
                        // leading one.
                        string fullName = c.Location.Replace(string.Format(@"{0}/", PersonnelTreeHelper.Single.ServiceNode.NodeName), "");
                        DepartmentList.Add(new KeyValuePair<IdentityGUID, string>(c.Identity, fullName));
                    }
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// 刷新人员
        /// </summary>
        private void RefeshPersonnel()
        {
            // Rebuilds PersonnelNameList for SelectedDepartment. With no department chosen, the
            // list stays empty. A department that is no longer in the tree shows Comm_Key2736.
            PersonnelNameList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            if (SelectedDepartment != IdentityGUID.Empty)
            {
                var tmpNode = PersonnelTreeHelper.Single.GetNode(SelectedDepartment);
                if (tmpNode != null)
                {
                    // IsSub is passed through and decides whether personnel below the department
                    // are included.
                    var personnelNodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(tmpNode, ObjectType.Personnel, IsSub);
                    if (personnelNodeList != null)
                    {
                        foreach (var item in personnelNodeList)
                        {
                            PersonnelNameList.Add(new KeyValuePair<IdentityGUID, string>(item.Identity, item.NodeName));
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2736));
                }
            }
        }
        #endregion
    }
}
