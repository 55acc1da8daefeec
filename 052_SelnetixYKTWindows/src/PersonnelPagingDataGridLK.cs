/*
 * Holds one person's details as a change-notifying record for data binding, together with a paging
 * data grid that loads, filters and shows lists of such records. QueryPersonnelAction collects
 * personnel nodes from the tree's focused node. It turns each one into a record through
 * ConvertToPersonnelInfo, stores them in CacheList and calls Refresh. A search runs
 * GetIncludeList, which copies the cached records that match the selected filter field into
 * IncludeList before Refresh is called. Text properties ending in Des, and Department, are
 * computed on every read, so the setters of their source values raise change events for them as
 * well.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 高拍仪人员信息记录类
    /// </summary>
    public class LKPersonnelInfoRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Stays null unless ConvertToPersonnelInfo finds a card bound to this person.
        /// </summary>
        private string m_CardNo = null;
        /// <summary>
        /// 编号
        /// </summary>
        public int ServiceID { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get
            { return this.m_CardNo; }
            set
            {
                this.m_CardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        private int m_ID = 0;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            { return this.m_ID; }
            set
            {
                // Department is resolved from ID and ServiceID on each read, so changing ID also
                // signals that Department may have changed.
                this.m_ID = value;
                this.OnPropertyChanged("ID");
                OnPropertyChanged("Department");
            }
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public ObjectType ObjectType { get; set; }

        private ImageSource m_HeadPortrait = null;
        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get
            { return this.m_HeadPortrait; }
            set
            {
                this.m_HeadPortrait = value;
                OnPropertyChanged("HeadPortrait");
            }
        }

        private string m_Name = null;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get
            { return this.m_Name; }
            set
            {
                this.m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private SexType m_SexType;
        /// <summary>
        /// 性别
        /// </summary>
        public SexType SexType
        {
            get
            { return this.m_SexType; }
            set
            {
                this.m_SexType = value;
                OnPropertyChanged("SexType");
                // SexTypeDes has no backing field, so raising its name here is what makes a bound
                // view re-read the localized text; the other Des properties rely on the same
                // pattern.
                OnPropertyChanged("SexTypeDes");
            }
        }

        /// <summary>
        /// 性别语言字符
        /// </summary>
        public string SexTypeDes
        {
            // Converts the enum value to display text through the language manager each time it is
            // read.
            get
            { return LanguageManager.GetString(this.SexType); }
        }

        private string m_PhoneNumber = null;
        /// <summary>
        /// 联系方式
        /// </summary>
        public string PhoneNumber
        {
            get
            { return this.m_PhoneNumber; }
            set
            {
                this.m_PhoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        private CredentialsType m_CredentialsType;
        /// <summary>
        /// 证件类型
        /// </summary>
        public CredentialsType CredentialsType
        {
            get
            { return this.m_CredentialsType; }
            set
            {
                this.m_CredentialsType = value;
                OnPropertyChanged("CredentialsType");
                OnPropertyChanged("CredentialsTypeDes");
            }
        }

        /// <summary>
        /// 证件类型语言字符
        /// </summary>
        public string CredentialsTypeDes
        {
            get
            { return LanguageManager.GetString(this.CredentialsType); }
        }

        private string m_CredentialsNum = null;
        /// <summary>
        /// 证件号码
        /// </summary>
        public string CredentialsNum
        {
            get
            { return this.m_CredentialsNum; }
            set
            {
                this.m_CredentialsNum = value;
                OnPropertyChanged("CredentialsNum");
            }
        }

        private string m_Location = null;
        /// <summary>
        /// 家庭地址
        /// </summary>
        public string Location
        {
            get
            { return this.m_Location; }
            set
            {
                this.m_Location = value;
                OnPropertyChanged("Location");
            }
        }

        private string m_Email = null;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get
            { return this.m_Email; }
            set
            {
                this.m_Email = value;
                OnPropertyChanged("Email");
            }
        }

        private DateTime m_Birthday;
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime Birthday
        {
            get
            { return this.m_Birthday; }
            set
            {
                this.m_Birthday = value;
                OnPropertyChanged("Birthday");
                OnPropertyChanged("BirthdayDes");
            }
        }

        /// <summary>
        /// 出生日期描述
        /// </summary>
        public string BirthdayDes
        {
            // An unset date formats as the default DateTime, giving "0001-01-01 00:00:00".
            get
            { return this.Birthday.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private int m_Nationality = 0;
        /// <summary>
        /// 国籍
        /// </summary>
        public int Nationality
        {
            get
            { return this.m_Nationality; }
            set
            {
                // Zero or negative values are ignored entirely: no event is raised, the stored
                // nationality is kept and NativePlaceList is not rebuilt.
                if (value <= 0)
                    return;

                this.m_Nationality = value;
                OnPropertyChanged("Nationality");
                OnPropertyChanged("NationalityDes");

                // The old native-place options and selection are dropped first, so entries from
                // the previous nationality never survive the switch.
                this.NativePlaceList.Clear();
                this.NativePlace = 0;
                // With an empty NationalityList, no lookup happens and NativePlace stays 0 with an
                // empty list.
                if (this.NationalityList != null && this.NationalityList.Count > 0)
                {
                    // The value must be a key in NationalityList; First throws
                    // InvalidOperationException when no key matches.
                    var curNationality = this.NationalityList.First(c => c.Key == value);
                    if (curNationality.Value != null && curNationality.Value.Items != null && curNationality.Value.Items.Count > 0)
                    {
                        // Keyed by each item's ID, so duplicate IDs among Items make ToDictionary
                        // throw ArgumentException; enumerating the dictionary yields the same pair
                        // type that NativePlaceList holds.
                        var dic = curNationality.Value.Items.ToDictionary(c => c.ID, c => c);
                        foreach (var item in dic)
                        {
                            this.NativePlaceList.Add(item);
                        }
                        // The first enumerated entry becomes the default native place, so any
                        // NativePlace assigned before Nationality is overwritten.
                        this.NativePlace = this.NativePlaceList.First().Key;
                    }
                }

                // Raised after the rebuild is complete, so bindings re-read the full list and the
                // chosen value together.
                OnPropertyChanged("NativePlaceList");
                OnPropertyChanged("NativePlace");
            }
        }

        /// <summary>
        /// 国籍描述
        /// </summary>
        public string NationalityDes
        {
            get
            {
                // Looks up the location text for the stored nationality code on every read.
                return LocationHelper.Single.GetString(this.Nationality);
            }
        }

        private int m_NativePlace = 0;
        /// <summary>
        /// 籍贯
        /// </summary>
        public int NativePlace
        {
            get
            { return this.m_NativePlace; }
            set
            {
                this.m_NativePlace = value;
                OnPropertyChanged("NativePlace");
                OnPropertyChanged("NativePlaceDes");
            }
        }

        /// <summary>
        /// 籍贯描述
        /// </summary>
        public string NativePlaceDes
        {
            get
            {
                // Reads the backing field directly; the result is the same as going through
                // NativePlace.
                return LocationHelper.Single.GetString(this.m_NativePlace);
            }
        }

        private NationType m_Nation;
        /// <summary>
        /// 民族
        /// </summary>
        public NationType Nation
        {
            get
            { return this.m_Nation; }
            set
            {
                this.m_Nation = value;
                OnPropertyChanged("Nation");
            }
        }
        /// <summary>
        /// 民族语言字符
        /// </summary>
        public string NationDes
        {
            get
            { return LanguageManager.GetString(this.Nation); }
        }

        private PoliticalStatusType m_PoliticalStatus;
        /// <summary>
        /// 政治面貌
        /// </summary>
        public PoliticalStatusType PoliticalStatus
        {
            get
            { return this.m_PoliticalStatus; }
            set
            {
                this.m_PoliticalStatus = value;
                OnPropertyChanged("PoliticalStatus");
                OnPropertyChanged("PoliticalStatusDes");
            }
        }

        /// <summary>
        /// 政治面貌语言字符
        /// </summary>
        public string PoliticalStatusDes
        {
            get
            { return LanguageManager.GetString(this.PoliticalStatus); }
        }

        private HouseholdType m_Household;
        /// <summary>
        /// 户口类型
        /// </summary>
        public HouseholdType Household
        {
            get
            { return this.m_Household; }
            set
            {
                this.m_Household = value;
                OnPropertyChanged("Household");
                OnPropertyChanged("HouseholdDes");
            }
        }

        /// <summary>
        /// 户口类型语言字符
        /// </summary>
        public string HouseholdDes
        {
            get
            { return LanguageManager.GetString(this.Household); }
        }

        private string m_RegisteredResidence = null;
        /// <summary>
        /// 户口所在地
        /// </summary>
        public string RegisteredResidence
        {
            get
            { return this.m_RegisteredResidence; }
            set
            {
                this.m_RegisteredResidence = value;
                OnPropertyChanged("RegisteredResidence");
            }
        }

        private string m_IssuingAuthority = null;
        /// <summary>
        /// 证件签发机关
        /// </summary>
        public string IssuingAuthority
        {
            get
            { return this.m_IssuingAuthority; }
            set
            {
                this.m_IssuingAuthority = value;
                OnPropertyChanged("IssuingAuthority");
            }
        }

        private EducationType m_Education;
        /// <summary>
        /// 文化程度
        /// </summary>
        public EducationType Education
        {
            get
            { return this.m_Education; }
            set
            {
                this.m_Education = value;
                OnPropertyChanged("Education");
                OnPropertyChanged("EducationDes");
            }
        }
        /// <summary>
        /// 文化程度语言字符
        /// </summary>
        public string EducationDes
        {
            get
            { return LanguageManager.GetString(this.Education); }
        }

        private AcademicDegreeType m_AcademicDegree;
        /// <summary>
        /// 学位
        /// </summary>
        public AcademicDegreeType AcademicDegree
        {
            get
            { return this.m_AcademicDegree; }
            set
            {
                this.m_AcademicDegree = value;
                OnPropertyChanged("AcademicDegree");
                OnPropertyChanged("AcademicDegreeDes");
            }
        }
        /// <summary>
        /// 学位语言字符
        /// </summary>
        public string AcademicDegreeDes
        {
            get
            { return LanguageManager.GetString(this.AcademicDegree); }
        }

        private DateTime m_GraduateTime;
        /// <summary>
        /// 毕业时间
        /// </summary>
        public DateTime GraduateTime
        {
            get
            { return this.m_GraduateTime; }
            set
            {
                this.m_GraduateTime = value;
                OnPropertyChanged("GraduateTime");
                OnPropertyChanged("GraduateTimeDes");
            }
        }

        /// <summary>
        /// 毕业时间描述
        /// </summary>
        public string GraduateTimeDes
        {
            get
            { return this.GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private string m_GraduateSchool = null;
        /// <summary>
        /// 毕业院校
        /// </summary>
        public string GraduateSchool
        {
            get
            { return this.m_GraduateSchool; }
            set
            {
                this.m_GraduateSchool = value;
                OnPropertyChanged("GraduateSchool");
            }
        }

        private bool m_UseCardPwd = false;
        /// <summary>
        /// 启用卡密码
        /// </summary>
        public bool UseCardPwd
        {
            get
            { return this.m_UseCardPwd; }
            set
            {
                this.m_UseCardPwd = value;
                OnPropertyChanged("UseCardPwd");
            }
        }

        private bool m_UseAttendance = false;
        /// <summary>
        /// 启用考勤
        /// </summary>
        public bool UseAttendance
        {
            get
            { return this.m_UseAttendance; }
            set
            {
                this.m_UseAttendance = value;
                OnPropertyChanged("UseAttendance");
            }
        }

        private string m_Password = null;
        /// <summary>
        /// 卡密码
        /// </summary>
        public string Password
        {
            get
            { return this.m_Password; }
            set
            {
                this.m_Password = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// 考勤班次
        /// </summary>
        public int ClassesID { get; set; }

        private string m_Remark = null;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            { return this.m_Remark; }
            set
            {
                this.m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        /// <summary>
        /// Filled by Init with each attendance class key paired with its Name.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> m_AutoSchedualList = null;
        /// <summary>
        /// 班次列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AutoSchedualList
        {
            get
            { return this.m_AutoSchedualList; }
            set
            {
                this.m_AutoSchedualList = value;
                OnPropertyChanged("AutoSchedualList");
            }
        }

        /// <summary>
        /// Filled by Init from LocationHelper's nationality dictionary; the Nationality setter
        /// searches it for the chosen key.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, LocationInfo>> m_NationalityList = null;
        /// <summary>
        /// 国籍列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, LocationInfo>> NationalityList
        {
            get
            { return this.m_NationalityList; }
            set
            {
                this.m_NationalityList = value;
                OnPropertyChanged("NationalityList");
            }
        }

        /// <summary>
        /// Rebuilt in place each time Nationality is set to a positive value, from the Items of the
        /// matching nationality.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, LocationInfo>> m_NativePlaceList = null;
        /// <summary>
        /// 籍贯列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, LocationInfo>> NativePlaceList
        {
            get
            { return this.m_NativePlaceList; }
            set
            {
                this.m_NativePlaceList = value;
                OnPropertyChanged("NativePlaceList");
            }
        }

        /// <summary>
        /// 所属组
        /// </summary>
        public string Department
        {
            get
            {
                // Finds this person's tree node by both ID and ServiceID, so both must be set for
                // a non-empty result.
                var objNode = LKPersonnelTreeHelper.Single.GetNode(this.ID, this.ServiceID);
                if (objNode != null)
                {
                    // Walks up from the person's node to the nearest Group node and uses its name;
                    // an empty string is returned when either the node or the group is missing.
                    var department = objNode.FindParent(ObjectType.Group, true);
                    if (department == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return department.NodeName;
                    }
                }
                return string.Empty;
            }
        }

        private CardType m_CType;
        /// <summary>
        /// 卡类型
        /// </summary>
        public CardType CType
        {
            get { return m_CType; }
            set
            {
                m_CType = value;
                OnPropertyChanged("CType");
                OnPropertyChanged("CTypeDes");
            }
        }

        /// <summary>
        /// 卡类型描述
        /// </summary>
        public string CTypeDes
        {
            // Converts the card type to localized text; it stays at the enum default when no bound
            // card was found.
            get { return LanguageManager.GetString(CType); }
        }

        private DateTime m_CreateDateTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDateTime
        {
            get { return m_CreateDateTime; }
            set
            {
                m_CreateDateTime = value;
                OnPropertyChanged("CreateDateTime");
                OnPropertyChanged("CreateDateTimeDes");
            }
        }

        /// <summary>
        /// 创建时间描述
        /// </summary>
        public string CreateDateTimeDes
        {
            // Formats the creation time the same way as the other date descriptions.
            get { return this.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public LKPersonnelInfoRecord()
        {
            // Every new record takes its own copy of the attendance class and nationality lists at
            // construction time.
            Init();
        }

        private void Init()
        {
            // The lists must exist before any Nationality assignment, because that setter calls
            // Clear on NativePlaceList.
            NationalityList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();
            NativePlaceList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();
            AutoSchedualList = new ObservableCollection<KeyValuePair<int, string>>();

            // Each class is reduced to its key and Name, so later changes to class details are not
            // reflected in this record.
            var source = AttendanceClassesHelper.Single.ClassesDic;
            foreach (var item in source)
            {
                AutoSchedualList.Add(new KeyValuePair<int, string>(item.Key, item.Value.Name));
            }

            foreach (var item in LocationHelper.Single.NationlityDic)
            {
                NationalityList.Add(item);
            }
        }

        /// <summary>
        /// Maps the bindable record back to a new Personnel object. ServiceID, HeadPortrait, card
        /// data, ObjectType and CreateDateTime are not written to it.
        /// </summary>
        public Personnel ConvertToPersonnel() 
        {
            // The created object is cast with as, and the following assignments rely on
            // BaseObject.Create returning a Personnel for this type.
            var personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
            personnel.ID = this.ID;
            personnel.Name = this.Name;
            personnel.PhoneNumber = this.PhoneNumber;
            personnel.Sex = this.SexType;
            personnel.Email = this.Email;
            personnel.CredentialsType = this.CredentialsType;
            personnel.CredentialsNum = this.CredentialsNum;
            personnel.Nationality = this.Nationality;
            personnel.NativePlace = this.NativePlace;
            personnel.Nation = this.Nation;
            personnel.Birthday = this.Birthday;
            personnel.PoliticalStatus = this.PoliticalStatus;
            personnel.Household = this.Household;
            personnel.RegisteredResidence = this.RegisteredResidence;
            personnel.IssuingAuthority = this.IssuingAuthority;
            personnel.Education = this.Education;
            personnel.AcademicDegree = this.AcademicDegree;
            personnel.GraduateTime = this.GraduateTime;
            personnel.GraduateSchool = this.GraduateSchool;
            personnel.Location = this.Location;
            personnel.Remark = this.Remark;
            personnel.UseCardPwd = this.UseCardPwd;
            personnel.UseAttendance = this.UseAttendance;
            personnel.Password = this.Password;
            personnel.ClassesID = this.ClassesID;
            return personnel;
        }
    }

    /// <summary>
    /// 人员单表查询
    /// </summary>
    public class PersonnelPagingDataGridLK : BasePagingDataGridLK
    {
        public PersonnelPagingDataGridLK()
        {
            // Turns on filtering and per-row tooltips for this grid.
            this.UseFilter = true;
            this.DisplayToolTip = true;
            // A single PersonnelControl is shared by the whole grid; OnMouseEnterRow swaps the
            // record it shows rather than creating a new tooltip for each row.
            this.CurrentToolTip = new PersonnelControl();
            this.ToolTip = this.CurrentToolTip;
        }

        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                // A new list is built on every read. Each DBField string must match a case in
                // GetIncludeList, or that filter never matches anything.
                ObservableCollection<FilterItem> result = new ObservableCollection<FilterItem>();
                result.Add(new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text));

                //性别
                var sexType = new FilterItem("SexType", LanguageManager.GetString(CommKey.Comm_Key89), FilterType.Enum);
                // Enum options are stored with int keys so they can be compared directly with
                // SelectedEnum when filtering.
                ObservableCollection<KeyValuePair<SexType, string>> sexTypeFill = CommHelper.Fill<SexType>();
                foreach (var item in sexTypeFill)
                {
                    sexType.EnumList.Add(new KeyValuePair<int, string>((int)item.Key, item.Value));
                }
                result.Add(sexType);

                result.Add(new FilterItem("CredentialsNum", LanguageManager.GetString(CommKey.Comm_Key92), FilterType.Text));
                result.Add(new FilterItem("PhoneNumber", LanguageManager.GetString(CommKey.Comm_Key1844), FilterType.Text));
                result.Add(new FilterItem("Location", "家庭住址", FilterType.Text));
                // A time filter on the creation time, checked against StartTime and EndTime in
                // GetIncludeList.
                result.Add(new FilterItem("CreateDateTime", LanguageManager.GetString(CommKey.Comm_Key862), FilterType.Time));
                return result;
            }
        }

        public override void OnSearchClick()
        {
            // Filtering runs first so that IncludeList is current when Refresh is called.
            this.GetIncludeList();
            Refresh(null);
        }

        /// <summary>
        /// 当前ToolTip
        /// </summary>
        public PersonnelControl CurrentToolTip { get; set; }
        protected override void OnMouseEnterRow(DataGridRow row)
        {
            try
            { 
                // Rows whose ToolTip is not a ToolTip, or whose item is not a personnel record,
                // are skipped.
                var toolTip = row.ToolTip as ToolTip;
                if (toolTip == null)
                    return;

                var info = row.Item as LKPersonnelInfoRecord;
                if (info == null)
                    return;

                // The default 200x200 head icon is stored on the record itself, so it is loaded
                // once per record and then kept for later hovers.
                if (info.HeadPortrait == null)
                {
                    info.HeadPortrait = ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as ImageSource;
                }
                // Points the shared tooltip control at the record under the mouse.
                this.CurrentToolTip.CurrentRecord = info;
            }
            catch (Exception)
            {
            }
        }

        public void GetIncludeList()
        {
            // IncludeList is always replaced with an empty list, so with no cache or no selected
            // filter field the result is empty.
            base.IncludeList = new List<BaseNotifyPropertyChanged>();
            if (this.CacheList != null && this.SelectedFilterField != null)
            {
                switch (this.SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        this.CacheList.ForEach(c =>
                        {
                            // Each cached item is cast to the personnel record type before its
                            // fields are read.
                            var record = c as LKPersonnelInfoRecord;
                            bool isMatch = false;
                            // A blank or whitespace-only search text matches nothing. Otherwise
                            // Contains is case-sensitive and ordinal: "ab" matches "xaby" but not
                            // "XABY".
                            if (!string.IsNullOrWhiteSpace(this.SearchText))
                            {
                                // A text DBField without a case here leaves isMatch false, so it
                                // filters out every record.
                                switch (this.SelectedFilterField.DBField)
                                {
                                    case "Name":
                                        isMatch = record.Name != null && record.Name.Contains(this.SearchText);
                                        break;
                                    case "CredentialsNum":
                                        isMatch = record.CredentialsNum != null && record.CredentialsNum.Contains(this.SearchText);
                                        break;
                                    case "PhoneNumber":
                                        isMatch = record.PhoneNumber != null && record.PhoneNumber.Contains(this.SearchText);
                                        break;
                                    case "Location":
                                        isMatch = record.Location != null && record.Location.Contains(this.SearchText);
                                        break;
                                }

                                if (isMatch) this.IncludeList.Add(record);
                            }
                        });
                        break;
                    case FilterType.Enum:
                        this.CacheList.ForEach(c =>
                        {
                            var record = c as LKPersonnelInfoRecord;
                            // SexType is the only enum field handled; any other enum field yields
                            // an empty result.
                            switch (this.SelectedFilterField.DBField)
                            {
                                case "SexType":
                                    // Compares the enum's int value with SelectedEnum, matching
                                    // the int keys built in FilterFieldList.
                                    if ((int)record.SexType == this.SelectedEnum)
                                    {
                                        this.IncludeList.Add(record);
                                    }
                                    break;
                            }
                        });
                        break;
                    case FilterType.Time:
                        this.CacheList.ForEach(c =>
                        {
                            var record = c as LKPersonnelInfoRecord;
                            // Both bounds are inclusive, so a record created exactly at EndTime is
                            // kept.
                            if (record.CreateDateTime >= this.StartTime && record.CreateDateTime <= this.EndTime)
                            {
                                this.IncludeList.Add(record);
                            }
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// 高拍仪查询人员
        /// </summary>
        /// <param name="node"></param>
        public void QueryPersonnelAction(BaseViewNode node)
        {
            // A null node returns early and leaves the existing lists untouched; otherwise the
            // query is driven by the tree's focused node.
            if (node == null)
                return;

            Init();
            // Fresh lists replace the old ones, so each query discards the previous results
            // instead of adding to them.
            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.IncludeList = new List<BaseNotifyPropertyChanged>();
            this.RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

            var curNode = LKPersonnelTreeHelper.Single.TreeView.FocusNode;
            // A focused node that carries its own positive ServiceID is searched directly for
            // Personnel-type nodes beneath it.
            if (curNode.ObjectInfo.ServiceID > 0)
            {
                List<BaseViewNode> nodeList = LKPersonnelTreeHelper.Single.GetSpecifyTypeNodes(curNode, ObjectType.Personnel);
                nodeList.ForEach(c =>
                {
                    LKPersonnelInfoRecord personnelRecord = ConvertToPersonnelInfo(c);
                    this.CacheList.Add(personnelRecord);
                });
            }
            else
            {
                // Otherwise every positive ServiceID found while walking the focused node's
                // subtree is collected. The set removes duplicates, so nodes with ServiceIDs 5, 5
                // and 7 give {5, 7} and one lookup covering both.
                HashSet<int> serviceIDList = new HashSet<int>();
                curNode?.Foreach(curNode, getNode =>
                {
                    if (getNode.ObjectInfo.ServiceID > 0)
                    {
                        serviceIDList.Add(getNode.ObjectInfo.ServiceID);
                    }
                });

                // When no positive ServiceID is found, the cache stays empty, but Refresh below
                // still runs.
                if (serviceIDList.Count > 0)
                {
                    List<BaseViewNode> serviceIDNodeList = LKPersonnelTreeHelper.Single.GetSpecifyTypeNodes(serviceIDList, ObjectType.Personnel);

                    serviceIDNodeList.ForEach(c =>
                    {
                        LKPersonnelInfoRecord personnelRecord = ConvertToPersonnelInfo(c);
                        this.CacheList.Add(personnelRecord);
                    });
                }
            }
            Refresh(null);
        }

        /// <summary>
        /// 转换为人员信息
        /// </summary>
        /// <param name="node">节点</param>
        /// <returns></returns>
        public static LKPersonnelInfoRecord ConvertToPersonnelInfo(BaseViewNode node)
        {
            // Returns null for a null node instead of a record.
            LKPersonnelInfoRecord personnelRecord = null;
            if (node != null)
            {
                personnelRecord = new LKPersonnelInfoRecord();
                // ID, ObjectType and Name come from node.Data, while the remaining fields come
                // from the Personnel stored in ObjectInfo.
                var personnel = node.ObjectInfo as Personnel;
                personnelRecord.ID = node.Data.ID;
                personnelRecord.ObjectType = (ObjectType)node.Data.TypeID;
                personnelRecord.Name = node.Data.NodeName;
                personnelRecord.PhoneNumber = personnel.PhoneNumber;
                personnelRecord.SexType = personnel.Sex;
                personnelRecord.Email = personnel.Email;
                personnelRecord.CredentialsType = personnel.CredentialsType;
                personnelRecord.CredentialsNum = personnel.CredentialsNum;
                // Assigning Nationality rebuilds NativePlaceList and resets NativePlace; a value
                // of 0 or less is ignored by that setter.
                personnelRecord.Nationality = personnel.Nationality;
                // This must follow Nationality: that setter overwrites NativePlace with its first
                // native-place entry, so an earlier assignment would be lost.
                personnelRecord.NativePlace = personnel.NativePlace;
                personnelRecord.Nation = personnel.Nation;
                personnelRecord.Birthday = personnel.Birthday;
                personnelRecord.PoliticalStatus = personnel.PoliticalStatus;
                personnelRecord.Household = personnel.Household;
                personnelRecord.RegisteredResidence = personnel.RegisteredResidence;
                personnelRecord.IssuingAuthority = personnel.IssuingAuthority;
                personnelRecord.Education = personnel.Education;
                personnelRecord.AcademicDegree = personnel.AcademicDegree;
                personnelRecord.GraduateTime = personnel.GraduateTime;
                personnelRecord.GraduateSchool = personnel.GraduateSchool;
                personnelRecord.Location = personnel.Location;
                personnelRecord.Remark = personnel.Remark;

                // The portrait is set only when the buffer decodes to an image; otherwise it stays
                // null and OnMouseEnterRow supplies the default icon.
                var image = Selnetix.Comm.Helper.ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                if (image != null)
                {
                    personnelRecord.HeadPortrait = image;
                }
                personnelRecord.UseCardPwd = personnel.UseCardPwd;
                personnelRecord.UseAttendance = personnel.UseAttendance;
                personnelRecord.Password = personnel.Password;
                personnelRecord.ClassesID = personnel.ClassesID;
                // ServiceID is needed together with ID for the card lookup below and for
                // Department.
                personnelRecord.ServiceID = personnel.ServiceID;
                personnelRecord.CreateDateTime = personnel.CreateDateTime;

                // The bound card is looked up by person ID and service ID; when none is found,
                // CType keeps its enum default and CardNo stays null.
                var card = LKCardHelper.Single.GetBindingCardInfo(personnelRecord.ID, personnel.ServiceID);
                if (card != null)
                {
                    personnelRecord.CType = (CardType)card.CardType;
                    personnelRecord.CardNo = card.CardNo;
                }
            }
            return personnelRecord;
        }
    }
}
