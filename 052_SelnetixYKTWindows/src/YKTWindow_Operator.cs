/*
 * Defines WPF view-model records for operators, time-group card pairs, holidays, S7 card
 * authorizations, selected tree nodes and exported card events. Each class keeps its values in
 * private fields, and each setter raises a change notification through OnPropertyChanged from
 * BaseNotifyPropertyChanged. Read-only "Des" properties turn enum or date values into display text
 * through LanguageManager, and several setters also raise the name of the Des property they feed
 * so that bound views refresh. OperatorRecord and S7AuthorizeRecord convert back into domain
 * objects, while ExportCardRecord.Create builds a record from a DataRow and fills in the
 * department, door location and card type from the tree and card helpers.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using AuthorizeGroup = Selnetix.Mellatro.Struct.AuthorizeGroup;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 操作员记录类
    /// </summary>
    public class OperatorRecord : BaseNotifyPropertyChanged
    {
        #region 成员变量

        private string m_Name;
        private string m_Password;
        private string m_Phone;
        private string m_IDCardNo;
        private PwdQuestion m_Question;
        private string m_PwdAnswer;
        private string m_Address;
        private string m_Department;
        private string m_Job;
        private DateTime m_CreateTime;
        private DateTime m_ModifyTime;
        /// <summary>
        /// Every instance loads its own default head image from ImageConfig at 200 by 200; because
        /// of the "as" cast, the field is null if the resource is not an ImageSource.
        /// </summary>
        private ImageSource m_HeadPortrait = ImageConfig.Single.GetResource("icon_operator_head", false, 200, 200) as ImageSource;
        private string m_Remark;
        private int m_BindPrivilegeID;

        /// <summary>
        /// A list-selection flag for the UI only; CreateOperator does not carry it into the
        /// Operator.
        /// </summary>
        private bool m_IsChecked;

        #endregion

        #region 属性

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 操作员类型ID
        /// </summary>
        public ObjectType TypeID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 口令
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                OnPropertyChanged("Password");
            }
        }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string Phone
        {
            get { return m_Phone; }
            set
            {
                m_Phone = value;
                OnPropertyChanged("Phone");
            }
        }
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IDCardNo
        {
            get { return m_IDCardNo; }
            set
            {
                m_IDCardNo = value;
                OnPropertyChanged("IDCardNo");
            }
        }
        /// <summary>
        /// 口令问题
        /// </summary>
        public PwdQuestion Question
        {
            get { return m_Question; }
            set
            {
                m_Question = value;
                OnPropertyChanged("Question");
                // QuestionDes has no field of its own, so it is notified here whenever the
                // question changes.
                OnPropertyChanged("QuestionDes");
            }
        }
        /// <summary>
        /// Recomputed on each read from the current Question through LanguageManager.
        /// </summary>
        public string QuestionDes
        {
            get { return LanguageManager.GetString(Question); }
        }
        /// <summary>
        /// 口令回答
        /// </summary>
        public string PwdAnswer
        {
            get { return m_PwdAnswer; }
            set
            {
                m_PwdAnswer = value;
                OnPropertyChanged("PwdAnswer");
            }
        }
        /// <summary>
        /// 住址
        /// </summary>
        public string Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                OnPropertyChanged("Address");
            }
        }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get { return m_Department; }
            set
            {
                m_Department = value;
                OnPropertyChanged("Department");
            }
        }
        /// <summary>
        /// 职务
        /// </summary>
        public string Job
        {
            get { return m_Job; }
            set
            {
                m_Job = value;
                OnPropertyChanged("Job");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
            }
        }
        public string CreateTimeDes
        {
            // Formats as year-month-day followed by the 24-hour time to the second; the text is
            // built on every read rather than stored.
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime
        {
            get { return m_ModifyTime; }
            set
            {
                m_ModifyTime = value;
                OnPropertyChanged("ModifyTime");
            }
        }
        public string ModifyTimeDes
        {
            get { return ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 头像
        /// </summary>
        public System.Windows.Media.ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set
            {
                m_HeadPortrait = value;
                OnPropertyChanged("HeadPortrait");
            }
        }
        /// <summary>
        /// 头像缓存区
        /// </summary>
        public byte[] HeadPortraitBuff { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }
        /// <summary>
        /// 绑定权限ID
        /// </summary>
        public int BindPrivilegeID
        {
            get { return m_BindPrivilegeID; }
            set
            {
                m_BindPrivilegeID = value;
                OnPropertyChanged("BindPrivilegeID");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 构造操作员
        /// </summary>
        /// <returns></returns>
        public Operator CreateOperator()
        {
            // Copies every editable field into a new Operator. TypeID, CreateTime, ModifyTime, the
            // HeadPortrait image and IsChecked are left out. HeadPortraitBuff is an array, so the
            // Operator shares the same byte array instead of getting its own copy.
            Operator mOperator = new Operator();
            mOperator.ID = ID;
            mOperator.Name = Name;
            mOperator.Password = Password;
            mOperator.Phone = Phone;
            mOperator.IDCardNo = IDCardNo;
            mOperator.Question = Question;
            mOperator.PwdAnswer = PwdAnswer;
            mOperator.Address = Address;
            mOperator.Department = Department;
            mOperator.Job = Job;
            mOperator.HeadPortraitBuff = HeadPortraitBuff;
            mOperator.Remark = Remark;
            mOperator.BindPrivilegeID = BindPrivilegeID;

            return mOperator;
        }
        #endregion
    }

    /// <summary>
    /// Holds one group of two card slots. Each slot has a card number, the name of the person on
    /// that card and a brush for highlighting the slot.
    /// </summary>
    public class TimeIntervalGroupRecord : BaseNotifyPropertyChanged
    {
        #region 成员变量

        private string m_CardNo1;

        /// <summary>
        /// Starts as localized placeholder text until a person's name is assigned; PersonnelName2
        /// starts the same way.
        /// </summary>
        private string m_PersonnelName1 = LanguageManager.GetString(CommKey.Comm_Key2738);

        private string m_CardNo2;

        private string m_PersonnelName2 = LanguageManager.GetString(CommKey.Comm_Key2738);

        /// <summary>
        /// Brushes.Blue is a shared, frozen WPF brush, so a different colour must be assigned as a
        /// new brush rather than by changing this one.
        /// </summary>
        private System.Windows.Media.SolidColorBrush m_SelectedBrush1 = System.Windows.Media.Brushes.Blue;

        private System.Windows.Media.SolidColorBrush m_SelectedBrush2 = System.Windows.Media.Brushes.Blue;

        #endregion

        #region 属性

        /// <summary>
        /// 分组ID
        /// </summary>
        public Int32 GroupID { get; set; }

        /// <summary>
        /// Setting the card number does not change PersonnelName1; callers must update both.
        /// </summary>
        public string CardNo1
        {
            get { return m_CardNo1; }
            set
            {
                m_CardNo1 = value;
                OnPropertyChanged("CardNo1");
            }
        }

        /// <summary>
        /// 卡号1相关联的人员信息
        /// </summary>
        public string PersonnelName1
        {
            get { return m_PersonnelName1; }
            set
            {
                m_PersonnelName1 = value;
                OnPropertyChanged("PersonnelName1");
            }
        }

        public string CardNo2
        {
            get { return m_CardNo2; }
            set
            {
                m_CardNo2 = value;
                OnPropertyChanged("CardNo2");
            }
        }

        /// <summary>
        /// 卡号2相关联的人员信息
        /// </summary>
        public string PersonnelName2
        {
            get { return m_PersonnelName2; }
            set
            {
                m_PersonnelName2 = value;
                OnPropertyChanged("PersonnelName2");
            }
        }

        /// <summary>
        /// 卡号1的画刷
        /// </summary>
        public System.Windows.Media.SolidColorBrush SelectedBrush1
        {
            get { return m_SelectedBrush1; }
            set
            {
                m_SelectedBrush1 = value;
                OnPropertyChanged("SelectedBrush1");
            }
        }

        /// <summary>
        /// 卡号2的画刷
        /// </summary>
        public System.Windows.Media.SolidColorBrush SelectedBrush2
        {
            get { return m_SelectedBrush2; }
            set
            {
                m_SelectedBrush2 = value;
                OnPropertyChanged("SelectedBrush2");
            }
        }

        public string GroupName
        {
            // Displays the group one-based, so GroupID 0 is formatted into the localized pattern
            // as 1. GroupID is an auto-property, so changing it raises no notification for this
            // text.
            get { return String.Format(LanguageManager.GetString(CommKey.Comm_Key3269), GroupID + 1); }
        }

        #endregion
    }

    /// <summary>
    /// 假日信息记录类
    /// </summary>
    public class HolidayRecord : BaseNotifyPropertyChanged
    {
        #region 成员变量

        private string m_HolidayName;
        private DateTime m_HolidayTime;
        /// <summary>
        /// Each holiday gets its own mutable orange brush, unlike the shared frozen brushes used
        /// elsewhere in this file.
        /// </summary>
        private System.Windows.Media.SolidColorBrush m_BackgroundBrush =
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Orange);

        /// <summary>
        /// The command is supplied by the owner of the record so that a row's delete button can
        /// bind to it; the record never runs it itself.
        /// </summary>
        private ICommand m_DeleteCommand;

        #endregion

        #region 属性

        /// <summary>
        /// 假日名称
        /// </summary>
        public string HolidayName
        {
            get
            {
                return m_HolidayName;
            }
            set
            {
                m_HolidayName = value;
                OnPropertyChanged("HolidayName");
            }
        }
        /// <summary>
        /// 假日日期
        /// </summary>
        public DateTime HolidayTime
        {
            get
            {
                return m_HolidayTime;
            }
            set
            {
                m_HolidayTime = value;
                OnPropertyChanged("HolidayTime");
                // HolidayTimeDes is derived from this date, so it is notified with it.
                OnPropertyChanged("HolidayTimeDes");
            }
        }

        public string HolidayTimeDes
        {
            get
            {
                // Shows only month and day, with the year dropped.
                return HolidayTime.ToString("MM-dd");
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public System.Windows.Media.SolidColorBrush BackgroundBrush
        {
            get
            {
                return m_BackgroundBrush;
            }
            set
            {
                m_BackgroundBrush = value;
                OnPropertyChanged("BackgroundBrush");
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return m_DeleteCommand;
            }
            set
            {
                m_DeleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }

        #endregion
    }

    /// <summary>
    /// 系列 S7卡授权记录类
    /// </summary>
    public class S7AuthorizeRecord : AuthorizeRecord
    {
        #region 成员变量

        /// <summary>
        /// Shown as "-" until a remaining count is assigned.
        /// </summary>
        private string m_NumOfTime = "-";



        private UserCardTypeS7 m_AuthorizeType;

        private UseType m_UseHolidayLimit;

        private ObservableCollection<PassageOfTimeRecord> m_TimeIntervalList;

        private int m_PermissionLimit;

        private DateTime m_ValidTime;

        /// <summary>
        /// Starts at -1 cast to the enum. ResultDes shows empty text for any value that is not a
        /// defined member.
        /// </summary>
        private YKTResultCode m_ResultCode = (YKTResultCode)(-1);

        #endregion

        public S7AuthorizeRecord()
        {
            // A one-based counter used to number the group names.
            var i = 1;
            TimeIntervalList = new ObservableCollection<PassageOfTimeRecord>();
            // Adds one time-interval entry per AuthorizeGroup value, in the order Enum.GetValues
            // returns them (ascending by value). For example, three members produce names
            // formatted with 1, 2 and 3, each tied to its group.
            foreach (AuthorizeGroup item in Enum.GetValues(typeof(AuthorizeGroup)))
            {
                var record = new PassageOfTimeRecord();
                record.Name = String.Format(LanguageManager.GetString(CommKey.Comm_Key3274), i);
                record.Group = item;
                TimeIntervalList.Add(record);
                i++;
            }
        }

        #region 属性

        /// <summary>
        /// 授权卡片类型
        /// </summary>
        public UserCardTypeS7 AuthorizeType
        {
            get { return m_AuthorizeType; }
            set
            {
                m_AuthorizeType = value;
                OnPropertyChanged("AuthorizeType");
            }
        }
        /// <summary>
        /// 卡片类型描述
        /// </summary>
        public string AuthorizeTypeDes
        {
            get { return LanguageManager.GetString(AuthorizeType); }
        }
        /// <summary>
        /// 是否使用节假日规则
        /// </summary>
        public UseType UseHolidayLimit
        {
            get { return m_UseHolidayLimit; }
            set
            {
                m_UseHolidayLimit = value;
                OnPropertyChanged("UseHolidayLimit");
                OnPropertyChanged("HolidayTypeDes");
            }
        }
        public string HolidayTypeDes
        {
            get
            {
                // Only UseType.Yes shows the "yes" text; every other value, including an unset
                // default, shows "no".
                if (UseHolidayLimit == UseType.Yes)
                    return LanguageManager.GetString(CommKey.Comm_Yes);

                return LanguageManager.GetString(CommKey.Comm_No);
            }
        }
        /// <summary>
        /// 分组信息列表
        /// </summary>
        public ObservableCollection<PassageOfTimeRecord> TimeIntervalList
        {
            get { return m_TimeIntervalList; }
            set
            {
                m_TimeIntervalList = value;
                OnPropertyChanged("TimeIntervalList");
            }
        }
        /// <summary>
        /// 权限授权
        /// </summary>
        public int PermissionLimit
        {
            get { return m_PermissionLimit; }
            set
            {
                m_PermissionLimit = value;
                // Treats each group's value as a bit mask. With a limit of 5 and groups 1, 2 and
                // 4, the test is true for 1 and 4 and false for 2. TimeIntervalList must not be
                // null here; the constructor fills it.
                foreach (var record in TimeIntervalList)
                {
                    record.IsChecked = (m_PermissionLimit & (int)record.Group) == (int)record.Group;
                    // The bit test is inverted, so an entry ends up checked when its bit is clear.
                    // In the example above, only group 2 is checked.
                    record.IsChecked = !record.IsChecked;
                }

                // Only TimeIntervalList is notified; no change event is raised for PermissionLimit
                // itself.
                OnPropertyChanged("TimeIntervalList");
            }
        }

        /// <summary>
        /// 有效期（以前做为开始时间）
        /// </summary>
        public DateTime ValidTime
        {
            get { return m_ValidTime; }
            set
            {
                m_ValidTime = value;
                OnPropertyChanged("ValidTime");
                OnPropertyChanged("ValidTimeDes");
            }
        }
        public string ValidTimeDes
        {
            get { return ValidityTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 授权剩余次数
        /// </summary>
        public string NumOfTime
        {
            get { return m_NumOfTime; }
            set
            {
                m_NumOfTime = value;
                OnPropertyChanged("NumOfTime");
            }
        }
        /// <summary>
        /// 授权结果
        /// </summary>
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            set
            {
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                OnPropertyChanged("ResultDes");
                OnPropertyChanged("ResultBrush");
            }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string ResultDes
        {
            get
            {
                // The value is checked as an int so that values outside the enum, such as the
                // initial -1, give empty text instead of a raw number.
                if (Enum.IsDefined(typeof(YKTResultCode), (int)ResultCode))
                {
                    // A successful result shows its localized name directly; any other defined
                    // code is wrapped in the localized failure pattern.
                    if (ResultCode.IsOK())
                    {
                        return LanguageManager.GetString(ResultCode);
                    }

                    return string.Format(String.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(ResultCode)));
                }
                return String.Empty;
            }
        }
        public System.Windows.Media.SolidColorBrush ResultBrush
        {
            get
            {
                // Green for results that IsOK accepts and red for all others, so the colour
                // follows ResultCode through the notification its setter raises.
                if (ResultCode.IsOK())
                    return System.Windows.Media.Brushes.Lime;
                else
                    return System.Windows.Media.Brushes.Red;
            }
        }

        #endregion

        #region 方法

        public override CardAuthorize CreateCardAuthorize()
        {
            // Built only from members inherited from AuthorizeRecord plus AuthorizeParams; none of
            // the properties declared in this class are set on it directly.
            var t = new CardAuthorize();
            t.ID = this.ID;
            t.PersonnelName = this.PersonnelName;
            t.DeviceGuid = this.DeviceGuid;
            t.DoorGuid = this.DoorGuid;
            t.PersonnelID = this.PersonnelID;
            t.CardID = this.CardID;
            t.CardNo = this.CardNo;
            t.Password = this.Password;
            t.AuthorizeParams = AuthorizeParams;

            return t;
        }

        /// <summary>
        /// 构造人员信息
        /// </summary>
        /// <returns></returns>
        public PersonnelInfoRecord CreatePersonnelRecord()
        {
            // Builds a new person holding a single card whose number is this record's CardNo and
            // whose name is this record's PersonnelName.
            PersonnelInfoRecord mPersonnelInfoRecord = new PersonnelInfoRecord();

            // The new card is an IC card in normal state, with PersonnelID 0 because no
            // person is linked yet.
            Card c = BaseObject.Create(ObjectType.Card) as Card;
            c.Name = CardNo;
            c.CardNo = CardNo;
            c.CardType = (int)CardType.IC;
            c.CardState = (int)CardState.Used;
            c.PersonnelID = 0;
            mPersonnelInfoRecord.Name = PersonnelName;
            mPersonnelInfoRecord.CardList.Add(c);
            mPersonnelInfoRecord.Password = Password.ToString();
            // A fresh GUID is generated on every call, so two calls for the same record produce
            // different FaceID values.
            mPersonnelInfoRecord.FaceID = Guid.NewGuid().ToString();
            return mPersonnelInfoRecord;
        }
        #endregion
    }

    /// <summary>
    /// Wraps a tree node with a head image and a check flag so that a list of chosen nodes can bind
    /// to it.
    /// </summary>
    public class SelectedNodeRecord:BaseNotifyPropertyChanged
    {

        #region 成员变量

        private ImageSource m_HeadPortrait;
        private BaseViewNode m_Node;
        private bool m_IsChecked;

        #endregion

        #region 属性

        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set
            {
                m_HeadPortrait = value;
                OnPropertyChanged("HeadPortrait");
            }
        }

        public BaseViewNode Node
        {
            get { return m_Node; }
            set
            {
                m_Node = value;
                OnPropertyChanged("Node");
            }
        }

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        #endregion
    }

    /// <summary>
    /// One exported card or event entry. Its State setter turns a raw result code into text
    /// according to the device type and the monitor type.
    /// </summary>
    public class ExportCardRecord : BaseNotifyPropertyChanged
    {
        #region 成员变量

        /// <summary>
        /// Shown in place of a missing name or card number; the CardNo setter also substitutes it
        /// for blank input.
        /// </summary>
        public const string DefaultTag = "——";
        private string m_Name = DefaultTag;
        private SexType m_Sex;
        private CredentialsType m_CredentialsType;
        private string m_CredentialsNum;
        private string m_Location;
        private string m_CardNo = DefaultTag;
        private DateTime m_CreateTime;
        private IdentityGUID m_DeviceGuid;
        private string m_DeviceLocation;
        private int m_State;
        private string m_StateDes;
        /// <summary>
        /// Starts as the same localized text that the State setter falls back to for undefined
        /// codes, and it stays that way unless Create finds the card.
        /// </summary>
        private string m_CTypeDes = LanguageManager.GetString(CommKey.Comm_Key2600);
        private MonitorType m_MonitorType;

        private string m_Department;

        private AccessSignType m_AccessSign;

        #endregion

        #region 属性


        /// <summary>
        /// Create looks up the department only when this is greater than zero.
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// Compared with Door.Tag to find the door child of the device; 255 is handled separately
        /// in Create.
        /// </summary>
        public int SDID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public SexType Sex
        {
            get { return m_Sex; }
            set
            {
                m_Sex = value;
                OnPropertyChanged("Sex");
                OnPropertyChanged("SexDes");
            }
        }
        public string SexDes
        {
            get {
                // A blank or null name gives empty sex text, so rows without a person show no sex.
                // The default DefaultTag name still shows the localized sex.
                if (string.IsNullOrWhiteSpace(Name))
                    return String.Empty;

                return LanguageManager.GetString(Sex); }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        public CredentialsType CredentialsType
        {
            get { return m_CredentialsType; }
            set
            {
                m_CredentialsType = value;
                OnPropertyChanged("CredentialsType");
                OnPropertyChanged("CredentialsTypeDes");
            }
        }
        public string CredentialsTypeDes
        {
            get { return LanguageManager.GetString(CredentialsType); }
        }
        /// <summary>
        /// 证件号码
        /// </summary>
        public string CredentialsNum
        {
            get { return m_CredentialsNum; }
            set
            {
                m_CredentialsNum = value;
                OnPropertyChanged("CredentialsNum");
            }
        }
        /// <summary>
        /// 位置信息
        /// </summary>
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                OnPropertyChanged("Location");
            }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set
            {
                // Null, empty or whitespace-only input is stored as DefaultTag, so the getter
                // never returns a blank value.
                m_CardNo = string.IsNullOrWhiteSpace(value)?DefaultTag:value;
                OnPropertyChanged("CardNo");
            }
        }
        /// <summary>
        /// 日期时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                OnPropertyChanged("CreateTimeDes");
            }
        }
        public string CreateTimeDes
        {
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public IdentityGUID DeviceGuid
        {
            get { return m_DeviceGuid; }
            set
            {
                m_DeviceGuid = value;
                OnPropertyChanged("DeviceGuid");
            }
        }

        /// <summary>
        /// 设备位置
        /// </summary>
        public string DeviceLocation
        {
            get { return m_DeviceLocation; }
            set
            {
                m_DeviceLocation = value;
                OnPropertyChanged("DeviceLocation");
            }
        }

        /// <summary>
        /// 刷卡结果值
        /// </summary>
        public int State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                // The text depends on DeviceGuid, and for some devices on MonitorType, when State
                // is assigned. Both must be set first, because later changes to them do not redo
                // this mapping. An empty DeviceGuid leaves StateDes unchanged.
                if (DeviceGuid != IdentityGUID.Empty)
                {
                    // For DK402 and DK808 devices the code is cast straight to the Mellatro
                    // StateType without a range check; the S7 branch below does the same with the
                    // S7 StateType.
                    if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.DK402) || BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.DK808))
                    {
                        StateDes = LanguageManager.GetString((Mellatro.Struct.StateType)State);
                    }
                    else if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.S7/*S7消费机*/))
                    {
                        StateDes = LanguageManager.GetString((S7.Struct.StateType)State);
                    }
                    else if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.BHCommDevice) || BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.BHCommDevice))//8000
                    {
                        // Each monitor type uses its own enum, and undefined codes get the
                        // fallback text. Monitor types not listed leave StateDes as it was.
                        switch (MonitorType)
                        {
                            case MonitorType.Device:
                                if (Enum.IsDefined(typeof(ReadCardRecordState), State))
                                {
                                    StateDes = LanguageManager.GetString((ReadCardRecordState)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.Alarm:
                                if (Enum.IsDefined(typeof(RecordAlarmFormatType), State))
                                {
                                    StateDes = LanguageManager.GetString((RecordAlarmFormatType)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.Software:
                                if (Enum.IsDefined(typeof(SoftwareOperatorRecordType), State))
                                {
                                    StateDes = LanguageManager.GetString((SoftwareOperatorRecordType)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.System:
                                if (Enum.IsDefined(typeof(RecordSystemFormatType), State))
                                {
                                    StateDes = LanguageManager.GetString((RecordSystemFormatType)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.DoorSensor:
                                if (Enum.IsDefined(typeof(RecordDoorSensorType), State))
                                {
                                    StateDes = LanguageManager.GetString((RecordDoorSensorType)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.OutDoorSwitch:
                                if (Enum.IsDefined(typeof(RecordGoOutDoorSwitchType), State))
                                {
                                    StateDes = LanguageManager.GetString((RecordGoOutDoorSwitchType)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                        }
                    }
                    else if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.F390CommDevice))
                    {
                        // Codes for F390 devices are read as verify modes, with the fallback text
                        // for codes that are not defined.
                        if (Enum.IsDefined(typeof(F370_390.SDK.VerifyMode), State))
                        {
                            StateDes = LanguageManager.GetString((F370_390.SDK.VerifyMode)State);
                        }
                        else
                        {
                            StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                        }
                    }
                    else if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.F398CommDevice))//F398 下位机
                    {
                        if (Enum.IsDefined(typeof(OpenDoorValid), State))
                        {
                            StateDes = LanguageManager.GetString((OpenDoorValid)State);
                        }
                        else
                        {
                            StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                        }
                    }
                    else if (BaseObject.IsSubclassOf(DeviceGuid.TypeID, ObjectType.F396Device))//396下位机
                    {
                        // The Device, Software and Alarm monitor types all use VerifyMode396; any
                        // other monitor type leaves StateDes unchanged.
                        switch (MonitorType)
                        {
                            case MonitorType.Device:
                                if (Enum.IsDefined(typeof(VerifyMode396), State))
                                {
                                    StateDes = LanguageManager.GetString((VerifyMode396)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.Software:
                                if (Enum.IsDefined(typeof(VerifyMode396), State))
                                {
                                    StateDes = LanguageManager.GetString((VerifyMode396)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                            case MonitorType.Alarm:
                                if (Enum.IsDefined(typeof(VerifyMode396), State))
                                {
                                    StateDes = LanguageManager.GetString((VerifyMode396)State);
                                }
                                else
                                {
                                    StateDes = LanguageManager.GetString(CommKey.Comm_Key2600);
                                }
                                break;
                        }
                    }
                }
                // Only State is notified here; StateDes raises its own notification when its
                // setter runs above.
                OnPropertyChanged("State");
            }
        }
        /// <summary>
        /// 刷卡结果描述
        /// </summary>
        public string StateDes
        {
            get { return m_StateDes; }
            set
            {
                m_StateDes = value;
                OnPropertyChanged("StateDes");
            }
        }
        /// <summary>
        /// 监控类型
        /// </summary>
        public MonitorType MonitorType
        {
            get
            {
                return m_MonitorType;
            }
            set
            {
                m_MonitorType = value;
                OnPropertyChanged("MonitorType");
                OnPropertyChanged("MonitorTypeDes");
            }
        }
        /// <summary>
        /// 监控类型描述
        /// </summary>
        public string MonitorTypeDes
        {
            get
            {
                return LanguageManager.GetString(MonitorType);
            }
        }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get { return m_Department; }
            set
            {
                m_Department = value;
                OnPropertyChanged("Department");
            }
        }
        /// <summary>
        /// 身份类型
        /// </summary>
        public AccessSignType AccessSign {
            get { return m_AccessSign; }
            set
            {
                m_AccessSign = value;
                OnPropertyChanged("AccessSign");
                OnPropertyChanged("AccessSignTypeDes");
            }
        }
        public string AccessSignTypeDes {
            get { return LanguageManager.GetString(AccessSign); }
        }
        /// <summary>
        /// 卡片类型描述
        /// </summary>
        public string CTypeDes
        {
            get { return m_CTypeDes; }
            set
            {
                m_CTypeDes = value;
                OnPropertyChanged("CTypeDes");
            }
        }
        #endregion

        #region 方法

        public static ExportCardRecord Create(DataRow row)
        {
            // A null row gives null instead of an empty record. A missing column throws from the
            // DataRow indexer.
            if (row == null) return null;
            var record = new ExportCardRecord();
            record.Name = DBHelper.GetData<string>(row["Name"]);
            record.CredentialsNum = DBHelper.GetData<string>(row["CredentialsNum"]);
            record.DeviceLocation = DBHelper.GetData<string>(row["DevLocation"]);
            record.SDID = DBHelper.GetData<int>(row["SDID"]);
            record.CreateTime = DBHelper.GetData<DateTime>(row["CreateDateTime"]);
            // MonitorType and DeviceGuid are assigned before State because the State setter reads
            // both to choose the description.
            record.MonitorType = DBHelper.GetData<MonitorType>(row["MonitorType"]);
            record.AccessSign = DBHelper.GetData<AccessSignType>(row["AccessSign"]);//身份类型
            record.Sex = DBHelper.GetData<SexType>(row["Sex"]);
            record.PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]);
            record.CardNo = DBHelper.GetData<string>(row["CardNo"]);
            int deviceID = DBHelper.GetData<int>(row["DeviceID"]);
            ObjectType deviceTyeID = DBHelper.GetData<ObjectType>(row["DeviceTypeID"]);
            record.DeviceGuid = new IdentityGUID(deviceTyeID, deviceID, 0);
            record.State = DBHelper.GetData<int>(row["State"]);

            // The device node is looked up once and used below for the door location.
            BaseViewNode mDeviceNode = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
            // The department is the name of the nearest Organize ancestor in the personnel tree.
            // It stays null if the person has no node, and it is empty text if the node has no
            // such ancestor.
            if (record.PersonnelID > 0)
            {
                BaseViewNode mPersonnelNode = PersonnelTreeHelper.Single.GetNode(record.PersonnelID);
                if (mPersonnelNode != null)
                {
                    var mOwner = mPersonnelNode.FindParent(ObjectType.Organize, true);
                    record.Department = mOwner != null ? mOwner.NodeName : string.Empty;
                }
            }
            if (mDeviceNode != null)
            {
                if (mDeviceNode.Items != null && mDeviceNode.Items.Count > 0)
                {
                    var doors = mDeviceNode.Items.ToList();
                    // Picks the first child of the device that is a Door subclass and whose Tag
                    // equals the record's SDID. The "as Door" cast follows the type check.
                    var doorNode = doors.Find(c => BaseObject.IsSubclassOf(c.ObjectInfo.ObjectType, ObjectType.Door) && (c.ObjectInfo as Door).Tag == record.SDID);
                    if (doorNode != null)
                    {
                        var location = doorNode.Location;
                        // Empty segments are dropped, so "/A/B/C/D" splits into A, B, C and D.
                        // Because there are more than two parts, the result keeps the parts from
                        // the third on, giving "C/D".
                        var lstLocation = location.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                        if (lstLocation.Length > 2)
                        {
                            string strLocation = string.Empty;
                            for (int i = 2; i < lstLocation.Length; i++)
                            {
                                strLocation += string.Format("{0}/", lstLocation[i]);
                            }
                            // Removes the trailing slash added by the loop, so "C/D/" becomes
                            // "C/D".
                            strLocation = strLocation.Substring(0, strLocation.Length - 1);
                            record.DeviceLocation = strLocation;
                        }
                        else
                        {
                            // With two or fewer segments, the door's full location is kept
                            // unchanged.
                            record.DeviceLocation = doorNode.Location;
                        }
                    }
                    // This runs after the door lookup, so the device's own location replaces any
                    // door location for this SDID. It only runs when the device node has children.
                    if (record.SDID == 255)//如果是区域控制器，那么取区域名称
                    {
                        record.DeviceLocation = mDeviceNode.Location;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(record.CardNo))
            {
                // The card's integer CardType is converted to the CardType enum for its localized
                // name; if no card is found, CTypeDes keeps its default text.
                BaseViewNode mCard = CardHelper.Single.GetCardInfo(record.CardNo);
                if (mCard != null)
                {
                    record.CTypeDes = LanguageManager.GetString((CardType)(mCard.ObjectInfo as Card).CardType);
                }
            }
            // Fields not resolved above keep their row values or defaults; DeviceLocation, for
            // example, stays as the row's DevLocation value.
            return record;
        }

        #endregion
    }
}
