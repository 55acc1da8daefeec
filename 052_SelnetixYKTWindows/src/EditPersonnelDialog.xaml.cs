/*
 * Runs a WPF popup that collects a person's profile, photo, card numbers and fingerprints, then
 * either creates a new person or updates the one under FocusNode on the server. When the window
 * loads, Init fills the option lists and defaults, picks the first free numeric PCode and, when
 * editing, copies the stored person into the form through Fill. Pressing OK runs IsCheck, turns
 * the form into a Personnel with CreateOrModifyPersonnel and then chains asynchronous helper
 * calls: it saves the person and then walks the card list one card at a time, each step calling
 * nextAction to move on, creating, binding or rebinding cards before applying or copying
 * authorizations. CardRecordList is shared by typed entries, the serial-port card reader, the
 * phone-number card and both save loops. BtnOK is disabled from the click until the first server
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using Selnetix.BM.Protocol;
using Selnetix.Config;
using Selnetix.IDCard;
using System.ComponentModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 编辑人员对话框
    /// </summary>
    public partial class EditPersonnelDialog : BusinessPopupWindow
    {
        /// <summary>
        /// Creates the serial-port card reader before anything else, because SelectedWiegandType's
        /// change callback writes to SerialPortUtil without a null check, so the helper has to
        /// exist before that property can change. Init is not run here but from the first Loaded
        /// event.
        /// </summary>
        public EditPersonnelDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();
            BusinessType = type;
            FocusNode = focusNode;

            SerialPortUtil = new FCSerialPortUtil();
            // Nothing has set SelectedWiegandType yet, so this reads its registered default,
            // Wiegand26Byte3, and the reader starts with the same type the selector shows.
            SerialPortUtil.Type = SelectedWiegandType;
            // Card numbers from the reader arrive through this handler; OnClosing removes the
            // subscription again before it releases the helper.
            SerialPortUtil.DataReceived += SerialPortUtil_DataReceived;

            // Init and the authorization-group request both wait for this event.
            Loaded += EditPersonnelDialog_Loaded;
        }

        /// <summary>
        /// Runs Init, then in Add mode asks the server through Cmd0x002F for the authorization
        /// groups. Each returned object is stored twice: as an AuthorizeGroupManagerRecord, which
        /// the Add save path later looks up by ID to run the authorization, and as an ID/name pair
        /// for the bound selector.
        /// </summary>
        private void EditPersonnelDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the handler one-shot, so a later Loaded neither reruns
            // Init nor fetches the groups again.
            Loaded -= EditPersonnelDialog_Loaded;
            Init();

            // Modify and View leave AuthorizeGroupList as the empty list Init creates, so
            // SelectedAuthorizeGroup stays 0 there.
            if (BusinessType == BusinessType.Add)
            {
                // The callback appends to the lists Init created a moment earlier; because Init
                // keeps existing lists through ?? on a later run, groups fetched here survive a
                // reset of the form after a save.
                YKTCmdHelper.Cmd0x002F((resultCode, areaObjList) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Nothing clears these lists before adding, so the groups appear once per
                        // successful reply.
                        areaObjList.ForEach(c =>
                        {
                            AuthorizeGroupManagerRecord tmpRecord = AuthorizeGroupManagerRecord.Create(c);
                            AuthorizeGroupManagerRecordList.Add(tmpRecord);
                            AuthorizeGroupList.Add(new KeyValuePair<int, string>(c.ID, c.Name));
                        });
                    }
                    else
                    {
                        // The failure text is the Comm_Key2280 prefix directly followed by the
                        // localized result code.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2280) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }

        /// <summary>
        /// 身份证识别仪初始句柄
        /// </summary>
        public int IDCardMachine { get; private set; }

        /// <summary>
        /// Not bound to the UI. Only the Add save path reads it, matching SelectedAuthorizeGroup
        /// against each record's CurrentObject.ID. It starts null and Init creates it.
        /// </summary>
        public List<AuthorizeGroupManagerRecord> AuthorizeGroupManagerRecordList { get; set; }

        /// <summary>
        /// 串口辅助类型
        /// </summary>
        public FCSerialPortUtil SerialPortUtil { get; private set; }

        /// <summary>
        /// 焦点节点
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }

        /// <summary>
        /// 被修改对象
        /// </summary>
        public BaseObject ModifyObject { get; private set; }

        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            // A null portrait means no photo. The camera, a picked file, an ID-card read or Fill
            // set it, and IsCheck refuses to save while face recognition is on and this is still
            // null.
            get { return (ImageSource)GetValue(HeadPortraitProperty); }
            set { SetValue(HeadPortraitProperty, value); }
        }
        public static readonly DependencyProperty HeadPortraitProperty =
            DependencyProperty.Register("HeadPortrait", typeof(ImageSource), typeof(EditPersonnelDialog), new PropertyMetadata(null));

        /// <summary>
        /// 姓名
        /// </summary>
        public string PersonnelName
        {
            // IsCheck rejects a name that is empty or only whitespace.
            get { return (string)GetValue(PersonnelNameProperty); }
            set { SetValue(PersonnelNameProperty, value); }
        }
        public static readonly DependencyProperty PersonnelNameProperty =
            DependencyProperty.Register("PersonnelName", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 联系电话
        /// </summary>
        public string PhoneNumber
        {
            // When UsePhoneNumberToCardNo is on, IsCheck passes this number to CheckPhoneNumber
            // and may add the returned value as an extra card entry.
            get { return (string)GetValue(PhoneNumberProperty); }
            set { SetValue(PhoneNumberProperty, value); }
        }
        public static readonly DependencyProperty PhoneNumberProperty =
            DependencyProperty.Register("PhoneNumber", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 所有性别数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<SexType, string>> SexList
        {
            get { return (ObservableCollection<KeyValuePair<SexType, string>>)GetValue(SexListProperty); }
            set { SetValue(SexListProperty, value); }
        }
        /// <summary>
        /// Filled by CommHelper.Fill in Init; the ID-card reader picks Man or Woman from it.
        /// </summary>
        public static readonly DependencyProperty SexListProperty =
            DependencyProperty.Register("SexList", typeof(ObservableCollection<KeyValuePair<SexType, string>>), typeof(EditPersonnelDialog));
                /// <summary>
        /// 选中的性别
        /// </summary>
        public SexType SelectedSex
        {
            get { return (SexType)GetValue(SelectedSexProperty); }
            set { SetValue(SelectedSexProperty, value); }
        }
        /// <summary>
        /// An ID card whose sex text differs from the localized Man text sets Woman.
        /// </summary>
        public static readonly DependencyProperty SelectedSexProperty =
            DependencyProperty.Register("SelectedSex", typeof(SexType), typeof(EditPersonnelDialog), new PropertyMetadata(SexType.Man));

        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email
        {
            get { return (string)GetValue(EmailProperty); }
            set { SetValue(EmailProperty, value); }
        }
        public static readonly DependencyProperty EmailProperty =
            DependencyProperty.Register("Email", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 所有证件类型数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<CredentialsType, string>> CredentialsList
        {
            get { return (ObservableCollection<KeyValuePair<CredentialsType, string>>)GetValue(CredentialsListProperty); }
            set { SetValue(CredentialsListProperty, value); }
        }
        public static readonly DependencyProperty CredentialsListProperty =
            DependencyProperty.Register("CredentialsList", typeof(ObservableCollection<KeyValuePair<CredentialsType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的证件类型
        /// </summary>
        public CredentialsType SelectedCredentials
        {
            get { return (CredentialsType)GetValue(SelectedCredentialsProperty); }
            set { SetValue(SelectedCredentialsProperty, value); }
        }
        /// <summary>
        /// Init resets this to IDCard each time it runs.
        /// </summary>
        public static readonly DependencyProperty SelectedCredentialsProperty =
            DependencyProperty.Register("SelectedCredentials", typeof(CredentialsType), typeof(EditPersonnelDialog), new PropertyMetadata(CredentialsType.IDCard));

        /// <summary>
        /// 证件号码
        /// </summary>
        public string CredentialsNum
        {
            get { return (string)GetValue(CredentialsNumProperty); }
            set { SetValue(CredentialsNumProperty, value); }
        }
        /// <summary>
        /// Filled by the ID-card reader; its first two digits are then used to pick a native place.
        /// </summary>
        public static readonly DependencyProperty CredentialsNumProperty =
            DependencyProperty.Register("CredentialsNum", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 国籍数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<int, LocationInfo>> NationalityList
        {
            get { return (ObservableCollection<KeyValuePair<int, LocationInfo>>)GetValue(NationalityListProperty); }
            set { SetValue(NationalityListProperty, value); }
        }
        /// <summary>
        /// Keys are the IDs from LocationHelper.NationlityDic; each value's Items supply the native
        /// places for that nationality.
        /// </summary>
        public static readonly DependencyProperty NationalityListProperty =
            DependencyProperty.Register("NationalityList", typeof(ObservableCollection<KeyValuePair<int, LocationInfo>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的国籍
        /// </summary>
        public int SelectedNationality
        {
            get { return (int)GetValue(SelectedNationalityProperty); }
            set { SetValue(SelectedNationalityProperty, value); }
        }
        /// <summary>
        /// Every change rebuilds the native-place list: the list is cleared, the selection set to
        /// 0, and for a positive ID the matching nationality's Items are added keyed by their ID,
        /// with the first one selected. Because of this reset, SelectedNativePlace must be assigned
        /// after SelectedNationality, as Fill does.
        /// </summary>
        public static readonly DependencyProperty SelectedNationalityProperty =
            DependencyProperty.Register("SelectedNationality", typeof(int), typeof(EditPersonnelDialog), new PropertyMetadata(0, new PropertyChangedCallback((o, e) =>
                {
                    // The callback is registered for this type, so o is the dialog itself.
                    EditPersonnelDialog tmpControl = o as EditPersonnelDialog;
                    // NativePlaceList must already exist when the nationality changes; Init
                    // creates it before its first assignment to SelectedNationality.
                    tmpControl.NativePlaceList.Clear();
                    // Resetting to 0 first means a nationality without places leaves no native
                    // place selected.
                    tmpControl.SelectedNativePlace = 0;

                    // A value of 0 or an empty nationality list stops here, leaving native places
                    // empty and 0 selected.
                    if (tmpControl.NationalityList != null && tmpControl.NationalityList.Count > 0 && (int)e.NewValue > 0)
                    {
                        // First throws when no entry has this key, so only keys taken from
                        // NationalityList should be assigned.
                        var tmpNationalityItem = tmpControl.NationalityList.First(c => c.Key == (int)e.NewValue);
                        if (tmpNationalityItem.Value != null && tmpNationalityItem.Value.Items != null && tmpNationalityItem.Value.Items.Count > 0)
                        {
                            // The dictionary turns each LocationInfo into an ID/LocationInfo pair,
                            // the element type the list holds.
                            var dic = tmpNationalityItem.Value.Items.ToDictionary(c => c.ID, c => c);
                            foreach (var item in dic)
                            {
                                tmpControl.NativePlaceList.Add(item);
                            }

                            // The list is non-empty at this point, so First returns the first
                            // added place, whose ID becomes the selection.
                            tmpControl.SelectedNativePlace = tmpControl.NativePlaceList.First().Key;
                        }
                    }
                })));
        
        /// <summary>
        /// 籍贯数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<int, LocationInfo>> NativePlaceList
        {
            get { return (ObservableCollection<KeyValuePair<int, LocationInfo>>)GetValue(NativePlaceListProperty); }
            set { SetValue(NativePlaceListProperty, value); }
        }
        public static readonly DependencyProperty NativePlaceListProperty =
            DependencyProperty.Register("NativePlaceList", typeof(ObservableCollection<KeyValuePair<int, LocationInfo>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的籍贯
        /// </summary>
        public int SelectedNativePlace
        {
            get { return (int)GetValue(SelectedNativePlaceProperty); }
            set { SetValue(SelectedNativePlaceProperty, value); }
        }
        /// <summary>
        /// 0 means no native place; any nationality change resets it, and the ID-card reader sets
        /// it by matching place names.
        /// </summary>
        public static readonly DependencyProperty SelectedNativePlaceProperty =
            DependencyProperty.Register("SelectedNativePlace", typeof(int), typeof(EditPersonnelDialog), new PropertyMetadata(0));

        /// <summary>
        /// 民族数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<NationType, string>> NationList
        {
            get { return (ObservableCollection<KeyValuePair<NationType, string>>)GetValue(NationListProperty); }
            set { SetValue(NationListProperty, value); }
        }
        public static readonly DependencyProperty NationListProperty =
            DependencyProperty.Register("NationList", typeof(ObservableCollection<KeyValuePair<NationType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的民族
        /// </summary>
        public NationType SelectedNation
        {
            get { return (NationType)GetValue(SelectedNationProperty); }
            set { SetValue(SelectedNationProperty, value); }
        }
        /// <summary>
        /// Init overrides this default with NationList[1].Key.
        /// </summary>
        public static readonly DependencyProperty SelectedNationProperty =
            DependencyProperty.Register("SelectedNation", typeof(NationType), typeof(EditPersonnelDialog), new PropertyMetadata(NationType.Key1));

        /// <summary>
        /// 选中的出生日期
        /// </summary>
        public DateTime Birthday
        {
            get { return (DateTime)GetValue(BirthdayProperty); }
            set { SetValue(BirthdayProperty, value); }
        }
        /// <summary>
        /// The default date stays until Fill, the date picker or an ID-card read changes it.
        /// </summary>
        public static readonly DependencyProperty BirthdayProperty =
            DependencyProperty.Register("Birthday", typeof(DateTime), typeof(EditPersonnelDialog), new PropertyMetadata(new DateTime(1990, 1, 1)));

        /// <summary>
        /// 所有政治面貌数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<PoliticalStatusType, string>> PoliticalStatusList
        {
            get { return (ObservableCollection<KeyValuePair<PoliticalStatusType, string>>)GetValue(PoliticalStatusListProperty); }
            set { SetValue(PoliticalStatusListProperty, value); }
        }
        public static readonly DependencyProperty PoliticalStatusListProperty =
            DependencyProperty.Register("PoliticalStatusList", typeof(ObservableCollection<KeyValuePair<PoliticalStatusType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的政治面貌
        /// </summary>
        public PoliticalStatusType SelectedPoliticalStatus
        {
            get { return (PoliticalStatusType)GetValue(SelectedPoliticalStatusProperty); }
            set { SetValue(SelectedPoliticalStatusProperty, value); }
        }
        public static readonly DependencyProperty SelectedPoliticalStatusProperty =
            DependencyProperty.Register("SelectedPoliticalStatus", typeof(PoliticalStatusType), typeof(EditPersonnelDialog), new PropertyMetadata(PoliticalStatusType.TheMasses));


        /// <summary>
        /// 所有户口类型数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<HouseholdType, string>> HouseholdList
        {
            get { return (ObservableCollection<KeyValuePair<HouseholdType, string>>)GetValue(HouseholdListProperty); }
            set { SetValue(HouseholdListProperty, value); }
        }
        public static readonly DependencyProperty HouseholdListProperty =
            DependencyProperty.Register("HouseholdList", typeof(ObservableCollection<KeyValuePair<HouseholdType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的户口类型
        /// </summary>
        public HouseholdType SelectedHousehold
        {
            get { return (HouseholdType)GetValue(SelectedHouseholdProperty); }
            set { SetValue(SelectedHouseholdProperty, value); }
        }
        public static readonly DependencyProperty SelectedHouseholdProperty =
            DependencyProperty.Register("SelectedHousehold", typeof(HouseholdType), typeof(EditPersonnelDialog), new PropertyMetadata(HouseholdType.Agriculture));

        /// <summary>
        /// 户口迁入地
        /// </summary>
        public string RegisteredResidence
        {
            get { return (string)GetValue(RegisteredResidenceProperty); }
            set { SetValue(RegisteredResidenceProperty, value); }
        }
        public static readonly DependencyProperty RegisteredResidenceProperty =
            DependencyProperty.Register("RegisteredResidence", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 户口发证机关
        /// </summary>
        public string IssuingAuthority
        {
            get { return (string)GetValue(IssuingAuthorityProperty); }
            set { SetValue(IssuingAuthorityProperty, value); }
        }
        public static readonly DependencyProperty IssuingAuthorityProperty =
            DependencyProperty.Register("IssuingAuthority", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 所有学历数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<EducationType, string>> EducationList
        {
            get { return (ObservableCollection<KeyValuePair<EducationType, string>>)GetValue(EducationListProperty); }
            set { SetValue(EducationListProperty, value); }
        }
        public static readonly DependencyProperty EducationListProperty =
            DependencyProperty.Register("EducationList", typeof(ObservableCollection<KeyValuePair<EducationType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的学历
        /// </summary>
        public EducationType SelectedEducation
        {
            get { return (EducationType)GetValue(SelectedEducationProperty); }
            set { SetValue(SelectedEducationProperty, value); }
        }
        public static readonly DependencyProperty SelectedEducationProperty =
            DependencyProperty.Register("SelectedEducation", typeof(EducationType), typeof(EditPersonnelDialog), new PropertyMetadata(EducationType.UndergraduateCourse));

        /// <summary>
        /// 所有学位数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<AcademicDegreeType, string>> AcademicDegreeList
        {
            get { return (ObservableCollection<KeyValuePair<AcademicDegreeType, string>>)GetValue(AcademicDegreeListProperty); }
            set { SetValue(AcademicDegreeListProperty, value); }
        }
        public static readonly DependencyProperty AcademicDegreeListProperty =
            DependencyProperty.Register("AcademicDegreeList", typeof(ObservableCollection<KeyValuePair<AcademicDegreeType, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的学位
        /// </summary>
        public AcademicDegreeType SelectedAcademicDegree
        {
            get { return (AcademicDegreeType)GetValue(SelectedAcademicDegreeProperty); }
            set { SetValue(SelectedAcademicDegreeProperty, value); }
        }
        public static readonly DependencyProperty SelectedAcademicDegreeProperty =
            DependencyProperty.Register("SelectedAcademicDegree", typeof(AcademicDegreeType), typeof(EditPersonnelDialog), new PropertyMetadata(AcademicDegreeType.Scholar));

        /// <summary>
        /// 毕业时间
        /// </summary>
        public DateTime GraduateTime
        {
            get { return (DateTime)GetValue(GraduateTimeProperty); }
            set { SetValue(GraduateTimeProperty, value); }
        }
        /// <summary>
        /// The metadata default is evaluated once, when the dependency property is registered
        /// during type initialization, so every dialog opened later in the same process defaults to
        /// that moment, not to its own opening time.
        /// </summary>
        public static readonly DependencyProperty GraduateTimeProperty =
            DependencyProperty.Register("GraduateTime", typeof(DateTime), typeof(EditPersonnelDialog), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// 毕业学校
        /// </summary>
        public string GraduateSchool
        {
            get { return (string)GetValue(GraduateSchoolProperty); }
            set { SetValue(GraduateSchoolProperty, value); }
        }
        public static readonly DependencyProperty GraduateSchoolProperty =
            DependencyProperty.Register("GraduateSchool", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 所在地
        /// </summary>
        public string Location
        {
            get { return (string)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 卡密码启用
        /// </summary>
        public bool UseCardPwd
        {
            get { return (bool)GetValue(UseCardPwdProperty); }
            set { SetValue(UseCardPwdProperty, value); }
        }
        /// <summary>
        /// Copied to and from the person's UseCardPwd by CreateOrModifyPersonnel and Fill.
        /// </summary>
        public static readonly DependencyProperty UseCardPwdProperty =
            DependencyProperty.Register("UseCardPwd", typeof(bool), typeof(EditPersonnelDialog), new PropertyMetadata(false));

        /// <summary>
        /// 口令
        /// </summary>
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 考勤启用
        /// </summary>
        public bool UseAttendance
        {
            get { return (bool)GetValue(UseAttendanceProperty); }
            set { SetValue(UseAttendanceProperty, value); }
        }
        /// <summary>
        /// Defaults to on, and IsCheck then demands a class, so a new person needs
        /// SelectedAutoSchedual set unless this switch is turned off.
        /// </summary>
        public static readonly DependencyProperty UseAttendanceProperty =
            DependencyProperty.Register("UseAttendance", typeof(bool), typeof(EditPersonnelDialog), new PropertyMetadata(true));

        /// <summary>
        /// 所有班制数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AutoSchedualList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(AutoSchedualListProperty); }
            set { SetValue(AutoSchedualListProperty, value); }
        }
        /// <summary>
        /// Keys are the class IDs from AttendanceClassesHelper.ClassesDic, values their names.
        /// </summary>
        public static readonly DependencyProperty AutoSchedualListProperty =
            DependencyProperty.Register("AutoSchedualList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 选中的班制类型
        /// </summary>
        public int SelectedAutoSchedual
        {
            get { return (int)GetValue(SelectedAutoSchedualProperty); }
            set { SetValue(SelectedAutoSchedualProperty, value); }
        }
        /// <summary>
        /// 0 means no class; the chosen key is saved as the person's ClassesID.
        /// </summary>
        public static readonly DependencyProperty SelectedAutoSchedualProperty =
            DependencyProperty.Register("SelectedAutoSchedual", typeof(int), typeof(EditPersonnelDialog), new PropertyMetadata(0));

        /// <summary>
        /// 读卡软件启用
        /// </summary>
        public bool UseCardSender
        {
            get { return (bool)GetValue(UseCardSenderProperty); }
            set { SetValue(UseCardSenderProperty, value); }
        }
        /// <summary>
        /// Bound to the reader switch; the Checked and Unchecked handlers open and close the port,
        /// and open failures set this back to false.
        /// </summary>
        public static readonly DependencyProperty UseCardSenderProperty =
            DependencyProperty.Register("UseCardSender", typeof(bool), typeof(EditPersonnelDialog), new PropertyMetadata(false));

        /// <summary>
        /// 所有韦根类型数据源
        /// </summary>
        public ObservableCollection<KeyValuePair<WiegandType, string>> WiegandTypeList
        {
            get { return (ObservableCollection<KeyValuePair<WiegandType, string>>)GetValue(WiegandTypeListProperty); }
            set { SetValue(WiegandTypeListProperty, value); }
        }
        public static readonly DependencyProperty WiegandTypeListProperty =
            DependencyProperty.Register("WiegandTypeList", typeof(ObservableCollection<KeyValuePair<WiegandType, string>>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 选中的韦根类型
        /// </summary>
        public WiegandType SelectedWiegandType
        {
            get { return (WiegandType)GetValue(SelectedWiegandTypeProperty); }
            set { SetValue(SelectedWiegandTypeProperty, value); }
        }
        /// <summary>
        /// The change callback keeps SerialPortUtil.Type equal to the selected Wiegand type, so it
        /// relies on SerialPortUtil being non-null while the dialog is open.
        /// </summary>
        public static readonly DependencyProperty SelectedWiegandTypeProperty =
            DependencyProperty.Register("SelectedWiegandType", typeof(WiegandType), typeof(EditPersonnelDialog), new PropertyMetadata(WiegandType.Wiegand26Byte3, new PropertyChangedCallback((o, e) =>
                {
                    EditPersonnelDialog tmpDialog = o as EditPersonnelDialog;
                    WiegandType tmpValue = (WiegandType)e.NewValue;
                    // Applied immediately, so cards read after the change use the new type.
                    tmpDialog.SerialPortUtil.Type = tmpValue;
                })));

        /// <summary>
        /// 人脸识别启用
        /// </summary>
        public bool UseFaceRecognition
        {
            get { return (bool)GetValue(UseFaceRecognitionProperty); }
            set { SetValue(UseFaceRecognitionProperty, value); }
        }
        /// <summary>
        /// Turned on automatically whenever a photo is taken, picked or read from an ID card.
        /// </summary>
        public static readonly DependencyProperty UseFaceRecognitionProperty =
            DependencyProperty.Register("UseFaceRecognition", typeof(bool), typeof(EditPersonnelDialog), new PropertyMetadata(false));

        /// <summary>
        /// 人脸识别显示属性
        /// </summary>
        public Visibility FaceVisibilty
        {
            get { return (Visibility)GetValue(FaceVisibiltyProperty); }
            set { SetValue(FaceVisibiltyProperty, value); }
        }
        public static readonly DependencyProperty FaceVisibiltyProperty =
            DependencyProperty.Register("FaceVisibilty", typeof(Visibility), typeof(EditPersonnelDialog), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 人脸识别ID
        /// </summary>
        public string FaceID
        {
            get { return (string)GetValue(FaceIDProperty); }
            set { SetValue(FaceIDProperty, value); }
        }
        /// <summary>
        /// Add mode sets a fresh GUID string in Init; Modify mode keeps the stored FaceID through
        /// Fill.
        /// </summary>
        public static readonly DependencyProperty FaceIDProperty =
            DependencyProperty.Register("FaceID", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(string.Empty));


        /// <summary>
        /// 人员编号
        /// </summary>
        public string PCode
        {
            get { return (string)GetValue(PCodeProperty); }
            set { SetValue(PCodeProperty, value); }
        }       
        /// <summary>
        /// The default "1" only survives when the personnel dictionary is unavailable; otherwise
        /// Init computes the first free code.
        /// </summary>
        public static readonly DependencyProperty PCodeProperty =
            DependencyProperty.Register("PCode", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata("1"));

        /// <summary>
        /// 新增的人员卡片
        /// </summary>
        public ObservableCollection<CardInfoRecord> CardRecordList
        {
            get { return (ObservableCollection<CardInfoRecord>)GetValue(CardRecordListProperty); }
            set { SetValue(CardRecordListProperty, value); }
        }
        /// <summary>
        /// Holds typed cards, reader cards and the phone card. The save paths iterate over a ToList
        /// snapshot of it.
        /// </summary>
        public static readonly DependencyProperty CardRecordListProperty =
            DependencyProperty.Register("CardRecordList", typeof(ObservableCollection<CardInfoRecord>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 新增的卡片类型
        /// </summary>
        public ObservableCollection<KeyValuePair<CardType, string>> CardTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CardType, string>>)GetValue(CardTypeListProperty); }
            set { SetValue(CardTypeListProperty, value); }
        }
        public static readonly DependencyProperty CardTypeListProperty =
            DependencyProperty.Register("CardTypeList", typeof(ObservableCollection<KeyValuePair<CardType, string>>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 卡片信息显示属性
        /// </summary>
        public Visibility CardInfoVisibilty
        {
            get { return (Visibility)GetValue(CardInfoVisibiltyProperty); }
            set { SetValue(CardInfoVisibiltyProperty, value); }
        }
        /// <summary>
        /// Collapsed once the card list has entries and Visible again when the last card is
        /// deleted.
        /// </summary>
        public static readonly DependencyProperty CardInfoVisibiltyProperty =
            DependencyProperty.Register("CardInfoVisibilty", typeof(Visibility), typeof(EditPersonnelDialog), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 指纹集合
        /// </summary>
        public ObservableCollection<FingerPthotoRecord> FingerImageList
        {
            get { return (ObservableCollection<FingerPthotoRecord>)GetValue(FingerImageListProperty); }
            set { SetValue(FingerImageListProperty, value); }
        }
        /// <summary>
        /// At most three entries, each with a 1-based IndexStr that becomes a 0-based FingerData
        /// key when saving.
        /// </summary>
        public static readonly DependencyProperty FingerImageListProperty =
            DependencyProperty.Register("FingerImageList", typeof(ObservableCollection<FingerPthotoRecord>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 添加手指按钮可见性
        /// </summary>
        public Visibility AddFingerVisibilty
        {
            get { return (Visibility)GetValue(AddFingerVisibiltyProperty); }
            set { SetValue(AddFingerVisibiltyProperty, value); }
        }
        public static readonly DependencyProperty AddFingerVisibiltyProperty =
            DependencyProperty.Register("AddFingerVisibilty", typeof(Visibility), typeof(EditPersonnelDialog), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 职务
        /// </summary>
        public ObservableCollection<string> JobList
        {
            get { return (ObservableCollection<string>)GetValue(JobListProperty); }
            set { SetValue(JobListProperty, value); }
        }
        public static readonly DependencyProperty JobListProperty =
            DependencyProperty.Register("JobList", typeof(ObservableCollection<string>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的职务
        /// </summary>
        public string SelectedJob
        {
            get { return (string)GetValue(SelectedJobProperty); }
            set { SetValue(SelectedJobProperty, value); }
        }
        /// <summary>
        /// The default string is looked up once, when this static field is initialized, so it stays
        /// in the language active at that moment.
        /// </summary>
        public static readonly DependencyProperty SelectedJobProperty =
            DependencyProperty.Register("SelectedJob", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key1837)));

        /// <summary>
        /// 类型
        /// </summary>
        public ObservableCollection<string> TypeList
        {
            get { return (ObservableCollection<string>)GetValue(TypeListProperty); }
            set { SetValue(TypeListProperty, value); }
        }
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(ObservableCollection<string>), typeof(EditPersonnelDialog));

        /// <summary>
        /// 选中的类型
        /// </summary>
        public string SelectedType
        {
            get { return (string)GetValue(SelectedTypeProperty); }
            set { SetValue(SelectedTypeProperty, value); }
        }
        /// <summary>
        /// Like SelectedJob, the localized default is fixed when the static field is initialized.
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(string), typeof(EditPersonnelDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key1840)));

        /// <summary>
        /// 授权组
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AuthorizeGroupList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(AuthorizeGroupListProperty); }
            set { SetValue(AuthorizeGroupListProperty, value); }
        }
        public static readonly DependencyProperty AuthorizeGroupListProperty =
            DependencyProperty.Register("AuthorizeGroupList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(EditPersonnelDialog));
        /// <summary>
        /// 选中的授权组
        /// </summary>
        public int SelectedAuthorizeGroup
        {
            get { return (int)GetValue(SelectedAuthorizeGroupProperty); }
            set { SetValue(SelectedAuthorizeGroupProperty, value); }
        }
        /// <summary>
        /// 0 means no group; in Add mode a positive ID runs the group's authorization after the
        /// cards are processed.
        /// </summary>
        public static readonly DependencyProperty SelectedAuthorizeGroupProperty =
            DependencyProperty.Register("SelectedAuthorizeGroup", typeof(int), typeof(EditPersonnelDialog), new PropertyMetadata(0));

        /// <summary>
        /// 机器编号
        /// </summary>
        public int FingerCode
        {
            get { return (int)GetValue(FingerCodeProperty); }
            set { SetValue(FingerCodeProperty, value); }
        }
        /// <summary>
        /// Shown from the stored person's MachineID by Fill; CreateOrModifyPersonnel does not write
        /// it back.
        /// </summary>
        public static readonly DependencyProperty FingerCodeProperty =
            DependencyProperty.Register("FingerCode", typeof(int), typeof(EditPersonnelDialog), new PropertyMetadata(0));

        /// <summary>
        /// Prepares the form for a new entry or loads the edited person. It runs from Loaded and
        /// again when the operator answers Yes to the add-another prompt, so it resets lists and
        /// fields while keeping the authorization groups.
        /// </summary>
        private void Init()
        {
            // Any exception stops Init at that point and is only logged, so later steps such as
            // Fill and the job lists are skipped.
            try
            {
                // A new list each run discards cards from the previous entry, including the ones a
                // save just bound.
                CardRecordList = new ObservableCollection<CardInfoRecord>();

                WiegandTypeList = CommHelper.Fill<WiegandType>();
                // If the operator changed the type before a reset, this assignment runs the change
                // callback and the reader follows; an equal value raises no callback.
                SelectedWiegandType = WiegandType.Wiegand26Byte3;

                // The file button hands the chosen path to SelectedFileCallBack.
                btnFileBtn.CallbackAction = SelectedFileCallBack;

                // These lists are created before the nationality assignments below, whose callback
                // clears and fills NativePlaceList.
                NationalityList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();
                NativePlaceList = new ObservableCollection<KeyValuePair<int, LocationInfo>>();
                AutoSchedualList = new ObservableCollection<KeyValuePair<int, string>>();

                SexList = CommHelper.Fill<SexType>();
                CredentialsList = CommHelper.Fill<CredentialsType>();
                PoliticalStatusList = CommHelper.Fill<PoliticalStatusType>();
                HouseholdList = CommHelper.Fill<HouseholdType>();
                EducationList = CommHelper.Fill<EducationType>();
                AcademicDegreeList = CommHelper.Fill<AcademicDegreeType>();
                NationList = CommHelper.Fill<NationType>();

                // Each class becomes an ID/name pair for the class selector.
                var tmpAutoSchedualList = AttendanceClassesHelper.Single.ClassesDic;
                foreach (var item in tmpAutoSchedualList)
                {
                    AutoSchedualList.Add(new KeyValuePair<int, string>(item.Key, item.Value.Name));
                }

                // English shows each nationality's EName, every other language its Name.
                switch (LanguageConfig.Single.CurrentLanguage)
                {
                    case LanguageType.EN_US:
                        cmbNationality.DisplayMemberPath = "Value.EName";
                        break;
                    default:
                        cmbNationality.DisplayMemberPath = "Value.Name";
                        break;
                }

                // Each entry is added as the same ID/LocationInfo pair the dictionary holds.
                foreach (var item in LocationHelper.Single.NationlityDic)
                {
                    NationalityList.Add(item);
                }

                // Going through 0 forces the change callback when the first key equals the current
                // value, as on a rerun, so native places are rebuilt.
                SelectedNationality = 0;
                // If NationlityDic is empty, First throws and the catch logs it, leaving the rest
                // of Init undone.
                SelectedNationality = NationalityList.First().Key;

                // Picks the second entry of the filled nation list, so the list needs at least two
                // values.
                SelectedNation = NationList[1].Key;

                // Clears any photo from a previous entry; Fill sets it again when editing.
                HeadPortrait = null;
                // Fill, which runs later, sets SelectedAutoSchedual from the stored person when
                // editing.
                classesCmb.SelectedIndex = 0;
                // Editing needs the object behind the focus node; its bound cards are listed and
                // the card hint collapsed when there are any.
                if (BusinessType == BusinessType.Modify && FocusNode.ObjectInfo != null)
                {
                    ModifyObject = FocusNode.ObjectInfo;

                    //绑定的卡号列表
                    List<Card> tmpCardInfoList = CardHelper.Single.GetBindingCardInfo(ModifyObject.ID);
                    // A person without bound cards keeps an empty list and the card hint's current
                    // visibility.
                    if (tmpCardInfoList != null && tmpCardInfoList.Count > 0)
                    {
                        tmpCardInfoList.ForEach(c =>
                            {
                                CardRecordList.Add(CardInfoRecord.Create(c));
                            });

                        // With cards already listed, the hint is hidden as btnAddCard does.
                        CardInfoVisibilty = Visibility.Collapsed;
                    }
                }
                else
                {
                    // This branch also runs for Modify when FocusNode carries no object;
                    // ModifyObject then stays null and OK closes the dialog.
                    CardInfoVisibilty = Visibility.Visible;
                    // Each new person gets a new face ID.
                    FaceID = Guid.NewGuid().ToString();
                }
                CardTypeList = CommHelper.Fill<CardType>();

                //手印设置
                FingerImageList = new ObservableCollection<FingerPthotoRecord>();

                // Empty until the ExDataList step at the end of Init.
                JobList = new ObservableCollection<string>();
                TypeList = new ObservableCollection<string>();
                // ?? keeps lists that already exist, so authorization groups from the first load
                // are not lost on a rerun.
                AuthorizeGroupList = AuthorizeGroupList ?? new ObservableCollection<KeyValuePair<int, string>>();
                AuthorizeGroupManagerRecordList = AuthorizeGroupManagerRecordList ?? new List<AuthorizeGroupManagerRecord>();

                // Only these text fields and the credential type are reset; selections such as
                // sex, birthday, education, job and the switches keep their previous values when
                // Init runs again after a save.
                PersonnelName = string.Empty;
                Email = string.Empty;
                CredentialsNum = string.Empty;
                SelectedCredentials = CredentialsType.IDCard;
                RegisteredResidence = string.Empty;
                IssuingAuthority = string.Empty;
                GraduateSchool = string.Empty;
                Location = string.Empty;
                Remark = string.Empty;
                PhoneNumber = string.Empty;

                //获取所有人员节点对象
                Dictionary<int, BaseViewNode> tmpPersonnelDic;
                // The code is the smallest positive integer whose text is not any person's PCode.
                // Without the personnel dictionary PCode keeps its current value.
                if (PersonnelTreeHelper.Single.AllNodeDic != null
                    && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out tmpPersonnelDic))
                {
                    //获取人员编号
                    int tmpInt = 0;

                    // Cast<Personnel> expects every node in this dictionary to hold a Personnel.
                    // Codes are compared as strings, so a stored "001" does not block 1.
                    var tmpPersonnelCode = tmpPersonnelDic.Values.Select(c => c.ObjectInfo).Cast<Personnel>().Select(c => c.PCode).ToList();
                    // Example: existing codes "1", "2" and "4" make the loop try 1 and 2, both
                    // taken, and stop at 3.
                    do
                    {
                        tmpInt++;
                    } while (tmpPersonnelCode.Contains(tmpInt.ToString()));
                    // In Modify mode Fill later replaces this with the stored code.
                    PCode = tmpInt.ToString();
                }


                //修改时
                if (ModifyObject != null)
                {
                    // Fill runs after all defaults so the stored values win over them.
                    Fill(ModifyObject as Personnel);
                }

                // Job and type choices come from the extended data: entries of type Job and
                // PersonnelType respectively.
                if (YKTCmdHelper.ExDataList != null && YKTCmdHelper.ExDataList.Count > 0)
                {
                    JobList = new ObservableCollection<string>(YKTCmdHelper.ExDataList.FindAll(c => c.Type == ExType.Job).Select(c => c.Name).ToList());
                    TypeList = new ObservableCollection<string>(YKTCmdHelper.ExDataList.FindAll(c => c.Type == ExType.PersonnelType).Select(c => c.Name).ToList());
                }
            }
            catch (Exception ex)
            {
                // The failure is only written to the log; the operator sees a partly initialized
                // form.
                Log.WriteLog("初始化人员异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// 当按下确定按钮时，执行此方法
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            //防止用户手快
            BtnOK.IsEnabled = false;

            // Without a focus node nothing is saved; the button is re-enabled and Comm_Key1085
            // shown.
            if (FocusNode != null)
            {
                // IsCheck may append a phone-based card to CardRecordList before any save starts.
                // When it fails, the button is re-enabled at the end of this block.
                if (IsCheck())
                {
                    switch (BusinessType)
                    {
                        case BusinessType.Add:
                            // Passing null makes CreateOrModifyPersonnel build a new Personnel
                            // object.
                            Personnel tmpPersonnel = CreateOrModifyPersonnel(null);
                            // The person is created under FocusNode.Identity; the callback's
                            // newPersonnel supplies the ID every card below is bound to.
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode, newPersonnel) =>
                                {
                                    // The button comes back as soon as the server answers, while
                                    // card processing may still run.
                                    BtnOK.IsEnabled = true;
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        // On failure no cards are processed and the dialog stays
                                        // open.
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1141), LanguageManager.GetString(resultCode)));
                                    }
                                    else
                                    {
                                        //K20 保存成功后添加卡号
                                        if (CardRecordList.Count > 0)
                                        {
                                            // AsynForeachList walks a ToList snapshot. Each item
                                            // handler has to call nextAction once to continue, and
                                            // the second lambda runs after the last card. Three
                                            // cases follow: an unknown card is created, an
                                            // existing unbound card is bound, and a card bound
                                            // elsewhere is detached and rebound.
                                            CommFunction.AsynForeachList(CardRecordList.ToList(), (item, nextAction) =>
                                                {
                                                    //1.判断卡是否被绑定
                                                    BaseViewNode bindPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo);

                                                    //2.是否存在数据库中
                                                    BaseViewNode tmpGetCard = CardHelper.Single.GetCardInfo(item.CardNo);
                                                    //3.添加到数据库
                                                    if (tmpGetCard == null)
                                                    {
                                                        // Only cards unknown to CardHelper reach here;
                                                        // parsing through ulong stores "00123" as "123".
                                                        ulong tmpCardInt;
                                                        // Entries that are not a valid ulong are skipped
                                                        // without a message and the loop moves on.
                                                        if (ulong.TryParse(item.CardNo, out tmpCardInt))
                                                        {
                                                            Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                            newCardInfo.Name = tmpCardInt.ToString();
                                                            newCardInfo.CardNo = tmpCardInt.ToString();
                                                            // New cards are created already bound, with type 1,
                                                            // state 2 and this person's ID; the unbind paths in
                                                            // this dialog write state 1 with PersonnelID 0.
                                                            newCardInfo.CardType = 1;
                                                            newCardInfo.CardState = 2;
                                                            newCardInfo.Remark = string.Empty;
                                                            newCardInfo.PersonnelID = newPersonnel.ID;

                                                            // A failed create is only logged; either way
                                                            // nextAction is called so the remaining cards are
                                                            // still processed.
                                                            CardHelper.Single.CreateCardObject(newCardInfo, (replyResult, newCard) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsError(replyResult))
                                                                    {
                                                                        Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(replyResult)), LogLevel.Error);
                                                                    }
                                                                    else
                                                                    {
                                                                        // The server-assigned ID replaces the local one so
                                                                        // later calls refer to the stored card.
                                                                        newCardInfo.ID = newCard.ID;
                                                                        // item comes from the snapshot, which holds the same
                                                                        // record instances as CardRecordList, so the bound
                                                                        // record gets the card too.
                                                                        item.CardInfo = newCard;
                                                                    }

                                                                    //结束上一个
                                                                    nextAction();
                                                                });
                                                        }
                                                        else
                                                        {
                                                            //结束上一个
                                                            nextAction();
                                                        }
                                                    }
                                                    //4.未被绑定时绑定到人员
                                                    else if (bindPersonnel == null)
                                                    {
                                                        // The card exists with no owner, so it is bound
                                                        // directly to the new person.
                                                        Card tmpCard = tmpGetCard.ObjectInfo as Card;
                                                        // Bind failures are logged and the loop continues.
                                                        PersonnelTreeHelper.Single.BindingCardInfo(tmpCard, newPersonnel.ID, (replyResult) =>
                                                            {
                                                                if (YKTResultCodeHelper.IsError(replyResult))
                                                                {
                                                                    Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(replyResult)), LogLevel.Error);
                                                                }

                                                                //结束上一个
                                                                nextAction();
                                                            });
                                                    }
                                                    else
                                                    {
                                                        // The card is bound to someone else. In Add mode
                                                        // IsCheck rejects such cards, so this branch is only
                                                        // reached if the binding appeared after IsCheck ran.
                                                        Card tmpCard = tmpGetCard.ObjectInfo as Card;
                                                        //如果已经存在先删除旧的关系
                                                        CardHelper.Single.RemoveBindingReletion(tmpCard);

                                                        // Detaches the card from its old owner locally and
                                                        // in storage before binding it to the new person;
                                                        // the bind follows whatever Cmd0x0005 returns.
                                                        tmpCard.PersonnelID = 0;
                                                        tmpCard.CardState = 1;
                                                        YKTCmdHelper.Cmd0x0005((newObject2, resultCode2) =>
                                                            {
                                                                PersonnelTreeHelper.Single.BindingCardInfo(tmpCard, newPersonnel.ID, (replyResult) =>
                                                                    {
                                                                        if (YKTResultCodeHelper.IsError(replyResult))
                                                                        {
                                                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(replyResult)), LogLevel.Error);
                                                                        }
                                                                        //结束上一个
                                                                        nextAction();
                                                                    });
                                                            }, tmpCard);                                                            
                                                    }
                                                }, () =>
                                                {
                                                    //先处理授权组
                                                    if (SelectedAuthorizeGroup > 0 && this.CardRecordList.Count > 0)
                                                    {
                                                        //1.校验授权组是否存在
                                                        var validAuthorize = AuthorizeGroupManagerRecordList.Find(c => c.CurrentObject.ID == SelectedAuthorizeGroup);
                                                        //2.授权组存在时执行授权
                                                        if (validAuthorize != null)
                                                        {
                                                            // Runs the chosen group's authorization for the new
                                                            // person; the dialog closes with OK however that
                                                            // execution dialog ends.
                                                            AuthorizeGroupExcuteDialog tmpDialog = new AuthorizeGroupExcuteDialog(validAuthorize, newPersonnel);
                                                            tmpDialog.ShowDialog((dialogResult) =>
                                                                {
                                                                    DialogResult = DialogResultEx.OK;
                                                                });
                                                        }
                                                        else
                                                        {
                                                            // The chosen group ID is not among the records
                                                            // fetched at load. The Comm_Key2777 prompt offers
                                                            // Yes to reset the form for another entry or No to
                                                            // close.
                                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2777), MessageBoxButtons.YesNO, (dialogResult) =>
                                                                {
                                                                    // Yes keeps the dialog open in Add mode and reruns
                                                                    // Init.
                                                                    if (dialogResult == DialogResultEx.Yes)
                                                                    {
                                                                        //再次初始化
                                                                        Init();
                                                                    }
                                                                    else
                                                                    {
                                                                        DialogResult = DialogResultEx.OK;
                                                                    }
                                                                });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With no group chosen the same Yes/No prompt
                                                        // follows without any authorization.
                                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2777), MessageBoxButtons.YesNO, (dialogResult) =>
                                                            {
                                                                if (dialogResult == DialogResultEx.Yes)
                                                                {
                                                                    Init();
                                                                }
                                                                else
                                                                {
                                                                    DialogResult = DialogResultEx.OK;
                                                                }
                                                            });
                                                    }
                                                });
                                        }
                                        else
                                        {                  
                                            // With no cards there is nothing to bind, and no group
                                            // is applied even if one was selected.
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2777), MessageBoxButtons.YesNO, (dialogResult) =>
                                                {
                                                    if (dialogResult == DialogResultEx.Yes)
                                                    {
                                                        //再次初始化
                                                        Init();
                                                    }
                                                    else
                                                    {
                                                        DialogResult = DialogResultEx.OK;
                                                    }
                                                });
                                        }
                                    }
                                }, FocusNode.Identity,false);

                            // The Add path ends here; everything else happens in the callbacks.
                            break;
                        // Saves the edited person, then reconciles cards: old cards missing from
                        // the form are unauthorized and unbound, kept ones may change type, and
                        // only afterwards new cards are created or bound and given the old
                        // authorizations.
                        case BusinessType.Modify:
                            {
                                if (ModifyObject != null)
                                {
                                    // Only a Personnel edit is handled here.
                                    Personnel personnel = ModifyObject as Personnel;

                                    // Writes the form into the existing object in place, so the
                                    // cached object already holds the edited values before
                                    // Cmd0x0005 reports success or failure.
                                    CreateOrModifyPersonnel(personnel);
                                    // The callback receives the saved object and a result code;
                                    // the card work starts only on success.
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                                        {
                                            BtnOK.IsEnabled = true;
                                            if (YKTResultCodeHelper.IsError(resultCode))
                                            {
                                                // On failure the dialog stays open with its form
                                                // values.
                                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1143), LanguageManager.GetString(resultCode)));
                                            }
                                            else
                                            {
                                                #region 卡号修改 错误时在文本日志中记录

                                                //原卡号的授权对象
                                                Dictionary<string, List<CardAuthorize>> copyDic = null;

                                                //获取之前人员绑定的卡号列表
                                                List<Card> tmpCardInfoList = CardHelper.Single.GetBindingCardInfo(ModifyObject.ID);

                                                //复制原有授权到卡号
                                                Action<Card, Action> copyAction = (newCard, callback) =>
                                                    {
                                                        // copyDic is set only after GetCardAuthorize answers
                                                        // for the first old card. It stays null when the
                                                        // person had no cards, and new cards then get no
                                                        // copied authorizations.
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

                                                //添加或绑定界面上的卡号
                                                Action modifyAction = () =>
                                                    {
                                                        // Same three-way card handling as in Add mode,
                                                        // except that a card already bound is left alone.
                                                        // After IsCheck, such a card can only belong to this
                                                        // person.
                                                        if (CardRecordList.Count > 0)
                                                        {
                                                            CommFunction.AsynForeachList(CardRecordList.ToList(), (item, nextAction) =>
                                                                {
                                                                    //1.判断卡是否被绑定
                                                                    BaseViewNode bindPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(item.CardNo);

                                                                    //2.是否存在数据库中
                                                                    BaseViewNode tmpGetCard = CardHelper.Single.GetCardInfo(item.CardNo);
                                                                    //3.添加到数据库
                                                                    if (tmpGetCard == null)
                                                                    {
                                                                        // The new card object is built before parsing, so a
                                                                        // non-numeric entry leaves it unused.
                                                                        Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                                        ulong tmpCardInt;
                                                                        // Parsing through ulong normalises the stored
                                                                        // number, for example "00123" to "123".
                                                                        if (ulong.TryParse(item.CardNo, out tmpCardInt))
                                                                        {
                                                                            newCardInfo.Name = tmpCardInt.ToString();
                                                                            newCardInfo.CardNo = tmpCardInt.ToString();
                                                                            newCardInfo.CardType = 1;
                                                                            newCardInfo.CardState = 2;
                                                                            newCardInfo.Remark = string.Empty;
                                                                            // The card is created already pointing at the edited
                                                                            // person.
                                                                            newCardInfo.PersonnelID = personnel.ID;
                                                                            CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                                                                {
                                                                                    // A failed create is logged and the card gets no
                                                                                    // authorizations.
                                                                                    if (YKTResultCodeHelper.IsError(resultCode2))
                                                                                    {
                                                                                        Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                                                                        //结束上一个
                                                                                        nextAction();
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // The server ID is copied back so the authorizations
                                                                                        // are copied to the stored card.
                                                                                        newCardInfo.ID = newCard.ID;
                                                                                        // The loop continues only after the authorizations
                                                                                        // are copied.
                                                                                        copyAction(newCardInfo, () =>
                                                                                            {
                                                                                                nextAction();
                                                                                            });
                                                                                    }
                                                                                });
                                                                        }
                                                                        else
                                                                        {
                                                                            nextAction();
                                                                        }
                                                                    }
                                                                    //4.未被绑定时绑定到人员
                                                                    else if (bindPersonnel == null)
                                                                    {
                                                                        // An existing card without owner is bound to the
                                                                        // edited person and then receives the copied
                                                                        // authorizations.
                                                                        Card tmpCard = tmpGetCard.ObjectInfo as Card;
                                                                        PersonnelTreeHelper.Single.BindingCardInfo(tmpCard, personnel.ID, (resultCode2) =>
                                                                            {
                                                                                if (YKTResultCodeHelper.IsError(resultCode2))
                                                                                {
                                                                                    // On a bind failure no authorizations are copied,
                                                                                    // and the loop moves on.
                                                                                    Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                                                                    //结束上一个
                                                                                    nextAction();
                                                                                }
                                                                                else
                                                                                {
                                                                                    //绑定授权
                                                                                    copyAction(tmpCard, () =>
                                                                                        {
                                                                                            // The loop continues only after the authorizations
                                                                                            // are copied.
                                                                                            nextAction();
                                                                                        });
                                                                                }
                                                                            });
                                                                    }
                                                                    else
                                                                    {
                                                                        //结束上一个
                                                                        nextAction();
                                                                    }
                                                                }, () =>
                                                                {
                                                                    // After the last card Comm_Key1144 is shown and
                                                                    // closing it closes the dialog with OK.
                                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1144), dialogResult =>
                                                                        {
                                                                            DialogResult = DialogResultEx.OK;
                                                                        });
                                                                });
                                                        }
                                                        else
                                                        {
                                                            // Without cards in the form the same message closes
                                                            // the dialog.
                                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1144), dialogResult =>
                                                                {
                                                                    DialogResult = DialogResultEx.OK;
                                                                });
                                                        }
                                                    };

                                                // Old cards are reconciled first, and modifyAction
                                                // only runs after the last old card is done.
                                                if (tmpCardInfoList != null && tmpCardInfoList.Count > 0)
                                                {
                                                    // Card numbers are normalised through ulong so that
                                                    // "00123" compares equal to the stored "123".
                                                    // Text that is not a number is kept as typed.
                                                    List<string> cardStrList = CardRecordList.Select(c =>
                                                        {
                                                            ulong tmpCardNo;
                                                            return ulong.TryParse(c.CardNo, out tmpCardNo) ? tmpCardNo.ToString() : c.CardNo;
                                                        }).ToList();

                                                    //获取原卡号的授权对象
                                                    PersonnelTreeHelper.Single.GetCardAuthorize(tmpCardInfoList[0], (resultDic) =>
                                                        {
                                                            // Authorizations are read from the first old card
                                                            // only and reused as the template for every card
                                                            // added later.
                                                            copyDic = resultDic;
                                                            // Old cards are handled one at a time; each branch
                                                            // ends in nextAction.
                                                            CommFunction.AsynForeachList(tmpCardInfoList, (cardItem, nextAction) =>
                                                                {
                                                                    //在修改的卡号中已不存在说明需要解除所有绑定的设备
                                                                    if (!cardStrList.Contains(cardItem.CardNo))
                                                                    {
                                                                        // Removes the card's device authorizations first,
                                                                        // passing true as given; the card is only unbound
                                                                        // after that call answers.
                                                                        PersonnelTreeHelper.Single.UnAuthorizeToCard(new List<int>() { cardItem.ID }, () =>
                                                                            {
                                                                                // If the card has vanished from the card store
                                                                                // meanwhile, there is nothing left to unbind.
                                                                                var tmpCardPersonnel = CardHelper.Single.GetCardInfo(cardItem.ID);
                                                                                if (tmpCardPersonnel != null)
                                                                                {
                                                                                    // The Comm_Key2291 message with name and card number
                                                                                    // is only acknowledged; unbinding continues
                                                                                    // whichever button closes it.
                                                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2291), personnel.Name, cardItem.CardNo), dialogResult =>
                                                                                        {
                                                                                            // Unbinding means no owner and state 1, the same
                                                                                            // values the rebinding path in Add mode writes.
                                                                                            cardItem.PersonnelID = 0;
                                                                                            cardItem.CardState = 1;
                                                                                            // The updated card is saved; the local relation is
                                                                                            // removed only when the save succeeds.
                                                                                            YKTCmdHelper.Cmd0x0005((newObject2, resultCode2) =>
                                                                                                {
                                                                                                    if (YKTResultCodeHelper.IsError(resultCode2))
                                                                                                    {
                                                                                                        // Comm_Key2290 reports the failed unbind with the
                                                                                                        // person's name and card number, and the loop
                                                                                                        // continues.
                                                                                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2290), personnel.Name, cardItem.CardNo));
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // The local card-to-person relation goes only after
                                                                                                        // the server accepted the change.
                                                                                                        CardHelper.Single.RemoveBindingReletion(cardItem);
                                                                                                    }

                                                                                                    // Called on both outcomes so the next old card is
                                                                                                    // processed.
                                                                                                    nextAction();
                                                                                                }, cardItem);
                                                                                        });
                                                                                }
                                                                                else
                                                                                {
                                                                                    // No card, nothing to unbind.
                                                                                    nextAction();
                                                                                }
                                                                            }, true);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Matches numeric entries only, so a non-numeric
                                                                        // entry that matched in cardStrList finds no record
                                                                        // here and its card type is left unchanged.
                                                                        CardInfoRecord tmpRecord = CardRecordList.ToList().Find(c =>
                                                                            {
                                                                                ulong tmpCardNo;
                                                                                return ulong.TryParse(c.CardNo, out tmpCardNo) && tmpCardNo.ToString() == cardItem.CardNo;
                                                                            });

                                                                        // Only a changed card type is saved for a kept card.
                                                                        if (tmpRecord != null && tmpRecord.CardType != (CardType)cardItem.CardType)
                                                                        {
                                                                            //此处仅仅是修改卡类型
                                                                            cardItem.CardType = (int)tmpRecord.CardType;
                                                                            // The save's result is ignored and the loop
                                                                            // continues.
                                                                            YKTCmdHelper.Cmd0x0005((newObject2, resultCode2) =>
                                                                                {
                                                                                    //无论操作成功否结束上一个
                                                                                    nextAction();
                                                                                }, cardItem);
                                                                        }
                                                                        else
                                                                        {
                                                                            //结束上一个
                                                                            nextAction();
                                                                        }
                                                                    }
                                                                }, () =>
                                                                {
                                                                    // New and existing cards from the form are handled
                                                                    // only after every old card is done.
                                                                    modifyAction();
                                                                });
                                                        });
                                                }
                                                else
                                                {
                                                    // Without old cards there is nothing to unbind or
                                                    // copy.
                                                    modifyAction();
                                                }
                                                #endregion
                                            }
                                        }, ModifyObject);
                                }
                                else
                                {
                                    // Modify with no object to edit just closes the dialog.
                                    Close();
                                }
                            }
                            break;
                        // View mode saves nothing.
                        case BusinessType.View:
                        default:
                            break;
                    }
                }
                else
                {
                    BtnOK.IsEnabled = true;
                }
            }
            else
            {
                BtnOK.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
        }

        /// <summary>
        /// 当按下取消按钮时，执行此方法
        /// </summary>
        protected override void OnProcessCancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel does nothing beyond the base behaviour; the serial port is closed in
            // OnClosing.
            base.OnProcessCancelClick(sender, e);
        }

        /// <summary>
        /// 拍照
        /// </summary>
        private void btnDefaultHead_Click(object sender, RoutedEventArgs e)
        {
            // Opens the USB camera dialog for a head photo.
            UsbCameraDialog dialog = new UsbCameraDialog();
            dialog.ShowDialog((dialogResult) =>
            {
                // The photo is taken whenever the camera dialog produced one, regardless of which
                // button closed it, and face recognition is switched on with it.
                if (dialog.PhotoSource != null)
                {
                    HeadPortrait = dialog.PhotoSource;
                    UseFaceRecognition = true;
                }
            });
        }

        /// <summary>
        /// 回调选择文件后的方法
        /// </summary>
        /// <param name="path"></param>
        private void SelectedFileCallBack(string path)
        {
            // A path that does not exist is ignored without a message.
            if (File.Exists(path))
            {
                FileInfo tmpInfo = new FileInfo(path);
                // Integer division: 1,048,575 bytes gives 0 and is accepted, 1,048,576 bytes gives
                // 1 and shows Comm_Key1145.
                if ((tmpInfo.Length / 1024 / 1024) < 1)
                {
                    // The image is loaded through GetImageSourceCompress with 640 and 480 and
                    // becomes the portrait.
                    HeadPortrait = ImageHelper.GetImageSourceCompress(path, 640, 480);
                    UseFaceRecognition = true;
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1145));
                }
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        private bool IsCheck()
        {
            // Checks run in this order and the first failure shows its message and returns false.
            if (string.IsNullOrWhiteSpace(PersonnelName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }

            // Attendance on with class 0 fails with Comm_Key1150.
            if (UseAttendance && SelectedAutoSchedual == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1150));
                return false;
            }

            // Returns the name of another person the card is bound to, or an empty string when the
            // card is unused, blank, or in Modify mode bound to the edited person.
            Func<string, string> checkCardNoFunc = cardNo =>
                {
                    //1.存在卡号 
                    if (!string.IsNullOrWhiteSpace(cardNo))
                    {
                        //2.是否被绑定
                        BaseViewNode cardInfoNode = CardHelper.Single.GetCardInfo(cardNo);
                        // Both the card record and an owner must exist for a conflict.
                        BaseViewNode bindPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(cardNo);
                        // In Add mode any existing owner is a conflict; in Modify mode only an
                        // owner with a different ID.
                        if (cardInfoNode != null && bindPersonnel != null)
                        {
                            // Modify with a null ModifyObject reports no conflict.
                            if (BusinessType == BusinessType.Modify)
                            {
                                if (ModifyObject != null)
                                {
                                    // Example: a card bound to the person being edited returns
                                    // empty and stays allowed.
                                    if (bindPersonnel.Identity.ID != ModifyObject.ID)
                                    {
                                        return bindPersonnel.ObjectInfo.Name;
                                    }
                                }
                            }
                            else
                            {
                                // Add mode: any existing owner blocks the card.
                                return bindPersonnel.ObjectInfo.Name;
                            }
                        }
                    }
                    // Empty means the card may be used.
                    return string.Empty;
                };

            //手机号作为卡号启用时
            if (SystemSettingConfig.Single.UsePhoneNumberToCardNo)
            {
                // Only a non-blank result is treated as a card number.
                string tmpPhoneCardNo = PersonnelTreeHelper.Single.CheckPhoneNumber(PhoneNumber);
                if (!string.IsNullOrWhiteSpace(tmpPhoneCardNo))
                {
                    // An exact string match means the phone card is already listed and nothing is
                    // added.
                    CardInfoRecord tmpPhoneCard = CardRecordList.ToList().Find(c => c.CardNo == tmpPhoneCardNo);
                    if (tmpPhoneCard == null)
                    {
                        // A phone card bound to another person is left out without a message.
                        var tmpErrorStr = checkCardNoFunc(tmpPhoneCardNo);
                        if (string.IsNullOrWhiteSpace(tmpErrorStr))
                        {
                            CardInfoRecord newInfo = new CardInfoRecord();
                            newInfo.CardNo = tmpPhoneCardNo;

                            // The phone card joins the list and goes through the same checks and
                            // save loop as typed cards; it stays in the list even if a later check
                            // fails.
                            CardRecordList.Add(newInfo);
                        }
                    }
                }
            }

            //卡号列表不为空时，校验卡号是否被绑定
            if (CardRecordList.Count > 0)
            {
                // All conflicts are collected so one message lists every blocked card, one line
                // each.
                StringBuilder cardAlreadyExists = new StringBuilder();

                // A snapshot is walked so the list can be read while checking.
                CardRecordList.ToList().ForEach((c) =>
                    {
                        // A blank card yields no conflict here; the blank check below catches it.
                        var tmpErrorStr = checkCardNoFunc(c.CardNo);
                        if (!string.IsNullOrWhiteSpace(tmpErrorStr))
                        {
                            cardAlreadyExists.AppendLine(string.Format(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1886), c.CardNo, tmpErrorStr));
                        }
                    });

                //1.空卡号检查
                int tmpCount = CardRecordList.Count(c => string.IsNullOrWhiteSpace(c.CardNo));
                // Blank entries are reported before conflicts, even though the conflicts were
                // gathered first.
                if (tmpCount > 0)
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1151)));
                    return false;
                }

                //2.是否被绑定
                if (cardAlreadyExists.Length > 0)
                {
                    // The message lists each conflicting card with its owner.
                    MessageBoxEx.ShowDialog(cardAlreadyExists.ToString());
                    return false;
                }
            }

            // Face recognition needs a photo; the photo sources turn the switch on, but the
            // operator can also turn it on by hand.
            if (UseFaceRecognition && HeadPortrait == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1152));
                return false;
            }

            // Passing means the save may start.
            return true;
        }

        /// <summary>
        /// 启用读卡软件
        /// </summary>
        private void SwitchButton_Checked( object sender, RoutedEventArgs e )
        {
            //1.获取当前端口号
            int tmpComNum = Selnetix.Comm.Helper.SerialHelper.GetComNum();
            // GetComNum returns -1 when no port is found; the name is formed before that check, so
            // it reads COM-1 in that case but is not opened.
            SerialPortUtil.PortName = string.Format("COM{0}", tmpComNum);
            //2.启动时
            if (tmpComNum != -1)
            {
                // The error callback switches the reader back off and shows the port's error text.
                SerialPortUtil.OpenPort((errorStr) =>
                {
                    UseCardSender = false;
                    MessageBoxEx.ShowDialog(errorStr);
                });
            }
            else
            {
                // Without a port the switch is turned back off and Comm_Key80 is shown.
                UseCardSender = false;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key80));
            }
        }

        private void SwitchButton_Unchecked( object sender, RoutedEventArgs e )
        {
            // Closing is only attempted on an open port; close errors are shown.
            if (SerialPortUtil.IsOpen)
            {
                SerialPortUtil.ClosePort((errorStr) =>
                {
                    MessageBoxEx.ShowDialog(errorStr);
                });
            }
        }

        private void SerialPortUtil_DataReceived( DataReceivedEventArgs e )
        {
            //转数字时添加卡号
            ulong tmpInt;
            // Only data that parses as an unsigned number becomes a card, and "0042" is added as
            // "42". No count limit or duplicate check applies here, unlike btnAddCard.
            if (!string.IsNullOrWhiteSpace(e.DataReceived) && ulong.TryParse(e.DataReceived, out tmpInt))
            {
                // The add is queued on the dialog's Dispatcher because CardRecordList is a
                // dependency property bound to the UI, which can only be touched from the
                // dispatcher's thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The captured tmpInt is the value parsed above.
                    CardRecordList.Add(new CardInfoRecord()
                    {
                        CardNo = tmpInt.ToString()
                    });
                }));
            }
        }

        /// <summary>
        /// 添加新卡号
        /// </summary>
        private void btnAddCard_Click(object sender, RoutedEventArgs e)
        {
            // At most 10 card entries; the tenth click and beyond show Comm_Key1155.
            if (CardRecordList.Count < 10)
            {
                // An existing blank entry must be filled first.
                CardInfoRecord emptyCard = CardRecordList.ToList().Find(c => string.IsNullOrWhiteSpace(c.CardNo));
                // Counting distinct numbers detects duplicates: entries "1" and "1" give 1
                // distinct against 2 entries, so Comm_Key1153 is shown.
                int tmpDistinctCardCount = CardRecordList.Select(c => c.CardNo).Distinct().ToList().Count;
                if (emptyCard == null)
                {
                    //不存在空值时
                    if ((tmpDistinctCardCount) == CardRecordList.Count)
                    {
                        // A blank entry is added for typing and the hint hidden.
                        CardRecordList.Add(new CardInfoRecord());
                        CardInfoVisibilty = Visibility.Collapsed;
                    }
                    else
                    {
                        // Duplicate numbers block adding another entry.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1153));

                    }
                }
                else
                {
                    // A blank entry blocks adding another.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1154));
                }
            }
            else
            {
                // The 10-entry limit is reached.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1155));
            }
        }

        /// <summary>
        /// 删除卡号
        /// </summary>
        private void btnDeleteCard_Click( object sender, RoutedEventArgs e )
        {
            // The delete button's Tag carries the record it belongs to.
            if (CardRecordList.Count > 0)
            {
                // A sender that is not a PathButton would make this throw.
                CardInfoRecord tag = (sender as PathButton).Tag as CardInfoRecord;
                if (tag != null)
                {
                    CardRecordList.Remove(tag);
                }
            }

            // The hint shows again once the list is empty.
            if (CardRecordList.Count == 0)
            {
                CardInfoVisibilty = Visibility.Visible;
            }
        }

        /// <summary>
        /// 添加手指
        /// </summary>
        private void btnAddFinger_Click(object sender, RoutedEventArgs e)
        {
            // Up to three fingers; a fourth shows Comm_Key1158.
            if (FingerImageList.Count < 3)
            {
                UsbFingerGatherDialog tmpDialog = new UsbFingerGatherDialog();
                tmpDialog.ShowDialog(dialogResult =>
                    {
                        if (dialogResult.DialogResult == DialogResultEx.OK)
                        {
                            // Finds the smallest 1-based index not in use. Example: indexes 1 and
                            // 3 present gives 2.
                            int index = 1;
                            while (true)
                            {
                                // The search repeats over a snapshot for each candidate index.
                                FingerPthotoRecord findRecord = FingerImageList.ToList().Find(c => c.IndexStr == index);
                                //如果没有找到这个索引那么跳出
                                if (findRecord == null)
                                {
                                    break;
                                }

                                //递增索引
                                index++;
                            }

                            // The gathered template is stored with that index.
                            FingerPthotoRecord tmpRecord = new FingerPthotoRecord(index, tmpDialog.FingerBuffer);
                            // Inserting at index - 1 keeps the list ordered: with [1, 3] the new 2
                            // goes to position 1, giving [1, 2, 3].
                            FingerImageList.Insert(index - 1, tmpRecord);
                        }
                    });
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1158));
            }
        }

        private void textBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked text's Tag holds the finger record; removing it frees that index for the
            // next add.
            FingerPthotoRecord tmpRecord = (sender as TextBlock).Tag as FingerPthotoRecord;
                            FingerImageList.Remove(tmpRecord);
            }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Unsubscribes first so no card is queued while the port closes.
            SerialPortUtil.DataReceived -= SerialPortUtil_DataReceived;
            // Close errors are ignored here.
            SerialPortUtil.ClosePort((errorStr) =>
            {
            });
            // After this, nothing in the dialog may touch SerialPortUtil, including the Wiegand
            // type callback.
            SerialPortUtil = null;
        }

        /// <summary>
        /// 拓展类型管理
        /// </summary>
        private void btnTypeManager_Click(object sender, RoutedEventArgs e)
        {
            // Opens the extended-type editor and then rebuilds the job and type choices.
            TypeExManagerDialog dialog = new TypeExManagerDialog();
            // The lists are rebuilt whatever result the editor returns.
            dialog.ShowDialog(dialogResultArgs =>
                {
                    // The lists are cleared first, so if ExDataList is empty, no job or type
                    // choices remain; the selected texts are kept.
                    JobList = new ObservableCollection<string>();
                    TypeList = new ObservableCollection<string>();

                    if (YKTCmdHelper.ExDataList != null && YKTCmdHelper.ExDataList.Count > 0)
                    {
                        JobList = new ObservableCollection<string>(YKTCmdHelper.ExDataList.FindAll(c => c.Type == ExType.Job).Select(c => c.Name).ToList());
                        TypeList = new ObservableCollection<string>(YKTCmdHelper.ExDataList.FindAll(c => c.Type == ExType.PersonnelType).Select(c => c.Name).ToList());
                    }
                });
        }

        private void btnGetIDCardInfo_Click(object sender, RoutedEventArgs e)
        {
            // Only a handle of 0 triggers ConnectDevice; any other stored value is reused as is.
            if (IDCardMachine == 0)
            {
                // The handle is kept for later clicks.
                IDCardMachine = IDCardHelper.Single.ConnectDevice();
            }

            // Only a positive handle counts as connected; otherwise Comm_Key2550 is shown.
            if (IDCardMachine > 0)
            {
                try
                {
                    // A null result means no card was read and Comm_Key2552 is shown with the
                    // Comm_Key2779 text.
                    IDCardInfo tmpIDCard = IDCardHelper.Single.ReadIDCard();
                    if (tmpIDCard != null)
                    {
                        PersonnelName = tmpIDCard.Name;
                        // Any sex text other than the localized Man text maps to Woman.
                        SelectedSex = LanguageManager.GetString(SexType.Man) == tmpIDCard.Sex ? SexType.Man : SexType.Woman;

                        foreach (var item in NationList)
                        {
                            // The character 族 is removed from each option's text before comparing
                            // it with the card's nation; the first match wins and no match keeps
                            // the current nation.
                            if (item.Value.Replace("族", "") == tmpIDCard.Nation)
                            {
                                SelectedNation = item.Key;
                                break;
                            }
                        }

                        // Birth is read as yyyyMMdd, for example "19900115" giving year 1990,
                        // month 1 and day 15. A shorter string makes Substring throw, which the
                        // catch below reports.
                        string tmpYear = tmpIDCard.Birth.Substring(0, 4);
                        string tmpMonth = tmpIDCard.Birth.Substring(4, 2);
                        string tmpDay = tmpIDCard.Birth.Substring(6, 2);
                        int tmpYearInt, tmpMothInt, tmpDayInt;
                        // Non-numeric parts leave Birthday unchanged; an impossible date such as
                        // month 13 makes the constructor throw and the catch reports it.
                        if (int.TryParse(tmpYear, out tmpYearInt) && int.TryParse(tmpMonth, out tmpMothInt) && int.TryParse(tmpDay, out tmpDayInt))
                        {
                            Birthday = new DateTime(tmpYearInt, tmpMothInt, tmpDayInt);
                        }

                        CredentialsNum = tmpIDCard.IDNum;
                        IssuingAuthority = tmpIDCard.SignOrg;
                        // The card photo replaces the portrait and face recognition is switched
                        // on.
                        HeadPortrait = ImageHelper.GetBitmapImage(tmpIDCard.IMG);
                        Location = tmpIDCard.Address;

                        UseFaceRecognition = true;

                        if (!string.IsNullOrWhiteSpace(CredentialsNum))
                        {
                            int tmpAddress;
                            // The first two digits of the ID number are looked up in
                            // AddressCodeDic. The resulting name is matched against the native
                            // places of the currently selected nationality, which this read does
                            // not change.
                            if (int.TryParse(CredentialsNum.Substring(0, 2), out tmpAddress) && IDCardHelper.Single.AddressCodeDic.ContainsKey(tmpAddress))
                            {
                                string tmpNativePlaceName = IDCardHelper.Single.AddressCodeDic[tmpAddress];
                                // The first place with an equal Name is selected; no match keeps
                                // the current one.
                                foreach (var item in NativePlaceList)
                                {
                                    if (item.Value.Name == tmpNativePlaceName)
                                    {
                                        SelectedNativePlace = item.Key;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2552), LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2779)));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during the read or mapping is shown with Comm_Key2552 and its
                    // message; fields set before it keep their new values.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2552), ex.Message));
                }
            }
            else
            {
                // No usable device handle.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2550));
            }
        }

        /// <summary>
        /// 根据界面数据创建或修改人员对象
        /// </summary>
        private Personnel CreateOrModifyPersonnel(Personnel fillPersonnel = null)
        {
            Personnel tmpPersonnel;
            // A given person is updated in place, so Modify changes the cached object itself; null
            // creates a new object.
            if (fillPersonnel != null)
            {
                tmpPersonnel = fillPersonnel;
            }
            else
            {
                tmpPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
            }

            // FingerData is cleared and rebuilt from the form, so removed fingers are dropped.
            tmpPersonnel.FingerData.Clear();
            tmpPersonnel.Name = PersonnelName;
            tmpPersonnel.PhoneNumber = PhoneNumber;
            tmpPersonnel.Sex = SelectedSex;
            tmpPersonnel.Email = Email;
            tmpPersonnel.CredentialsType = SelectedCredentials;
            tmpPersonnel.CredentialsNum = CredentialsNum;
            tmpPersonnel.Nationality = SelectedNationality;
            tmpPersonnel.NativePlace = SelectedNativePlace;
            tmpPersonnel.Nation = SelectedNation;
            tmpPersonnel.Birthday = Birthday;
            tmpPersonnel.PoliticalStatus = SelectedPoliticalStatus;
            tmpPersonnel.Household = SelectedHousehold;
            tmpPersonnel.RegisteredResidence = RegisteredResidence;
            tmpPersonnel.IssuingAuthority = IssuingAuthority;
            tmpPersonnel.Education = SelectedEducation;
            tmpPersonnel.AcademicDegree = SelectedAcademicDegree;
            tmpPersonnel.GraduateTime = GraduateTime;
            tmpPersonnel.GraduateSchool = GraduateSchool;
            tmpPersonnel.Location = Location;
            tmpPersonnel.Remark = Remark;
            // Without a photo the existing HeadPortraitBuff is left as it was.
            if (HeadPortrait != null)
            {
                tmpPersonnel.HeadPortraitBuff = ImageHelper.ImageSourceToByteArray(HeadPortrait);
            }
            tmpPersonnel.UseCardPwd = UseCardPwd;
            tmpPersonnel.UseAttendance = UseAttendance;
            tmpPersonnel.Password = Password;
            tmpPersonnel.ClassesID = SelectedAutoSchedual;
            tmpPersonnel.UseFaceRecognition = UseFaceRecognition;
            tmpPersonnel.FaceID = FaceID;
            tmpPersonnel.PCode = PCode;
            tmpPersonnel.Job = SelectedJob;
            tmpPersonnel.PersonnelType = SelectedType;

            //指纹数据
            if (FingerImageList.Count > 0)
            {
                foreach (var item in FingerImageList)
                {
                    // Keys are the 1-based indexes minus one, so finger 1 is stored under 0;
                    // duplicates and null buffers are skipped.
                    if (!tmpPersonnel.FingerData.ContainsKey(item.IndexStr - 1) && item.FingerBuffer != null)
                    {
                        tmpPersonnel.FingerData.Add(item.IndexStr - 1, item.FingerBuffer);
                    }
                }
            }

            // The caller saves the object; nothing here talks to the server.
            return tmpPersonnel;
        }

        /// <summary>
        /// 将人员对象填充到界面
        /// </summary>
        private void Fill(Personnel fillPersonnel)
        {
            // Copies a stored person into the form; it is called from Init for ModifyObject only.
            if (fillPersonnel != null)
            {
                Personnel tmpPersonnel = fillPersonnel;

                PersonnelName = tmpPersonnel.Name;
                PhoneNumber = tmpPersonnel.PhoneNumber;
                SelectedSex = tmpPersonnel.Sex;
                Email = tmpPersonnel.Email;
                SelectedCredentials = tmpPersonnel.CredentialsType;
                CredentialsNum = tmpPersonnel.CredentialsNum;
                // Nationality is set first because its callback resets the native place set on the
                // next line.
                SelectedNationality = tmpPersonnel.Nationality;
                SelectedNativePlace = tmpPersonnel.NativePlace;
                SelectedNation = tmpPersonnel.Nation;
                Birthday = tmpPersonnel.Birthday;
                SelectedPoliticalStatus = tmpPersonnel.PoliticalStatus;
                SelectedHousehold = tmpPersonnel.Household;
                RegisteredResidence = tmpPersonnel.RegisteredResidence;
                IssuingAuthority = tmpPersonnel.IssuingAuthority;
                SelectedEducation = tmpPersonnel.Education;
                SelectedAcademicDegree = tmpPersonnel.AcademicDegree;
                GraduateTime = tmpPersonnel.GraduateTime;
                GraduateSchool = tmpPersonnel.GraduateSchool;
                Location = tmpPersonnel.Location;
                Remark = tmpPersonnel.Remark;
                // The stored buffer gives a first portrait at once; the request below may replace
                // it.
                HeadPortrait = ImageHelper.GetBitmapImage(tmpPersonnel.HeadPortraitBuff);
                UseCardPwd = tmpPersonnel.UseCardPwd;
                UseAttendance = tmpPersonnel.UseAttendance;
                Password = tmpPersonnel.Password;
                SelectedAutoSchedual = tmpPersonnel.ClassesID;
                UseFaceRecognition = tmpPersonnel.UseFaceRecognition;
                FaceID = tmpPersonnel.FaceID;
                PCode = tmpPersonnel.PCode;
                SelectedJob = tmpPersonnel.Job;
                SelectedType = tmpPersonnel.PersonnelType;
                // MachineID is shown as FingerCode but not written back when saving.
                FingerCode = tmpPersonnel.MachineID;

                //指纹数据
                if (tmpPersonnel.FingerData.Count > 0)
                {
                    foreach (var item in tmpPersonnel.FingerData)
                    {
                        // Stored keys are 0-based, the form's indexes 1-based, so key 0 shows as
                        // finger 1.
                        FingerImageList.Add(new FingerPthotoRecord(item.Key + 1, item.Value));
                    }
                }

                //获取头像
                YKTCmdHelper.Cmd0x00FE((perDic) =>
                    {
                        // The portrait is only replaced when the reply contains this person's ID.
                        if (perDic.ContainsKey(tmpPersonnel.ID))
                        {
                            HeadPortrait = ImageHelper.GetBitmapImage(perDic[tmpPersonnel.ID]);
                        }
                    }, new List<int>() { ModifyObject.ID });
            }
        }
    }
}
