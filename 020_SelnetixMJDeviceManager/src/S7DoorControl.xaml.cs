/*
 * Loads, edits and sends the settings of one door of an S7 device: system parameters,
 * time-interval passage rules, holidays, weekend days, display text and card expiry time. Init
 * copies the S7Door object of the focused tree node into dependency properties that the XAML binds
 * to, and the user then edits those properties and lists. Expander upload/download actions and
 * buttons exchange values with the device through YKTCmdHelper commands; the expander handlers
 * first ask for confirmation and always invoke the callback they were given. After a successful
 * device command, FillParams writes every UI value back into the same S7Door and saves it with
 * Cmd0x0005. Init must run before the time-rule add handlers, because they read
 * DeviceInfo.TimeGroup.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.S7.Struct;
using LanguageType = Selnetix.S7.Struct.LanguageType;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Selnetix.Language;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

#endregion

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// S7DoorControl.xaml 的交互逻辑
    /// </summary>
    public partial class S7DoorControl : UserControl, IBindingControl
    {
        //最大假日个数
        public const int MAX_HOLIDAY = 31;

        #region 字段

        /// <summary>
        /// Backing field for ExpanderDic; it stays null until that property is first read and is
        /// then built once and reused.
        /// </summary>
        Dictionary<int, BaseExpander> m_ExpanderDic;
        #endregion

        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public S7DoorControl()
        {
            // InitializeComponent must run first so that the named expanders hooked below, and the
            // border used by FunctionConfig, already exist.
            InitializeComponent();
            //门参数-时段通行
            TimeIntervalThroughRecordList = new System.Collections.ObjectModel.ObservableCollection<TimeIntervalThroughRecordV2>();
            //门参数-假日
            HolidayList = new System.Collections.ObjectModel.ObservableCollection<HolidayRecord>();
            //门参数-假日
            HolidayModeList = CommHelper.Fill<HolidayFuncType>();
            //门参数-系统
            WeganTypeList = CommHelper.Fill<WiegandType>();
            // Each Fill call builds the ObservableCollection of enum value and display text pairs
            // that a combo box binds to, as the property types below show.
            LanguageTypeList = CommHelper.Fill<LanguageType>();
            OpenDoorModeList = CommHelper.Fill<OpenDoorMode>();
            SafeModeList = CommHelper.Fill<SafeMode>();
            // Seven weekday entries with consecutive tags 0x31 to 0x37. Init checks an entry when
            // its Tag equals a value in door.WeekHoliday, and FillParams and
            // btnSetWeekendFunc_Click send the tags of checked entries back, so these tags are the
            // values stored and transmitted.
            WeekendList = new System.Collections.ObjectModel.ObservableCollection<ListBoxItemRecord>();

            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key426),
                Tag = 0x31
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key427),
                Tag = 0x32
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key428),
                Tag = 0x33
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key429),
                Tag = 0x34
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key430),
                Tag = 0x35
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key431),
                Tag = 0x36
            });
            WeekendList.Add(new ListBoxItemRecord()
            {
                Name = LanguageManager.GetString(CommKey.Comm_Key432),
                Tag = 0x37
            });

            // Each expander action receives a callback that the handler must invoke when its work
            // ends, on success, failure, a cancelled dialog or a missing node alike. The base-info
            // expander only gets an upload action; through-info and holiday get both directions.
            baseInfo_Expander.UploadAction += upload_BaseInfo_Click;
            throughInfo_Expander.DownloadAction += download_throughInfo_Click;
            throughInfo_Expander.UploadAction += upload_throughInfo_Click;
            holiday_Expander.DownloadAction += download_holiday_Click;
            holiday_Expander.UploadAction += upload_holiday_Click;

            // The singleton keeps this handler, so FunctionConfig reruns and re-toggles the
            // expanders whenever the function configuration changes, not only during Init.
            DeviceFunctionConfig.Single.ConfigChanged += Single_ConfigChanged;
        }
        #endregion

        #region IBindingControl 成员

        /// <summary>
        /// FunctionConfig compares this value, cast to int, with FunctionInfo.DoorTypeID to pick
        /// the configuration entry that belongs to S7 doors.
        /// </summary>
        public ObjectType TreeType
        {
            get { return ObjectType.S7Door; }
        }

        /// <summary>
        /// Runs FunctionConfig before the node check, so expander visibility is updated even when
        /// the focused node is not an S7Door and nothing else is loaded.
        /// </summary>
        public void Init()
        {
            FunctionConfig();
            // Guard: without a focused S7Door node the current property values and lists stay as
            // they were.
            if (DoorNode == null || DoorNode.ObjectInfo == null ||
                !( DoorNode.ObjectInfo is S7Door ))
            {
                return;
            }
            // The parent node's object is cast to MJNetDevice to read its model; DeviceInfo is
            // replaced only when that model is in DeviceConfig, otherwise it keeps the value from
            // an earlier Init.
            string device = ( DoorNode.Parent.ObjectInfo as MJNetDevice ).Model;
            if (DeviceConfig.Single.DeviceInfoDic.ContainsKey( device ))
            {
                DeviceInfo = DeviceConfig.Single.DeviceInfoDic[device];
            }

            #region 给界面赋值

            //门参数-系统
            S7Door door = DoorNode.ObjectInfo as S7Door;
            // Stored byte codes are cast straight to the enum types; FillParams casts them back
            // the same way, so the stored number and the selected enum value stay one-to-one.
            OpenDoorSecond = door.OpenDoorSecond;
            AlarmSecond = door.AlarmSecond;
            SelectedOpenDoorMode = ( OpenDoorMode )door.OpenDoorMode;
            SelectedWeganType = ( WiegandType )door.WiegandType;
            SelectedLanguageType = ( LanguageType )door.Language;
            LCD = door.LCD;
            Brand = door.Content;
            DoorStateMonitor = door.DoorStateMonitor;
            UseSafeMode = door.UseSafeMode;
            SelectedSafeMode = ( SafeMode )door.SafeMode;
            // Only hour and minute of the stored TimeSpan are kept; the date 1990-01-01 is a fixed
            // placeholder. Stored 22:15 becomes 1990-01-01 22:15:00, and FillParams later keeps
            // only 22 and 15.
            CardLoseEfficacyTime = new DateTime( 1990, 1, 1, door.CardLoseEfficacyTime.Hours, door.CardLoseEfficacyTime.Minutes, 0 );
            //门参数-时段通行
            TimeIntervalThroughRecordList.Clear();
            // GroupID, Mode, StartTime and EndTime of each stored interval map one-to-one onto a
            // grid record; FillParams performs the reverse mapping.
            foreach (DK402TimeInterval item in door.PermitInterval)
            {
                TimeIntervalThroughRecordV2 record = new TimeIntervalThroughRecordV2();
                record.Order = item.GroupID;
                record.SelectedThroughType = ( ThroughType )item.Mode;
                record.BeginTime = item.StartTime;
                record.EndTime = item.EndTime;
                TimeIntervalThroughRecordList.Add( record );
            }
            //门参数-假日
            HolidayList.Clear();
            // GetBrush is called before Add, so each record's colour depends on how many holidays
            // are already in the list, giving every position its own colour.
            foreach (DateTime item in door.Holidays)
            {
                HolidayRecord record = new HolidayRecord();
                record.BackgroundBrush = GetBrush();
                record.HolidayTime = item;
                record.DeleteCommand = new DelegateCommand<HolidayRecord>( btnDeleteHoliday_Click );
                HolidayList.Add( record );
            }
            // A stored mode of 0 is shown as HolidayFuncType.NoUse; any other number is cast
            // directly to the enum.
            if (door.HolidayFuncMode == 0)
            {
                SelectedHolidayMode = HolidayFuncType.NoUse;
            }
            else
            {
                SelectedHolidayMode = ( HolidayFuncType )door.HolidayFuncMode;
            }
            UseWeekendFunc = door.UseWeekendFunc;
            // All weekday boxes are unchecked first so days from a previously shown door do not
            // stay checked; stored values that match no tag are ignored by the null check below.
            WeekendList.ToList().ForEach(c => c.IsChecked = false);

            foreach (int item in door.WeekHoliday)
            {
                ListBoxItemRecord record = WeekendList.ToList().Find(c => c.Tag == item);
                if (record != null)
                {
                    record.IsChecked = true;
                }
            }

            // Visible when there are no interval records and Collapsed otherwise; the same
            // expression is recomputed after every add, delete, download and reset of the list.
            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ?
                                             System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            #endregion
        }

        public void Exit()
        {

        }
        #endregion

        #region 属性

        /// <summary>
        /// 当前门节点
        /// </summary>
        public BaseViewNode DoorNode
        {
            // Read from the shared tree view on every access, so it always refers to the node
            // focused at that moment, including inside asynchronous command callbacks.
            get { return DeviceTreeHelper.Single.TreeView.FocusNode; }
        }

        /// <summary>
        /// 当前门节点对应的设备信息
        /// </summary>
        public DeviceStruct DeviceInfo
        {
            // Device description taken from DeviceConfig by the parent's model; its TimeGroup is
            // the per-type limit on interval records, and its Model appears in the limit message.
            get;
            private set;
        }

        /// <summary>
        /// 展开器字典
        /// </summary>
        public Dictionary<int, BaseExpander> ExpanderDic
        {
            get
            {
                // Keys 1, 3 and 5 are compared with FuncItemInfo.Tag in FunctionConfig; items
                // whose Tag is not one of these keys change no expander.
                if (m_ExpanderDic == null)
                {
                    m_ExpanderDic = new Dictionary<int, BaseExpander>();

                    m_ExpanderDic.Add(1, baseInfo_Expander);
                    m_ExpanderDic.Add(3, throughInfo_Expander);
                    m_ExpanderDic.Add(5, holiday_Expander);                    
                }
                return m_ExpanderDic;
            }
        }


        #region 门参数-系统

        /// <summary>
        /// 开闸延时
        /// </summary>
        public static readonly DependencyProperty OpenDoorSecondProperty =
            DependencyProperty.Register( "OpenDoorSecond", typeof( Byte ), typeof( S7DoorControl ), new PropertyMetadata( ( Byte )1 ) );
        /// <summary>
        /// Byte value, so 0 to 255; defaults to 1 until Init loads the door, and btnDefault_Click
        /// sets it to 6.
        /// </summary>
        public Byte OpenDoorSecond
        {
            get { return ( Byte )GetValue( OpenDoorSecondProperty ); }
            set { SetValue( OpenDoorSecondProperty, value ); }
        }

        /// <summary>
        /// 报警延时
        /// </summary>
        public static readonly DependencyProperty AlarmSecondProperty =
            DependencyProperty.Register( "AlarmSecond", typeof( Byte ), typeof( S7DoorControl ), new PropertyMetadata( ( Byte )1 ) );
        /// <summary>
        /// Byte value, 0 to 255; defaults to 1, btnDefault_Click sets 120, and
        /// upload_BaseInfo_Click sends it with the other system parameters.
        /// </summary>
        public Byte AlarmSecond
        {
            get { return ( Byte )GetValue( AlarmSecondProperty ); }
            set { SetValue( AlarmSecondProperty, value ); }
        }

        /// <summary>
        /// 门磁状态监视器
        /// </summary>
        public static readonly DependencyProperty DoorStateMonitorProperty =
            DependencyProperty.Register( "DoorStateMonitor", typeof( Boolean ), typeof( S7DoorControl ), new PropertyMetadata( false ) );
        /// <summary>
        /// Sent in S7SysInfo by upload_BaseInfo_Click and saved to the door by FillParams;
        /// btnDefault_Click resets it to false.
        /// </summary>
        public Boolean DoorStateMonitor
        {
            get { return ( Boolean )GetValue( DoorStateMonitorProperty ); }
            set { SetValue( DoorStateMonitorProperty, value ); }
        }

        /// <summary>
        /// 保存报警记录
        /// </summary>
        public static readonly DependencyProperty SaveAlarmRecordProperty =
            DependencyProperty.Register( "SaveAlarmRecord", typeof( Boolean ), typeof( S7DoorControl ), new PropertyMetadata( false ) );
        public Boolean SaveAlarmRecord
        {
            get { return ( Boolean )GetValue( SaveAlarmRecordProperty ); }
            set { SetValue( SaveAlarmRecordProperty, value ); }
        }
        #endregion

        #region 门参数-时段通行

        /// <summary>
        /// 时段通行记录
        /// </summary>
        public static readonly DependencyProperty TimeIntervalThroughRecordListProperty =
            DependencyProperty.Register( "TimeIntervalThroughRecordList", typeof( System.Collections.ObjectModel.ObservableCollection<TimeIntervalThroughRecordV2> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Grid source for passage rules; add handlers insert records at computed positions, so
        /// list order groups records by Order rather than by time of creation.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TimeIntervalThroughRecordV2> TimeIntervalThroughRecordList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<TimeIntervalThroughRecordV2> )GetValue( TimeIntervalThroughRecordListProperty ); }
            set { SetValue( TimeIntervalThroughRecordListProperty, value ); }
        }

        public static readonly DependencyProperty TimeIntervalPermitVisibiltyProperty =
            DependencyProperty.Register( "TimeIntervalPermitVisibilty", typeof( Visibility ), typeof( S7DoorControl ), new PropertyMetadata( Visibility.Visible ) );
        /// <summary>
        /// Drives an element that shows while the interval grid has no rows.
        /// </summary>
        public Visibility TimeIntervalPermitVisibilty
        {
            get { return ( Visibility )GetValue( TimeIntervalPermitVisibiltyProperty ); }
            set { SetValue( TimeIntervalPermitVisibiltyProperty, value ); }
        }

        #endregion

        #region 门参数-假日

        /// <summary>
        /// 假日记录
        /// </summary>
        public static readonly DependencyProperty HolidayListProperty =
            DependencyProperty.Register( "HolidayList", typeof( System.Collections.ObjectModel.ObservableCollection<HolidayRecord> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Holiday entries; btnAddHoliday_Click refuses a new date once the list holds MAX_HOLIDAY
        /// (31) entries or the date is already present.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<HolidayRecord> HolidayList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<HolidayRecord> )GetValue( HolidayListProperty ); }
            set { SetValue( HolidayListProperty, value ); }
        }

        /// <summary>
        /// 界面模式
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
           DependencyProperty.Register( "Mode", typeof( TreeMode ), typeof( S7DoorControl ), new FrameworkPropertyMetadata( TreeMode.Normal, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );
        /// <summary>
        /// Binds two-way by default, so a binding on Mode also pushes changes made here back to its
        /// source.
        /// </summary>
        public TreeMode Mode
        {
            get { return ( TreeMode )GetValue( ModeProperty ); }
            set { SetValue( ModeProperty, value ); }
        }



        /// <summary>
        /// 假日模式列表
        /// </summary>
        public static readonly DependencyProperty HolidayModeListProperty =
           DependencyProperty.Register( "HolidayModeList", typeof( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<HolidayFuncType, String>> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Options for the holiday mode selector, filled once in the constructor.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<HolidayFuncType, String>> HolidayModeList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<HolidayFuncType, String>> )GetValue( HolidayModeListProperty ); }
            set { SetValue( HolidayModeListProperty, value ); }
        }

         //选中的假日模式
        public static readonly DependencyProperty SelectedHolidayModeProperty =
            DependencyProperty.Register( "SelectedHolidayMode", typeof( HolidayFuncType ), typeof( S7DoorControl ), new PropertyMetadata( HolidayFuncType.NoUse ) );
        /// <summary>
        /// Sent as State by btnSetHolidayFunc_Click and saved as an int by FillParams; Init maps a
        /// stored 0 to NoUse.
        /// </summary>
        public HolidayFuncType SelectedHolidayMode
        {
            get { return ( HolidayFuncType )GetValue( SelectedHolidayModeProperty ); }
            set { SetValue( SelectedHolidayModeProperty, value ); }
        }

        /// <summary>
        /// 周末
        /// </summary>
        public static readonly DependencyProperty WeekendListProperty =
            DependencyProperty.Register( "WeekendList", typeof( System.Collections.ObjectModel.ObservableCollection<ListBoxItemRecord> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Weekday check boxes; at most two checked entries are sent or saved, as enforced in
        /// btnSetWeekendFunc_Click and FillParams.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ListBoxItemRecord> WeekendList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<ListBoxItemRecord> )GetValue( WeekendListProperty ); }
            set { SetValue( WeekendListProperty, value ); }
        }

        //开启周末功能
        public static readonly DependencyProperty UseWeekendFuncProperty =
            DependencyProperty.Register( "UseWeekendFunc", typeof( Boolean ), typeof( S7DoorControl ), new PropertyMetadata( false, (o, e) =>
            {
                // Runs whenever UseWeekendFunc changes; the designer check keeps this code from
                // running inside the XAML designer.
                S7DoorControl control = o as S7DoorControl;
                if (!DesignerProperties.GetIsInDesignMode(control)) 
                {
                    // Turning the weekend function off unchecks every weekday, so a later save
                    // sends no weekend days; turning it on leaves the boxes as they are.
                    if (!(Boolean)e.NewValue && control.WeekendList != null && control.WeekendList.Count > 0)
                    {
                        control.WeekendList.ToList().ForEach(c => c.IsChecked = false);                        
                    }
                }
            } ) );
        public Boolean UseWeekendFunc
        {
            get { return ( Boolean )GetValue( UseWeekendFuncProperty ); }
            set { SetValue( UseWeekendFuncProperty, value ); }
        }
        #endregion

        #region 门参数-系统

        //卡行格式
        public static readonly DependencyProperty WeganTypeListProperty =
            DependencyProperty.Register( "WeganTypeList", typeof( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, String>> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Card format options, filled once in the constructor.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, String>> WeganTypeList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, String>> )GetValue( WeganTypeListProperty ); }
            set { SetValue( WeganTypeListProperty, value ); }
        }

        //选中的卡行格式
        public static readonly DependencyProperty SelectedWeganTypeProperty =
            DependencyProperty.Register( "SelectedWeganType", typeof( WiegandType ), typeof( S7DoorControl ), new PropertyMetadata( WiegandType.Wiegand26Byte3 ) );
        /// <summary>
        /// Default Wiegand26Byte3 applies until Init loads the door's stored type.
        /// </summary>
        public WiegandType SelectedWeganType
        {
            get { return ( WiegandType )GetValue( SelectedWeganTypeProperty ); }
            set { SetValue( SelectedWeganTypeProperty, value ); }
        }


        //语言类型
        public static readonly DependencyProperty LanguageTypeListProperty =
            DependencyProperty.Register( "LanguageTypeList", typeof( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LanguageType, String>> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LanguageType, String>> LanguageTypeList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LanguageType, String>> )GetValue( LanguageTypeListProperty ); }
            set { SetValue( LanguageTypeListProperty, value ); }
        }

        //选中的语言类型
        public static readonly DependencyProperty SelectedLanguageTypeProperty =
            DependencyProperty.Register( "SelectedLanguageType", typeof( LanguageType ), typeof( S7DoorControl ), new PropertyMetadata( LanguageType.Chinese ) );
        /// <summary>
        /// Default Chinese applies until Init loads the door's stored language.
        /// </summary>
        public LanguageType SelectedLanguageType
        {
            get { return ( LanguageType )GetValue( SelectedLanguageTypeProperty ); }
            set { SetValue( SelectedLanguageTypeProperty, value ); }
        }


        //开门方式
        public static readonly DependencyProperty OpenDoorModeListProperty =
            DependencyProperty.Register( "OpenDoorModeList", typeof( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<OpenDoorMode, String>> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<OpenDoorMode, String>> OpenDoorModeList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<OpenDoorMode, String>> )GetValue( OpenDoorModeListProperty ); }
            set { SetValue( OpenDoorModeListProperty, value ); }
        }

        //选中的开门方式
        public static readonly DependencyProperty SelectedOpenDoorModeProperty =
            DependencyProperty.Register( "SelectedOpenDoorMode", typeof( OpenDoorMode ), typeof( S7DoorControl ), new PropertyMetadata( OpenDoorMode.ReadCard ) );
        /// <summary>
        /// Default ReadCard applies until Init loads the door's stored mode.
        /// </summary>
        public OpenDoorMode SelectedOpenDoorMode
        {
            get { return ( OpenDoorMode )GetValue( SelectedOpenDoorModeProperty ); }
            set { SetValue( SelectedOpenDoorModeProperty, value ); }
        }


        /// <summary>
        /// LCD
        /// </summary>
        public static readonly DependencyProperty LCDProperty =
            DependencyProperty.Register( "LCD", typeof( int ), typeof( S7DoorControl ), new PropertyMetadata( 37 ) );
        /// <summary>
        /// Defaults to 37; upload_BaseInfo_Click caps the value it sends at 100 before casting to
        /// byte.
        /// </summary>
        public int LCD
        {
            get { return ( int )GetValue( LCDProperty ); }
            set { SetValue( LCDProperty, value ); }
        }

        /// <summary>
        /// 使能防胁持功能
        /// </summary>
        public static readonly DependencyProperty UseSafeModeProperty =
            DependencyProperty.Register( "UseSafeMode", typeof( Boolean ), typeof( S7DoorControl ), new PropertyMetadata( false ) );
        /// <summary>
        /// Sent to the device by upload_BaseInfo_Click together with SelectedSafeMode, which
        /// travels as the Param byte.
        /// </summary>
        public Boolean UseSafeMode
        {
            get { return ( Boolean )GetValue( UseSafeModeProperty ); }
            set { SetValue( UseSafeModeProperty, value ); }
        }


        #region 功能参数-显示信息

        /// <summary>
        /// 显示信息
        /// </summary>
        public static readonly DependencyProperty BrandProperty =
            DependencyProperty.Register( "Brand", typeof( string ), typeof( S7DoorControl ), new PropertyMetadata( string.Empty ) );
        /// <summary>
        /// Display text; btnSetContent_Click encodes it into a 32-byte buffer before sending.
        /// </summary>
        public string Brand
        {
            get { return ( string )GetValue( BrandProperty ); }
            set { SetValue( BrandProperty, value ); }
        }
        #endregion

        #region 卡失效时间设置

        /// <summary>
        /// 卡失效时间
        /// </summary>
        public static readonly DependencyProperty CardLoseEfficacyTimeProperty =
            DependencyProperty.Register( "CardLoseEfficacyTime", typeof( DateTime ), typeof( S7DoorControl ), new PropertyMetadata( DateTime.Now ) );
        /// <summary>
        /// The default DateTime.Now is evaluated once when the static field is initialised, not per
        /// control; Init replaces it with the stored hour and minute.
        /// </summary>
        public DateTime CardLoseEfficacyTime
        {
            get { return ( DateTime )GetValue( CardLoseEfficacyTimeProperty ); }
            set { SetValue( CardLoseEfficacyTimeProperty, value ); }
        }
        #endregion

        #region 安全模式

        /// <summary>
        /// 安全等级类型
        /// </summary>
        public static readonly DependencyProperty SafeModeListProperty =
           DependencyProperty.Register( "SafeModeList", typeof( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<SafeMode, String>> ), typeof( S7DoorControl ), new PropertyMetadata( null ) );
        /// <summary>
        /// Safety level options, filled once in the constructor.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<SafeMode, String>> SafeModeList
        {
            get { return ( System.Collections.ObjectModel.ObservableCollection<KeyValuePair<SafeMode, String>> )GetValue( SafeModeListProperty ); }
            set { SetValue( SafeModeListProperty, value ); }
        }

        /// <summary>
        /// 选中的安全等级类型
        /// </summary>
        public static readonly DependencyProperty SelectedSafeModeProperty =
            DependencyProperty.Register( "SelectedSafeMode", typeof( SafeMode ), typeof( S7DoorControl ), new PropertyMetadata( SafeMode.Close ) );
        /// <summary>
        /// Default Close; upload_BaseInfo_Click sends it cast to byte as Param, and FillParams
        /// saves it as an int.
        /// </summary>
        public SafeMode SelectedSafeMode
        {
            get { return ( SafeMode )GetValue( SelectedSafeModeProperty ); }
            set { SetValue( SelectedSafeModeProperty, value ); }
        }

        #endregion
        #endregion

        #endregion

        #region 方法

        /// <summary>
        /// 添加时段记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddTimePermit_Click(object sender, RoutedEventArgs e)
        {
            // Adds a NormallyOpen rule. An empty list gets a record with Order 0 appended;
            // otherwise the first unused Order for that type is found and the record is inserted
            // at that index, as long as the list is below DeviceInfo.TimeGroup.
            int newGroup = 0;
            int begingRow = 0;

            TimeIntervalThroughRecordV2 record = new TimeIntervalThroughRecordV2();
            record.Order = newGroup;
            record.SelectedThroughType = ThroughType.NormallyOpen;
            if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
            {
                //判断最大组数
                if (TimeIntervalThroughRecordList.Count < DeviceInfo.TimeGroup)
                {
                    // typelist holds only NormallyOpen, so the loop examines that single type;
                    // begingRow counts types that are already full and moves the insert point by a
                    // whole block of TimeGroup rows.
                    List<ThroughType> typelist = new List<ThroughType>();
                    // Maps each through type to the Orders already used by it, e.g. {NormallyOpen:
                    // [0, 1, 3]}.
                    Dictionary<ThroughType, List<int>> typeDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => d.Order).ToList());
                    typelist.Add(ThroughType.NormallyOpen);
                    foreach (ThroughType type in typelist)
                    {
                        if (typeDic.ContainsKey(type))
                        {
                            if (typeDic[type].Count < DeviceInfo.TimeGroup)
                            {
                                // Finds the smallest Order not yet used: with Orders [0, 1, 3] the
                                // loop stops at newGroup 2.
                                while (typeDic[type].Contains(newGroup))
                                {
                                    newGroup++;
                                }
                                record.SelectedThroughType = type;
                                break;
                            }
                            begingRow++;
                        }
                        else
                        {
                            record.SelectedThroughType = type;
                            break;
                        }
                    }
                    record.Order = newGroup;
                    // Insert index is newGroup plus begingRow times TimeGroup; with Orders [0, 1,
                    // 3], begingRow 0 and TimeGroup 4 the record goes to index 2, between Orders 1
                    // and 3.
                    TimeIntervalThroughRecordList.Insert(newGroup + (begingRow * DeviceInfo.TimeGroup), record);
                }
                else
                {
                    // Shown when the list already has DeviceInfo.TimeGroup records; the message is
                    // filled with the device model and that limit.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                }
            }
            else
            {
                // Empty list: the record keeps Order 0 and NormallyOpen from above.
                TimeIntervalThroughRecordList.Add(record);
            }
            // Recomputed after every path, including the refused one, so the placeholder always
            // matches the list.
            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ?
                            System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 添加时段记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addTimePermit_Click(object sender, RoutedEventArgs e)
        {
            // Context-menu variant of adding a rule: the through type comes from the clicked
            // MenuItem's Tag, and the new record goes right after the last consecutive Order of
            // that type.
            int newGroup = 0;
            TimeIntervalThroughRecordV2 record = new TimeIntervalThroughRecordV2();
            if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
            {
                //判断最大组数
                if (TimeIntervalThroughRecordList.Count < DeviceInfo.TimeGroup)
                {
                    // The Tag was set to a ThroughType when
                    // timeThrough_PreviewMouseRightButtonDown built the menu item.
                    ThroughType type = ( ThroughType )( sender as MenuItem ).Tag;
                    List<ThroughType> typelist = new List<ThroughType>();

                    record.SelectedThroughType = type;
                    Dictionary<ThroughType, List<TimeIntervalThroughRecordV2>> typeDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => d).ToList());
                    if (typeDic.ContainsKey(type))
                    {
                        if (typeDic[type].Count < DeviceInfo.TimeGroup)
                        {
                            int row = 0;
                            // Walks Orders 0, 1, 2, ... while a record with that Order exists and
                            // remembers the row after it. With Orders 0 and 1 at rows 0 and 1, row
                            // ends at 2 and newGroup at 2.
                            while (typeDic[type].Count(c => c.Order == newGroup) > 0)
                            {
                                row = TimeIntervalThroughRecordList.IndexOf(typeDic[type].Find(c => c.Order == newGroup)) + 1;
                                newGroup++;
                            }
                            record.Order = newGroup;
                            // When the new Order is 1, row is shifted by the counts of types
                            // listed before this one in typelist; the loop stops as soon as it
                            // reaches the record's own type.
                            if (newGroup == 1)
                            {
                                //先插入正常的，再在插入授权时段的
                                typelist.Add(ThroughType.NormallyOpen);
                                for (int i = 0; i < typelist.Count; i++)
                                {
                                    if (typelist[i] == type)
                                    {
                                        break;
                                    }
                                    if (typeDic.ContainsKey(typelist[i]))
                                    {
                                        row += typeDic[typelist[i]].Count;
                                    }
                                }
                            }
                            // Inserts at the computed row; when Order 0 itself is free, the loop
                            // never runs and row stays 0.
                            TimeIntervalThroughRecordList.Insert(row, record);
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                        }
                    }
                    else
                    {
                        // A type not yet in the list is appended with the record's default Order.
                        TimeIntervalThroughRecordList.Add(record);
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key462), DeviceInfo.Model, DeviceInfo.TimeGroup));
                }
            }
        }

        /// <summary>
        /// 删除时段记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteTimePermit_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation first; the record is removed only if the user answers Yes.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key639), MessageBoxButtons.YesNO,
                dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        // The delete button carries its row's record in Tag; the lookup is by
                        // reference, so only that exact instance is removed.
                        TimeIntervalThroughRecordV2 record = ( sender as PathButton ).Tag as TimeIntervalThroughRecordV2;

                        if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
                        {
                            int index = TimeIntervalThroughRecordList.IndexOf(record);
                            if (index != -1)
                            {
                                TimeIntervalThroughRecordList.RemoveAt(index);
                                TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ?
                                                    System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                } );
        }

        /// <summary>
        /// 添加假日
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddHoliday_Click(object sender, RoutedEventArgs e)
        {
            // The dialog result is handled in a callback; nothing changes unless the dialog
            // returns OK.
            AddHolidayDialog dialog = new AddHolidayDialog();
            dialog.ShowDialog(dialogResult =>
            {
                if (dialogResult.DialogResult == DialogResultEx.OK)
                {
                    HolidayRecord record = dialog.GetRecord();

                    // A date counts as duplicate when HolidayTime equals an existing one exactly,
                    // date and time part included.
                    HolidayRecord oldRecord = HolidayList.ToList().Find(c => c.HolidayTime == record.HolidayTime);
                    if (oldRecord == null)
                    {
                        // MAX_HOLIDAY caps the list at 31 entries; the brush is chosen before Add
                        // so its colour index follows the current count.
                        if (HolidayList.Count < MAX_HOLIDAY)
                        {
                            record.BackgroundBrush = GetBrush();
                            record.DeleteCommand = new Comm.DelegateCommand<HolidayRecord>( btnDeleteHoliday_Click );
                            HolidayList.Add( record );
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog( LanguageManager.GetString( CommKey.Comm_Key2382 ) );
                        }
                    }
                    else
                    {
                        // The duplicate message shows the date as month and day, e.g. 05-01.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key466), record.HolidayTime.ToString("MM-dd")));
                    }
                }
            } );
        }

        /// <summary>
        /// 删除假日
        /// </summary>
        /// <param name="record"></param>
        private void btnDeleteHoliday_Click(HolidayRecord record)
        {
            // Invoked through each record's DeleteCommand; removes only the first entry whose
            // HolidayTime equals the given record's.
            if (HolidayList != null && HolidayList.Count > 0)
            {
                int index = HolidayList.ToList().FindIndex(c => c.HolidayTime == record.HolidayTime);
                if (index != -1)
                {
                    HolidayList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// 鼠标右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeThrough_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow returns the row under the mouse, or null when the click is not on a row, in
            // which case no new menu is assigned and the grid keeps its current ContextMenu.
            BaseNotifyPropertyChanged record = through_DataGrid.GetRow(sender, e.GetPosition((IInputElement)sender));
            ContextMenu menu = null;

            menu = new ContextMenu();
            MenuItem m_ControlMenuItem = null;
            MenuItem leftMenuItem = null;
            
            List<TimeIntervalThroughRecordV2> selectedList = new List<TimeIntervalThroughRecordV2>();
            if (record != null)
            {
                // Uses only the clicked row when a single row is selected or the clicked row is
                // outside the selection; otherwise the whole selection becomes the target of the
                // delete item.
                if (through_DataGrid.SelectedItems.Count == 1||!through_DataGrid.SelectedItems.Contains(record))
                {
                    selectedList.Add(record as TimeIntervalThroughRecordV2);
                }
                else
                {
                    foreach (var item in through_DataGrid.SelectedItems)
                    {
                        selectedList.Add(item as TimeIntervalThroughRecordV2);
                    }
                }
                if (selectedList.Count >= 1)
                {
                    #region 添加时段规则
                    m_ControlMenuItem = new MenuItem();
                    m_ControlMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);
                    menu.Items.Add(m_ControlMenuItem);

                    leftMenuItem = new MenuItem();
                    leftMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key634);
                    leftMenuItem.Tag = ThroughType.NormallyOpen;
                    leftMenuItem.Click += addTimePermit_Click;
                    m_ControlMenuItem.Items.Add(leftMenuItem);
                    #endregion

                    #region 分割线
                    menu.Items.Add(new System.Windows.Controls.Separator());
                    #endregion

                    #region 删除规则
                    m_ControlMenuItem = new MenuItem();
                    m_ControlMenuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);

                    // The closure captures selectedList, so the delete item acts on the rows
                    // chosen at right-click time even if the selection changes before the click.
                    m_ControlMenuItem.Click += delegate(object o, RoutedEventArgs ex)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key468), MessageBoxButtons.YesNO, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.Yes)
                            {
                                selectedList.ForEach(c =>
                                {
                                    if (TimeIntervalThroughRecordList != null && TimeIntervalThroughRecordList.Count > 0)
                                    {
                                        int index = TimeIntervalThroughRecordList.IndexOf(c);
                                        if (index != -1)
                                        {
                                            TimeIntervalThroughRecordList.RemoveAt(index);
                                            TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ?
                                                                                Visibility.Visible : Visibility.Collapsed;
                                        }
                                    }    
                                });                        
                            }
                        } );
                    };
                    menu.Items.Add(m_ControlMenuItem);
                    #endregion

                    // The menu is assigned during the preview event, so the grid shows this
                    // freshly built menu for the same right click.
                    through_DataGrid.ContextMenu = menu;
                }
            }  
        }

        /// <summary>
        /// 功能配置发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_ConfigChanged(object sender, EventArgs e)
        {
            FunctionConfig();
        }

        /// <summary>
        /// 功能配置
        /// </summary>
        private void FunctionConfig()
        {
            // Uses the first FunctionInfo whose DoorTypeID equals the S7 door type and ignores any
            // later matches because of the break.
            foreach (FunctionInfo function in DeviceFunctionConfig.Single.FuncList)
            {
                if (function.DoorTypeID == (int)TreeType)
                {
                    List<FuncItemInfo> funcItemInfoList = function.DoorFuncItems.ToList();
                    funcItemInfoList.ForEach(c =>
                    {
                        if (ExpanderDic.ContainsKey(c.Tag))
                        {
                            ExpanderDic[c.Tag].Visibility = c.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                        }
                    });
                    // The border is shown when at least one function item of that entry is
                    // checked, and hidden when none are.
                    border.Visibility = function.DoorFuncItems.ToList().Where(c => c.IsChecked == true).Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }
        }

        /// <summary>
        /// 写基本信息的开闸时间
        /// </summary>
        /// <param name="callback"></param>
        private void upload_BaseInfo_Click(Action callback)
        {
            // Writes system parameters to the device after a Yes; every path invokes callback
            // exactly once, before any result message.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key472), MessageBoxButtons.YesNO,
                dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        // Without a node or a parent device there is nothing to address, so the
                        // expander is just released through callback.
                        if (DoorNode == null || DoorNode.Parent == null)
                        {
                            callback();
                            return;
                        }
                        //门参数-系统
                        S7SysInfo sysInfo = new S7SysInfo()
                        {
                            Device = DoorNode.Parent.ObjectInfo,
                            OpenDoorSecond = OpenDoorSecond,
                            AlarmSecond = AlarmSecond,
                            OpenDoorMode = (int)SelectedOpenDoorMode,
                            WiegandType = (int)SelectedWeganType,
                            Language = (int)SelectedLanguageType,
                            LCD = (byte)( LCD > 100 ? 100 : LCD ),
                            DoorStateMonitor = DoorStateMonitor,
                            UseSafeMode = UseSafeMode,
                            Param = (byte)SelectedSafeMode
                        };
                        // LCD above 100 is sent as 100, e.g. 150 becomes 100. On success
                        // FillParams also saves all other current UI values to the local door
                        // object, not just these parameters.
                        YKTCmdHelper.Cmd0xS700017( sysInfo, resultCode =>
                        {
                            // callback runs before the result check so the expander is released on
                            // failure as well.
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                //重新给界面赋值
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key473));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key474), LanguageManager.GetString(resultCode)));
                            }
                        } );
                    }
                    else
                    {
                        callback();
                    }
                } );
        }

        /// <summary>
        /// 读时段通行
        /// </summary>
        /// <param name="callback"></param>
        private void download_throughInfo_Click(Action callback)
        {
            // Reads the passage rules of this door from the device and replaces the grid only when
            // the device returns at least one entry.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key640), MessageBoxButtons.YesNO,
                dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        if (DoorNode == null || DoorNode.Parent == null)
                        {
                            callback();
                            return;
                        }

                        // SDID is the Tag of the focused node's Door object and selects the door
                        // on the device.
                        S7CommInfo commInfo = new S7CommInfo()
                        {
                            Device = DoorNode.Parent.ObjectInfo,
                            SDID = ( DoorNode.ObjectInfo as Door ).Tag
                        };
                        //读时段通行

                        YKTCmdHelper.Cmd0xS70000D( commInfo, ( resultCode, resultList ) =>
                        {
                            callback();
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    TimeIntervalThroughRecordList.Clear();
                                    foreach (var item in resultList)
                                    {
                                        // Null entries and entries whose start and end both have
                                        // zero (or negative) seconds are skipped, so empty slots
                                        // do not appear as rules.
                                        if ((item == null) || ((item.StartTimeSpan.TotalSeconds <= 0) && (item.EndTimeSpan.TotalSeconds <= 0)))
                                        {
                                            continue;
                                        }
                                        TimeIntervalThroughRecordV2 record = new TimeIntervalThroughRecordV2();
                                        // The device group number is 48 above the local Order:
                                        // group 49 becomes Order 1; ConvertToThroughCommInfo adds
                                        // 48 back when writing.
                                        record.Order = item.Group - 48;
                                        record.SelectedThroughType = ThroughType.NormallyOpen;
                                        record.BeginTime = item.StartTimeSpan;
                                        record.EndTime = item.EndTimeSpan;
                                        TimeIntervalThroughRecordList.Add(record);
                                    }
                                    TimeIntervalPermitVisibilty = TimeIntervalThroughRecordList.Count == 0 ?
                                        System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                }
                                // Runs even when the device returned no entries, so the unchanged
                                // list is still saved locally.
                                FillParams();
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key483));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key484), LanguageManager.GetString(resultCode)));
                            }
                        } );
                    }
                    else
                    {
                        callback();
                    }
                } );
        }

        /// <summary>
        /// 写时段通行
        /// </summary>
        /// <param name="callback"></param>
        private void upload_throughInfo_Click(Action callback)
        {
            // Writes every local rule to the device after a Yes; nothing is sent if the grid is
            // empty.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key641), MessageBoxButtons.YesNO,
                dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        if (DoorNode == null || DoorNode.Parent == null)
                        {
                            callback();
                            return;                          
                        }

                        DevBaseInfo commInfo = new DevBaseInfo();
                        commInfo.Device = DoorNode.Parent.ObjectInfo;
                        commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
                        //先从本地获得的时段通行转成0x0001030B的集合
                        Dictionary<ThroughType, List<S7CommInfo>> typeDic = TimeIntervalThroughRecordList.GroupBy(c => c.SelectedThroughType).ToDictionary(c => c.Key, c => c.Select(d => ConvertToThroughCommInfo( d )).ToList());

                        // Flattens the per-type groups back into one list; records keep their grid
                        // order within each type.
                        List<S7CommInfo> t0x0001030BList = typeDic.Values.SelectMany(c => c).ToList();
                        
                        // With no records, callback runs and a message is shown instead of sending
                        // an empty write.
                        if (t0x0001030BList.Count > 0)
                        {
                            //调用修改时段通行
                            YKTCmdHelper.Cmd0xS70000B( t0x0001030BList, resultCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    //重新给界面赋值
                                    FillParams();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key486));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key487), LanguageManager.GetString(resultCode)));
                                }
                            } );
                        }
                        else
                        {
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key488));
                        }
                    }
                    else
                    {
                        callback();
                    }
                } );
        }

        /// <summary>
        /// 读假日
        /// </summary>
        /// <param name="callback"></param>
        private void download_holiday_Click(Action callback)
        {
            // Reads holidays from the device after a Yes and, when any are returned, replaces the
            // local list with them.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key496), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    if (DoorNode == null || DoorNode.Parent == null)
                    {
                        callback();
                        return;
                    }

                    S7CommInfo commInfo = new S7CommInfo();
                    commInfo.Device = DoorNode.Parent.ObjectInfo;
                    commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;

                    // Fixed-colour skin values are read once before the command, so all downloaded
                    // records pick colours from the same list.
                    Dictionary<String, SkinRecord> skinRecordDic;
                    List<String> colorList = null;
                    if (SkinManagerConfig.Single.SkinManagerDic.TryGetValue(SkinType.FixColors, out skinRecordDic))
                    {
                        colorList = skinRecordDic.Values.Select(c => c.Value).ToList();
                    }
                    YKTCmdHelper.Cmd0xS700011( commInfo, ( resultCode, resultList ) =>
                    {
                        callback();
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            if (resultList != null && resultList.Count > 0)
                            {
                                // Only a non-empty result clears the list; an empty reply keeps
                                // the current holidays.
                                HolidayList.Clear();
                                foreach (var item in resultList)
                                {
                                    HolidayRecord record = new HolidayRecord();
                                    record.HolidayTime = item.StartTime;
                                    record.DeleteCommand = new DelegateCommand<HolidayRecord>( btnDeleteHoliday_Click );
                                    // Index Count + 1 skips the first colour and advances with
                                    // each added record; when the list is too short no brush is
                                    // assigned to that record.
                                    if (colorList != null && colorList.Count > HolidayList.Count + 1)//第一个颜色红色特殊处理
                                    {
                                        System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(colorList[HolidayList.Count + 1]);
                                        record.BackgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
                                    }
                                    HolidayList.Add(record);
                                }
                                
                            }
                            //重新给界面赋值
                            FillParams();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key497));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key498), LanguageManager.GetString(resultCode)));
                        }
                    } );
                }
                else
                {
                    callback();
                }
            } );
        }

        /// <summary>
        /// 写假日
        /// </summary>
        /// <param name="callback"></param>
        private void upload_holiday_Click(Action callback)
        {
            // Synchronises device holidays with the local list: dates saved on the door object but
            // missing locally are deleted on the device, then every local date is written.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key499), MessageBoxButtons.YesNO,
                dialogResult =>
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        if (DoorNode == null || DoorNode.Parent == null)
                        {
                            callback();
                            return;
                        }

                        #region 删除检测假日

                        // tmpList holds all current holidays, not just new ones, and is sent in
                        // full by the add step.
                        List<S7CommInfo> deleteList = new List<S7CommInfo>();
                        List<S7CommInfo> tmpList = HolidayList.Select(c => ConvertToHolidayCommInfo(c)).ToList();
                        S7Door door = DoorNode.ObjectInfo as S7Door;
                        // door.Holidays holds the list as last saved by FillParams, so the
                        // removals are computed against the last successful save.
                        foreach (var item in door.Holidays)
                        {
                            if (tmpList.Find(c => c.StartTime == item) == null)
                            {
                                HolidayRecord holidayInfo = new HolidayRecord();
                                holidayInfo.HolidayTime = item;
                                deleteList.Add(ConvertToHolidayCommInfo(holidayInfo));
                            }
                        }
                        // Delete and add are wrapped as actions taking a result continuation so
                        // they can be chained, add running only after delete reports success.
                        Action<Action<YKTResultCode>> deleteAction = new Action<Action<YKTResultCode>>(deleteResult =>
                        {
                            YKTCmdHelper.Cmd0xS700010( deleteList, resultCode =>
                            {
                                deleteResult( resultCode );
                            } );
                        } );
                        Action<Action<YKTResultCode>> addAction = new Action<Action<YKTResultCode>>(addResult =>
                        {
                            YKTCmdHelper.Cmd0xS70000F( tmpList, resultCode =>
                            {
                                addResult( resultCode );
                            } );
                        } );
                        // With deletions pending, the add step runs only if the delete succeeds; a
                        // failed delete reports its code and skips the add.
                        if (deleteList.Count > 0)
                        {
                            deleteAction(deleteCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(deleteCode))
                                    {
                                        if (tmpList.Count > 0)
                                        {
                                            // Both commands are complete once this add callback
                                            // runs, so callback and the local save happen here.
                                            addAction(addCode =>
                                            {
                                                callback();
                                                if (YKTResultCodeHelper.IsOK(addCode))
                                                {
                                                    //重新给界面赋值
                                                    FillParams();
                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                                }
                                                else
                                                {
                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key501), LanguageManager.GetString(addCode)));
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // Deletions succeeded and no local holidays remain, so
                                            // the removal is saved without an add command.
                                            callback();
                                            //重新给界面赋值
                                            FillParams();
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                        }
                                    }
                                    else
                                    {
                                        callback();
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key502), LanguageManager.GetString(deleteCode)));
                                    }
                                });
                        }
                        else if (tmpList.Count > 0)
                        {
                            // Nothing to delete: only the add command is sent.
                            addAction(addCode =>
                            {
                                callback();
                                if (YKTResultCodeHelper.IsOK(addCode))
                                {
                                    //重新给界面赋值
                                    FillParams();
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key500));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key501), LanguageManager.GetString(addCode)));
                                }
                            });
                        }
                        else
                        {
                            // Neither deletions nor local holidays: callback runs and a message is
                            // shown without contacting the device.
                            callback();
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key481));
                        }
                        #endregion
                        
                    }
                    else
                    {
                        callback();
                    }
                } );
        }

        /// <summary>
        /// 设置假日模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetHolidayFunc_Click(object sender, RoutedEventArgs e)
        {
            // Sends the selected holiday mode as State without a confirmation dialog; the result
            // is reported and, on success, saved locally.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            commInfo.State = (int)SelectedHolidayMode;
            YKTCmdHelper.Cmd0xS70000E( commInfo, resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    //重新给界面赋值
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key503));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key504), LanguageManager.GetString(resultCode)));
                }
            } );
        }

        /// <summary>
        /// 设置周末功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetWeekendFunc_Click(object sender, RoutedEventArgs e)
        {
            // Sends up to two checked weekdays to the device; the Tag values of the checked
            // entries are the values sent.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            int count = WeekendList.ToList().Count(c => c.IsChecked == true);
            // More than two checked days are refused before anything is sent.
            if (count > 2)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2381));
                return;
            }
            // Collects checked tags in list order, capped at two: checking the last two days gives
            // [0x36, 0x37].
            foreach (ListBoxItemRecord item in WeekendList)
            {
                if (item.IsChecked && commInfo.WeekendList.Count < 2)
                {
                    commInfo.WeekendList.Add(item.Tag);
                }
            }
            // No checked day is sent as two entries of 48, one below the first weekday tag 0x31.
            if (commInfo.WeekendList.Count == 0)
            {
                commInfo.WeekendList.Add(48);
                commInfo.WeekendList.Add(48);
            }

            YKTCmdHelper.Cmd0xS700012( commInfo, resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    //重新给界面赋值
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key505));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key506), LanguageManager.GetString(resultCode)));
                }
            } );
        }

        /// <summary>
        /// 写系统参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current UI values to the local door object only, with no device command,
            // and reports the save result.
            FillParams(resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key293), LanguageManager.GetString(resultCode)));
                }
            } );
        }

        /// <summary>
        /// 默认值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the form to defaults locally; nothing is sent or saved until another action
            // runs. LCD, language, card format, open mode and safety settings are left unchanged.
            OpenDoorSecond = 6;
            AlarmSecond = 120;
            DoorStateMonitor = false;
            //门参数-时段通行
            TimeIntervalThroughRecordList.Clear();//默认没有时段通行
            //门参数-假日
            HolidayList.Clear();
            TimeIntervalPermitVisibilty = System.Windows.Visibility.Visible;
            // Default holidays use the current year, so the resulting dates depend on when the
            // button is pressed.
            List<DateTime> holidayList = new List<DateTime>
            {
                new DateTime(DateTime.Now.Year, 1, 1),
                new DateTime(DateTime.Now.Year, 1, 2),
                new DateTime(DateTime.Now.Year, 5, 1),
                new DateTime(DateTime.Now.Year, 5, 2),
                new DateTime(DateTime.Now.Year, 5, 3),
                new DateTime(DateTime.Now.Year, 10, 1),
                new DateTime(DateTime.Now.Year, 10, 2),
                new DateTime(DateTime.Now.Year, 10, 3)
            };
            // The default holidays get the same DeleteCommand as loaded ones, so their × buttons
            // remove them.
            foreach (DateTime item in holidayList)
            {
                HolidayRecord record = new HolidayRecord();
                record.BackgroundBrush = GetBrush();
                record.HolidayTime = item;
                record.DeleteCommand = new DelegateCommand<HolidayRecord>( btnDeleteHoliday_Click );
                HolidayList.Add(record);
            }
            // Unchecking the days and setting UseWeekendFunc to false leaves no weekend day
            // selected.
            SelectedHolidayMode = HolidayFuncType.NoUse;
            WeekendList.ToList().ForEach(c => c.IsChecked = false);
            UseWeekendFunc = false; //周末功能
        }

        /// <summary>
        /// 写显示信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetContent_Click(object sender, RoutedEventArgs e)
        {
            // Builds a fixed 32-byte buffer from Brand using the system default encoding; the
            // bytes are turned back into a string with the same encoding before sending.
            byte[] content = new byte[32];
            byte[] tmp = Encoding.Default.GetBytes(Brand);
            // At most 32 bytes are copied; longer text is cut at 32 bytes.
            System.Array.Copy(tmp, content, (tmp.Length > 32) ? 32 : tmp.Length);
            // Bytes after the copied text are set to zero, so "ABC" gives 3 text bytes followed by
            // 29 zero bytes.
            int i = tmp.Length;
            while (i < content.Length)
            {
                content[i] = 0;
                i++;
            }
            S7CommInfo info = new S7CommInfo();
            info.Device = DoorNode.Parent.ObjectInfo;
            // Only Device and Content are set; no SDID is assigned for this command.
            info.Content = Encoding.Default.GetString(content);

            YKTCmdHelper.Cmd0xS70001D( info, resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    //重新给界面赋值
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key642));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key643), LanguageManager.GetString(resultCode)));
                }
            } );
        }

        /// <summary>
        /// 写卡失效时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetCardLoseEfficacyTime_Click(object sender, RoutedEventArgs e)
        {
            // Sends the whole CardLoseEfficacyTime DateTime as StartTime; after Init its date part
            // is the fixed 1990-01-01.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.StartTime = CardLoseEfficacyTime;

            YKTCmdHelper.Cmd0xS700018(commInfo, resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    //重新给界面赋值
                    FillParams();
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key644));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key645), LanguageManager.GetString(resultCode)));
                }
            } );
        }

        /// <summary>
        /// 给界面赋值
        /// </summary>
        private void FillParams(Action<YKTResultCode> resultAction = null)
        {
            // Copies every UI value and list into the focused S7Door and saves it through
            // Cmd0x0005; when the node is not an S7Door nothing is saved and resultAction is never
            // invoked.
            if (DoorNode != null && DoorNode.ObjectInfo != null && DoorNode.ObjectInfo is S7Door)
            {
                #region S7门参数赋值

                S7Door door = DoorNode.ObjectInfo as S7Door;

                door.OpenDoorSecond = OpenDoorSecond;
                door.AlarmSecond = AlarmSecond;
                door.OpenDoorMode = (byte)SelectedOpenDoorMode;
                door.WiegandType = (byte)SelectedWeganType;
                door.Language = (byte)SelectedLanguageType;
                door.LCD = (byte)LCD;
                door.Content = Brand;
                door.DoorStateMonitor = DoorStateMonitor;
                door.UseSafeMode = UseSafeMode;
                door.SafeMode = (int)SelectedSafeMode;
                // Stores only hour and minute, matching how Init reads the value back.
                door.CardLoseEfficacyTime = new TimeSpan(CardLoseEfficacyTime.Hour, CardLoseEfficacyTime.Minute, 0);
                //门参数-时段通行
                door.PermitInterval.Clear();
                // Both lists are cleared and rebuilt from the grid and HolidayList, so the door
                // object holds exactly what the UI shows.
                door.Holidays.Clear();
                foreach (var item in TimeIntervalThroughRecordList)
                {
                    DK402TimeInterval record = new DK402TimeInterval();
                    record.GroupID = item.Order;
                    record.Mode = (int)item.SelectedThroughType;
                    record.StartTime = item.BeginTime;
                    record.EndTime = item.EndTime;
                    door.PermitInterval.Add(record);
                }
                //门参数-假日
                foreach (HolidayRecord record in HolidayList)
                {
                    door.Holidays.Add(record.HolidayTime);
                }
                door.UseWeekendFunc = UseWeekendFunc;
                // WeekHoliday is replaced with a new list holding at most the first two checked
                // tags.
                door.WeekHoliday = new List<int>();
                foreach (ListBoxItemRecord item in WeekendList)
                {
                    if (item.IsChecked && door.WeekHoliday.Count < 2)
                    {
                        door.WeekHoliday.Add(item.Tag);
                    }
                }
                door.HolidayFuncMode = (int)SelectedHolidayMode;
                #endregion
                // resultAction is optional; callers passing none just trigger the save and ignore
                // its outcome.
                YKTCmdHelper.Cmd0x0005( ( newObject, resultCode ) =>
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke( resultCode );
                    }
                }, door );
            }
        }

        /// <summary>
        /// 转成时段通行的通用命令信息
        /// </summary>
        /// <param name="record">门参数-时段通行记录信息</param>
        /// <returns></returns>
        private S7CommInfo ConvertToThroughCommInfo(TimeIntervalThroughRecordV2 record)
        {
            // Builds the command record for one passage rule, addressed to the focused node's
            // parent device and door Tag.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            // Adds 48 to the local Order: Order 2 becomes group 50, the reverse of the subtraction
            // in download_throughInfo_Click.
            commInfo.Group = record.Order + 48;
            // The rule's time of day is put on today's date: BeginTime 08:30:00 becomes today at
            // 08:30:00.
            commInfo.StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.BeginTime.Hours, record.BeginTime.Minutes, record.BeginTime.Seconds);
            commInfo.EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.EndTime.Hours, record.EndTime.Minutes, record.EndTime.Seconds);
            commInfo.State = (int)record.SelectedThroughType;

            return commInfo;
        }

        /// <summary>
        /// 转成时段通行模式的通用命令信息
        /// </summary>
        /// <param name="record">时段通行模式记录信息</param>
        /// <returns></returns>
        private S7CommInfo ConvertToModeCommInfo(TimeIntervalModeRecord record)
        {
            // Builds a command record from a time-interval mode record; unlike the passage rule,
            // Order is copied without the 48 offset.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            commInfo.Group = record.Order;
            commInfo.StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.BeginTime.Hours, record.BeginTime.Minutes, record.BeginTime.Seconds);
            commInfo.EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, record.EndTime.Hours, record.EndTime.Minutes, record.EndTime.Seconds);
            commInfo.OpenDoorMode = (int)record.SelectedOpenDoorMode;

            return commInfo;
        }

        /// <summary>
        /// 转成多重卡模式的通用命令信息
        /// </summary>
        /// <param name="record">多重卡记录信息</param>
        /// <returns></returns>
        private S7CommInfo ConvertToGroupCommInfo(TimeIntervalGroupRecord record)
        {
            // Builds a command record carrying a group ID and the record's CardNo1 for the focused
            // door.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            commInfo.Group = record.GroupID;
            commInfo.CardNo1 = record.CardNo1;

            return commInfo;
        }

        /// <summary>
        /// 转成假日的通用命令信息
        /// </summary>
        /// <param name="record">假日记录</param>
        /// <returns></returns>
        private S7CommInfo ConvertToHolidayCommInfo(HolidayRecord record)
        {
            // Builds a holiday command record; the holiday's date is StartTime and its HolidayName
            // goes into CardNo1.
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.Device = DoorNode.Parent.ObjectInfo;
            commInfo.SDID = ( DoorNode.ObjectInfo as Door ).Tag;
            commInfo.CardNo1 = record.HolidayName;
            commInfo.StartTime = record.HolidayTime;
            return commInfo;
        }

        /// <summary>
        /// 空的时段通行规则
        /// </summary>
        /// <param name="group"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private S7CommInfo CreateEmptyInfo(int group, ThroughType type)
        {
            // Describes a rule slot with start and end both at 1990-01-01 00:00:00 for the given
            // group and type.
            return new S7CommInfo()
            {
                Device = DoorNode.Parent.ObjectInfo,
                SDID = ( DoorNode.ObjectInfo as Door ).Tag,
                Group = group,
                StartTime = new DateTime(1990, 1, 1, 0, 0, 0),
                EndTime = new DateTime(1990, 1, 1, 0, 0, 0),
                State = (int)type
            };
        }

        /// <summary>
        /// 获取颜色
        /// </summary>
        /// <returns></returns>
        private SolidColorBrush GetBrush()
        {
            // Picks the fixed-colour skin entry at index HolidayList.Count + 1, so the brush
            // depends on how many holidays exist when it is called.
            Dictionary<String, SkinRecord> skinRecordDic;
            List<String> colorList;
            if (SkinManagerConfig.Single.SkinManagerDic.TryGetValue(SkinType.FixColors, out skinRecordDic))
            {
                colorList = skinRecordDic.Values.Select(c => c.Value).ToList();
                // The first colour is skipped: with 3 holidays the colour at index 4 is used,
                // which requires at least 5 colours.
                if (colorList.Count > HolidayList.Count + 1)//第一个颜色红色特殊处理
                {
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(colorList[HolidayList.Count + 1]);
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
                }
            }
            // Fallback when the fixed-colour skin entry is missing or has too few colours.
            return new SolidColorBrush(System.Windows.Media.Colors.Orange);
        }
        #endregion
    }
}
