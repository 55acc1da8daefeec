/*
 * Holds one personnel record as a bindable object: each setter stores the value and raises change
 * notifications, both for itself and for the display properties derived from it.
 * ConvertToPersonnelInfo builds a record from a tree node's Personnel object plus its bound cards,
 * and ConvertToPersonnel copies the editable fields back into a new Personnel. The choice lists
 * used by the editor are built once in static fields, and Init points every instance at those same
 * collections. Setting Nationality refills the shared native place list and picks a default native
 * place, so the order of those two assignments matters. Department, TextBrush and the *Des
 * properties are recomputed on each read.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.S7.Struct;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// Every setter passes the property name to OnPropertyChanged as a string literal, so renaming
    /// a property also means updating those strings, or bindings stop refreshing.
    /// </summary>
    public class PersonnelInfoRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Nationality choices keyed by location ID. The static constructor fills this once, and
        /// all instances share this one collection.
        /// </summary>
        private static ObservableCollection<KeyValuePair<int, LocationInfo>> single_NationalityList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();

        /// <summary>
        /// Native place choices. This starts empty and is cleared and refilled by the Nationality
        /// setter of whichever instance changes nationality, because every instance refers to this
        /// same collection.
        /// </summary>
        private static ObservableCollection<KeyValuePair<int, LocationInfo>> single_NativePlaceList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();


        /// <summary>
        /// Attendance class choices as ID to name pairs, filled in the static constructor from the
        /// classes dictionary.
        /// </summary>
        private static ObservableCollection<KeyValuePair<int, string>> single_AutoSchedualList = new ObservableCollection<KeyValuePair<int, string>>();

        /// <summary>
        /// The enum-based lists are built by CommHelper.Fill when the type is first initialized.
        /// Static field initializers run before the static constructor body, so these already exist
        /// when it runs.
        /// </summary>
        private static ObservableCollection<KeyValuePair<SexType, string>> single_SexList = CommHelper.Fill<SexType>();

        private static ObservableCollection<KeyValuePair<CredentialsType, string>> single_CredentialsList = CommHelper.Fill<CredentialsType>();

        private static ObservableCollection<KeyValuePair<PoliticalStatusType, string>> single_PoliticalStatusList = CommHelper.Fill<PoliticalStatusType>();

        private static ObservableCollection<KeyValuePair<HouseholdType, string>> single_HouseholdList = CommHelper.Fill<HouseholdType>();

        private static ObservableCollection<KeyValuePair<EducationType, string>> single_EducationList = CommHelper.Fill<EducationType>();

        private static ObservableCollection<KeyValuePair<AcademicDegreeType, string>> single_AcademicDegreeList = CommHelper.Fill<AcademicDegreeType>();

        private static ObservableCollection<KeyValuePair<NationType, string>> single_NationList = CommHelper.Fill<NationType>();


        /// <summary>
        /// Runs once per process before the first use of the type. It copies what the helper
        /// dictionaries hold at that moment, so entries added to them later never reach these
        /// lists.
        /// </summary>
        static PersonnelInfoRecord()
        {
            Dictionary<int, AttendanceClasses> dic = AttendanceClassesHelper.Single.ClassesDic;

            foreach (var item in dic)
            {
                single_AutoSchedualList.Add(new KeyValuePair<int, string>(item.Key, item.Value.Name));
            }

            foreach (var item in LocationHelper.Single.NationlityDic)
            {
                single_NationalityList.Add(item);
            }
        }

        /// <summary>
        /// Every new record, including those made by ConvertToPersonnelInfo, starts with the shared
        /// lists and the defaults set in Init.
        /// </summary>
        public PersonnelInfoRecord()
        {
            Init();
        }

        /// <summary>
        /// 服务ID
        /// </summary>
        public int ServiceID { get; set; }

        /// <summary>
        /// Backing field for the work number, which also keys the tree lookup in Department and the
        /// card lookup in ConvertToPersonnelInfo.
        /// </summary>
        private int m_ID;
        /// <summary>
        /// 工号
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set
            {
                m_ID = value;

                OnPropertyChanged("ID");
                // Department has no backing field and is computed from ID, so a change of ID must
                // announce it as well.
                OnPropertyChanged("Department");
            }
        }

        /// <summary>
        /// No notification is raised. ConvertToPersonnelInfo fills this from node.Data.TypeID, and
        /// ConvertToPersonnel does not copy it.
        /// </summary>
        public ObjectType ObjectType { get; set; }

        private ImageSource m_HeadPortrait;

        public ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set
            {
                m_HeadPortrait = value;

                OnPropertyChanged("HeadPortrait");
            }
        }

        private string m_Name;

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

        private List<Card> m_CardNoList;

        /// <summary>
        /// Replacing the list raises a notification, but the list itself is a plain List, so adding
        /// or removing cards in place does not notify bindings.
        /// </summary>
        public List<Card> CardList
        {
            get { return m_CardNoList; }
            set
            {
                m_CardNoList = value;

                OnPropertyChanged("CardNoList");
            }
        }

        private SexType m_SexType;

        public SexType SexType
        {
            get { return m_SexType; }
            set
            {
                m_SexType = value;

                OnPropertyChanged("SexType");
                // SexTypeDes is derived from SexType, so it is announced together with it.
                OnPropertyChanged("SexTypeDes");
            }
        }

        public string SexTypeDes
        {
            // Looked up through LanguageManager on every read, so the text follows the current
            // language rather than a cached value.
            get { return LanguageManager.GetString(SexType); }
        }

        private string m_PhoneNumber;

        public string PhoneNumber
        {
            get { return m_PhoneNumber; }
            set
            {
                m_PhoneNumber = value;

                OnPropertyChanged("PhoneNumber");
            }
        }

        private CredentialsType m_CredentialsType;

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
            // Same on-read localization as SexTypeDes, but for the credentials type.
            get { return LanguageManager.GetString(CredentialsType); }
        }

        private string m_CredentialsNum;

        public string CredentialsNum
        {
            get { return m_CredentialsNum; }
            set
            {
                m_CredentialsNum = value;

                OnPropertyChanged("CredentialsNum");
            }
        }

        private string m_Location;

        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;

                OnPropertyChanged("Location");
            }
        }

        private string m_Email;

        public string Email
        {
            get { return m_Email; }
            set
            {
                m_Email = value;

                OnPropertyChanged("Email");
            }
        }

        private DateTime m_Birthday;

        public DateTime Birthday
        {
            get { return m_Birthday; }
            set
            {
                m_Birthday = value;

                OnPropertyChanged("Birthday");
                // BirthdayDes is derived from Birthday and is announced together with it.
                OnPropertyChanged("BirthdayDes");
            }
        }

        public string BirthdayDes
        {
            // Date only. For example, 7 March 1990 becomes "1990-03-07", and an unset birthday
            // (DateTime default) shows "0001-01-01".
            get { return Birthday.ToString("yyyy-MM-dd"); }
        }

        private int m_Nationality;

        /// <summary>
        /// Besides storing the value, the setter rebuilds the shared native place list from the
        /// selected nationality's child locations and resets NativePlace to the first of them.
        /// </summary>
        public int Nationality
        {
            get { return m_Nationality; }
            set
            {
                // Zero and negative IDs are ignored entirely: the old nationality, NativePlace and
                // NativePlaceList all stay as they were, and no notification is raised.
                if (value <= 0)
                {
                    return;
                }

                m_Nationality = value;

                OnPropertyChanged("Nationality");
                OnPropertyChanged("NationalityDes");

                // The list is cleared and NativePlace set to 0 first. If the nationality has no
                // child items, the record ends with an empty list and NativePlace 0.
                NativePlaceList.Clear();
                NativePlace = 0;

                if (NationalityList != null && NationalityList.Count > 0)
                {
                    // First throws InvalidOperationException when no entry in NationalityList has
                    // this key, so the value must be an ID that exists in the nationality
                    // dictionary.
                    var items = (from c in NationalityList where c.Key == value select c).First();

                    if (items.Value != null && items.Value.Items != null && items.Value.Items.Count > 0)
                    {
                        // Keyed by each child's ID, so two children with the same ID throw
                        // ArgumentException. Enumerating the dictionary yields the KeyValuePair
                        // type the list holds.
                        var tempItems = items.Value.Items.ToDictionary(c => c.ID, c => c);

                        foreach (var temp in tempItems)
                        {
                            NativePlaceList.Add(temp);
                        }

                        // For example, with nationality 5 whose children have IDs 51 and 52, the
                        // list becomes [51, 52] and NativePlace becomes 51. A caller that wants 52
                        // must set NativePlace after Nationality.
                        NativePlace = (from c in NativePlaceList select c.Key).First();
                    }
                }

                // Raised after the list is rebuilt and the default chosen, so bindings read the
                // final state.
                OnPropertyChanged("NativePlaceList");
                OnPropertyChanged("NativePlace");
            }
        }

        public string NationalityDes
        {
            get
            {
                // Resolved by location ID through LocationHelper on every read.
                return LocationHelper.Single.GetString(Nationality);
            }
        }

        private int m_NativePlace;

        public int NativePlace
        {
            get { return m_NativePlace; }
            set
            {
                m_NativePlace = value;

                OnPropertyChanged("NativePlace");
                OnPropertyChanged("NativePlaceDes");
            }
        }

        public string NativePlaceDes
        {
            get
            {
                // Reads the backing field directly. The native place text comes from the same
                // location lookup used for nationality.
                return LocationHelper.Single.GetString(m_NativePlace);
            }
        }

        private NationType m_Nation;

        public NationType Nation
        {
            get { return m_Nation; }
            set
            {
                m_Nation = value;

                OnPropertyChanged("Nation");
            }
        }

        public string NationDes
        {
            // Localized on read like the other *Des properties. The Nation setter does not
            // announce this property.
            get { return LanguageManager.GetString(Nation); }
        }

        private PoliticalStatusType m_PoliticalStatus;

        public PoliticalStatusType PoliticalStatus
        {
            get { return m_PoliticalStatus; }
            set
            {
                m_PoliticalStatus = value;

                OnPropertyChanged("PoliticalStatus");
            }
        }

        private HouseholdType m_Household;

        public HouseholdType Household
        {
            get { return m_Household; }
            set
            {
                m_Household = value;

                OnPropertyChanged("Household");
            }
        }

        private string m_RegisteredResidence;

        public string RegisteredResidence
        {
            get { return m_RegisteredResidence; }
            set
            {
                m_RegisteredResidence = value;

                OnPropertyChanged("RegisteredResidence");
            }
        }

        private string m_IssuingAuthority;

        public string IssuingAuthority
        {
            get { return m_IssuingAuthority; }
            set
            {
                m_IssuingAuthority = value;

                OnPropertyChanged("IssuingAuthority");
            }
        }

        private EducationType m_Education;

        public EducationType Education
        {
            get { return m_Education; }
            set
            {
                m_Education = value;

                OnPropertyChanged("Education");
            }
        }

        private AcademicDegreeType m_AcademicDegree;

        public AcademicDegreeType AcademicDegree
        {
            get { return m_AcademicDegree; }
            set
            {
                m_AcademicDegree = value;

                OnPropertyChanged("AcademicDegree");
            }
        }

        /// <summary>
        /// Defaults to the moment the record was constructed, until it is overwritten from a
        /// Personnel.
        /// </summary>
        private DateTime m_GraduateTime = DateTime.Now;

        public DateTime GraduateTime
        {
            get { return m_GraduateTime; }
            set
            {
                m_GraduateTime = value;

                OnPropertyChanged("GraduateTime");
                OnPropertyChanged("GraduateTimeDes");
            }
        }

        public string GraduateTimeDes
        {
            // Unlike BirthdayDes, this includes the time, for example "2015-06-30 00:00:00".
            get { return GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private string m_GraduateSchool;

        public string GraduateSchool
        {
            get { return m_GraduateSchool; }
            set
            {
                m_GraduateSchool = value;

                OnPropertyChanged("GraduateSchool");
            }
        }

        private bool m_UseCardPwd;

        public bool UseCardPwd
        {
            get { return m_UseCardPwd; }
            set
            {
                m_UseCardPwd = value;

                OnPropertyChanged("UseCardPwd");
            }
        }

        /// <summary>
        /// Attendance is on by default. Init does not change it, and ConvertToPersonnelInfo
        /// overwrites it from the source Personnel.
        /// </summary>
        private bool m_UseAttendance = true;

        public bool UseAttendance
        {
            get { return m_UseAttendance; }
            set
            {
                m_UseAttendance = value;

                OnPropertyChanged("UseAttendance");
            }
        }

        private string m_Password;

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
        /// Plain property with no notification. Init sets it to 1, and ConvertToPersonnelInfo
        /// replaces it with the stored value.
        /// </summary>
        public int ClassesID { get; set; }

        private string m_Remark;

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
        /// Selection flag used only on this object. Neither conversion method copies it.
        /// </summary>
        private bool m_IsChecked;

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;

                OnPropertyChanged("IsChecked");
            }
        }


        /// <summary>
        /// This and the other choice-list properties start out pointing at the shared static
        /// collections. A setter can give one instance its own list without affecting the others.
        /// </summary>
        private ObservableCollection<KeyValuePair<SexType, string>> m_SexList;

        public ObservableCollection<KeyValuePair<SexType, string>> SexList
        {
            get { return m_SexList; }
            set
            {
                m_SexList = value;

                OnPropertyChanged("SexList");
            }
        }

        private ObservableCollection<KeyValuePair<CredentialsType, string>> m_CredentialsList;

        public ObservableCollection<KeyValuePair<CredentialsType, string>> CredentialsList
        {
            get { return m_CredentialsList; }
            set
            {
                m_CredentialsList = value;

                OnPropertyChanged("CredentialsList");
            }
        }

        private ObservableCollection<KeyValuePair<PoliticalStatusType, string>> m_PoliticalStatusList;

        public ObservableCollection<KeyValuePair<PoliticalStatusType, string>> PoliticalStatusList
        {
            get { return m_PoliticalStatusList; }
            set
            {
                m_PoliticalStatusList = value;

                OnPropertyChanged("PoliticalStatusList");
            }
        }

        private ObservableCollection<KeyValuePair<HouseholdType, string>> m_HouseholdList;

        public ObservableCollection<KeyValuePair<HouseholdType, string>> HouseholdList
        {
            get { return m_HouseholdList; }
            set
            {
                m_HouseholdList = value;

                OnPropertyChanged("HouseholdList");
            }
        }

        private ObservableCollection<KeyValuePair<EducationType, string>> m_EducationList;

        public ObservableCollection<KeyValuePair<EducationType, string>> EducationList
        {
            get { return m_EducationList; }
            set
            {
                m_EducationList = value;

                OnPropertyChanged("EducationList");
            }
        }

        private ObservableCollection<KeyValuePair<AcademicDegreeType, string>> m_AcademicDegreeList;

        public ObservableCollection<KeyValuePair<AcademicDegreeType, string>> AcademicDegreeList
        {
            get { return m_AcademicDegreeList; }
            set
            {
                m_AcademicDegreeList = value;

                OnPropertyChanged("AcademicDegreeList");
            }
        }

        private ObservableCollection<KeyValuePair<NationType, string>> m_NationList;

        public ObservableCollection<KeyValuePair<NationType, string>> NationList
        {
            get { return m_NationList; }
            set
            {
                m_NationList = value;

                OnPropertyChanged("NationList");
            }
        }

        private ObservableCollection<KeyValuePair<int, string>> m_AutoSchedualList;

        public ObservableCollection<KeyValuePair<int, string>> AutoSchedualList
        {
            get { return m_AutoSchedualList; }
            set
            {
                m_AutoSchedualList = value;

                OnPropertyChanged("AutoSchedualList");
            }
        }

        private ObservableCollection<KeyValuePair<int, LocationInfo>> m_NationalityList;

        public ObservableCollection<KeyValuePair<int, LocationInfo>> NationalityList
        {
            get { return m_NationalityList; }
            set
            {
                m_NationalityList = value;

                OnPropertyChanged("NationalityList");
            }
        }


        private ObservableCollection<KeyValuePair<int, LocationInfo>> m_NativePlaceList;

        /// <summary>
        /// If an instance is given its own collection here, the Nationality setter clears and fills
        /// that collection instead of the shared one.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, LocationInfo>> NativePlaceList
        {
            get { return m_NativePlaceList; }
            set
            {
                m_NativePlaceList = value;

                OnPropertyChanged("NativePlaceList");
            }
        }

        /// <summary>
        /// Looks up this record's tree node by ID and returns the name of the Organize-type node
        /// that FindParent returns. It returns an empty string when either the node or that parent
        /// is missing.
        /// </summary>
        public string Department
        {
            get
            {
                BaseViewNode node = PersonnelTreeHelper.Single.GetNode(ID);

                if (node != null)
                {
                    BaseViewNode departNode = node.FindParent(ObjectType.Organize, true);

                    if (departNode == null)
                    {
                        return string.Empty;
                    }
                    return departNode.NodeName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Filled only by ConvertToPersonnelInfo. ConvertToPersonnel does not copy it or
        /// ModifyDateTime back.
        /// </summary>
        private DateTime m_CreateDateTime;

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

        public string CreateDateTimeDes
        {
            // Same full date-time format as GraduateTimeDes.
            get { return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private DateTime m_ModifyDateTime;

        public DateTime ModifyDateTime
        {
            get { return m_ModifyDateTime; }
            set
            {
                m_ModifyDateTime = value;

                OnPropertyChanged("ModifyDateTime");
                OnPropertyChanged("ModifyDateTimeDes");
            }
        }

        public string ModifyDateTimeDes
        {
            get { return ModifyDateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private bool m_UseFaceRecognition;

        public bool UseFaceRecognition
        {
            get { return m_UseFaceRecognition; }
            set
            {
                m_UseFaceRecognition = value;

                OnPropertyChanged("UseFaceRecognition");
            }
        }

        /// <summary>
        /// These device and biometric fields are plain auto-properties. Changing them after binding
        /// does not refresh the view.
        /// </summary>
        public string FaceID { get; set; }

        public int MachineID { get; set; }

        public int MachinePrivilege { get; set; }
        public int FeatureType { get; set; }
        /// <summary>
        /// Passed through unchanged by both conversion methods. The meaning of the integer key is
        /// not interpreted here.
        /// </summary>
        public Dictionary<int, byte[]> FingerData { get; set; }
        public byte[] FaceData { get; set; }
        public byte[] CardNoData { get; set; }
        public byte[] PasswordData { get; set; }

        private string m_PCode;

        public string PCode
        {
            get { return m_PCode; }
            set
            {
                m_PCode = value;

                OnPropertyChanged("PCode");
            }
        }

        private string m_Job;

        public string Job
        {
            get { return m_Job; }
            set
            {
                m_Job = value;

                OnPropertyChanged("Job");
            }
        }

        private string m_PersonnelType;

        public string PersonnelType
        {
            get { return m_PersonnelType; }
            set
            {
                m_PersonnelType = value;

                OnPropertyChanged("PersonnelType");
            }
        }
        
        
        private string m_ResultStr;

        public string ResultStr
        { 
            get { return m_ResultStr; }
            set
            {
                m_ResultStr = value;

                OnPropertyChanged("ResultStr");
                // TextBrush is derived from ResultStr, so it is re-evaluated whenever the result
                // text changes.
                OnPropertyChanged("TextBrush");
            }
        }


        /// <summary>
        /// Lime when ResultStr exactly equals the localized text for CommKey.Comm_Key1889, red for
        /// anything else, including null. A new brush is created on each read.
        /// </summary>
        public SolidColorBrush TextBrush
        {
            get
            {
                if (ResultStr == LanguageManager.GetString(CommKey.Comm_Key1889))
                {
                    return new SolidColorBrush(Colors.Lime);
                }
                else
                {
                    return new SolidColorBrush(Colors.Red);
                }
            }
        }


        /// <summary>
        /// Called from the constructor. It gives each record an empty card list and binds it to the
        /// shared static choice lists, so no instance starts with null lists.
        /// </summary>
        private void Init()
        {
            // Default attendance class ID for new records. ConvertToPersonnelInfo overwrites it
            // with the stored value.
            ClassesID = 1;
            CardList = new List<Card>();
            NationalityList = single_NationalityList;
            NativePlaceList = single_NativePlaceList;
            AutoSchedualList = single_AutoSchedualList;
            SexList = single_SexList;
            CredentialsList = single_CredentialsList;
            PoliticalStatusList = single_PoliticalStatusList;
            HouseholdList = single_HouseholdList;
            EducationList = single_EducationList;
            AcademicDegreeList = single_AcademicDegreeList;
            NationList = single_NationList;
        }

        /// <summary>
        /// Builds a fresh Personnel from the editable fields. ObjectType, CardList, CreateDateTime,
        /// ModifyDateTime, ServiceID and IsChecked are not carried over.
        /// </summary>
        public Personnel ConvertToPersonnel()
        {
            // The object returned by Create is cast with as, so the assignments below depend on
            // Create returning a Personnel for ObjectType.Personnel.
            Personnel personnel = Personnel.Create(ObjectType.Personnel) as Personnel;
            personnel.ID = ID;
            personnel.Name = Name;
            personnel.PhoneNumber = PhoneNumber;
            personnel.Sex = SexType;
            personnel.Email = Email;
            personnel.CredentialsType = CredentialsType;
            personnel.CredentialsNum = CredentialsNum;
            personnel.Nationality = Nationality;
            personnel.NativePlace = NativePlace;
            personnel.Nation = Nation;
            personnel.Birthday = Birthday;
            personnel.PoliticalStatus = PoliticalStatus;
            personnel.Household = Household;
            personnel.RegisteredResidence = RegisteredResidence;
            personnel.IssuingAuthority = IssuingAuthority;
            personnel.Education = Education;
            personnel.AcademicDegree = AcademicDegree;
            personnel.GraduateTime = GraduateTime;
            personnel.GraduateSchool = GraduateSchool;
            personnel.Location = Location;
            personnel.Remark = Remark;
            personnel.FaceID = FaceID;

            personnel.UseCardPwd = UseCardPwd;
            personnel.UseAttendance = UseAttendance;
            personnel.Password = Password;
            personnel.ClassesID = ClassesID;
            personnel.UseFaceRecognition = UseFaceRecognition;
            personnel.FaceID = FaceID;
            personnel.MachineID = MachineID;
            personnel.MachinePrivilege = MachinePrivilege;
            personnel.CardNoData = CardNoData;
            personnel.PasswordData = PasswordData;
            personnel.FeatureType = FeatureType;
            personnel.FingerData = FingerData;
            personnel.FaceData = FaceData;
            personnel.PCode = PCode;
            personnel.Job = Job;
            personnel.PersonnelType = PersonnelType;
            // The portrait is converted to bytes only when one is set. Otherwise HeadPortraitBuff
            // keeps whatever Create gave it.
            if (HeadPortrait != null)
            {
                personnel.HeadPortraitBuff = ImageHelper.ImageSourceToByteArray(HeadPortrait);
            }
            return personnel;
        }

        /// <summary>
        /// Returns null for a null node. Otherwise it builds a record from the node's data and its
        /// Personnel, then loads the cards bound to that ID.
        /// </summary>
        public static PersonnelInfoRecord ConvertToPersonnelInfo(BaseViewNode node)
        {
            PersonnelInfoRecord calling = null;

            if (node != null)
            {
                calling = new PersonnelInfoRecord();

                // ObjectInfo must be a Personnel. If it is not, the as cast yields null and the
                // first property read from person below throws.
                Personnel person = node.ObjectInfo as Personnel;

                // ID is set first, because both Department and the card lookup at the end depend
                // on it.
                calling.ID = node.Data.ID;
                calling.ObjectType = (ObjectType)node.Data.TypeID;

                // The name is taken from the tree node's NodeName, not from the Personnel object.
                calling.Name = node.Data.NodeName;
                calling.PhoneNumber = person.PhoneNumber;
                calling.SexType = person.Sex;
                calling.Email = person.Email;
                calling.CredentialsType = person.CredentialsType;
                calling.CredentialsNum = person.CredentialsNum;
                // Nationality must come before NativePlace: its setter resets NativePlace to the
                // first child location, and the next line restores the stored value. A stored
                // nationality of 0 or less is skipped, leaving both at their defaults.
                calling.Nationality = person.Nationality;
                calling.NativePlace = person.NativePlace;
                calling.Nation = person.Nation;
                calling.Birthday = person.Birthday;
                calling.PoliticalStatus = person.PoliticalStatus;
                calling.Household = person.Household;
                calling.RegisteredResidence = person.RegisteredResidence;
                calling.IssuingAuthority = person.IssuingAuthority;
                calling.Education = person.Education;
                calling.AcademicDegree = person.AcademicDegree;
                calling.GraduateTime = person.GraduateTime;
                calling.GraduateSchool = person.GraduateSchool;
                calling.Location = person.Location;
                calling.Remark = person.Remark;
                calling.CreateDateTime = person.CreateDateTime;
                calling.ModifyDateTime = person.ModifyDateTime;
                calling.UseFaceRecognition = person.UseFaceRecognition;
                calling.FaceID = person.FaceID;
                calling.MachineID = person.MachineID;
                calling.MachinePrivilege = person.MachinePrivilege;
                calling.CardNoData = person.CardNoData;
                calling.PasswordData = person.PasswordData;
                calling.FeatureType = person.FeatureType;
                calling.FingerData = person.FingerData;
                calling.FaceData = person.FaceData;
                calling.PCode = person.PCode;
                calling.Job = person.Job;
                calling.PersonnelType = person.PersonnelType;
                // If the stored buffer yields no image, HeadPortrait stays null, which
                // ConvertToPersonnel later treats as having no portrait.
                BitmapImage image = ImageHelper.GetBitmapImage(person.HeadPortraitBuff);
                if (image != null)
                {
                    calling.HeadPortrait = image;
                }

                calling.UseCardPwd = person.UseCardPwd;
                calling.UseAttendance = person.UseAttendance;
                calling.Password = person.Password;
                calling.ClassesID = person.ClassesID;

                // Cards are fetched from CardHelper by work number, not read from the Personnel
                // object, so the list reflects the helper's current bindings.
                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(calling.ID);
                calling.CardList = cardList;
            }

            return calling;
        }
    }
}
