/*
 * Runs a WPF popup that grants access for checked people on checked doors and lift controllers
 * across several controller families, then lists a result per pair. The constructor seeds the
 * option lists, and the Loaded handler turns the cached door and device tree nodes into checkable
 * rows, groups their owning devices and shows only the option panels whose door or device types
 * occur. Dependency properties hold the per-family settings the XAML binds to. AuthorizeProcess
 * reads them into one parameter object per family, makes one helper per family that has checked
 * doors, and passes the helpers to CommFunction.AsynForeachList while it adds up results and
 * counters. When any pair fails it offers to run AuthorizeProcess again with only the failing
 * people and doors, and closing the window sets IsStop on the helpers of the latest run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Mellatro.Struct;
using Selnetix.DataBase;
using System.Collections.ObjectModel;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.F396.Struct;
using System.Data;
using Selnetix.Language;
using Selnetix.F370_390.SDK;
using Selnetix.Config;

namespace Selnetix.YKT.Windows
{
    public partial class AuthorizeDialog : BasePopupWindow
    {
        /// <summary>
        /// Device tree nodes from the caller. Loaded turns each CU5816A node in it into a row of
        /// its own and counts BHCommDevice nodes in it to decide whether time group names are
        /// applied. Loaded reads it whenever people were passed in, so it is expected to be
        /// non-null then.
        /// </summary>
        public List<BaseViewNode> DeviceNodeList { get; set; }
        /// <summary>
        /// Door tree nodes from the caller, never filtered. Each node's Parent is read as the
        /// owning device: the constructor builds the DK and S7 time rows only from the first node's
        /// parent, and Loaded groups devices and picks panels from the parents' types.
        /// </summary>
        public List<BaseViewNode> CacheDoorNodeList { get; set; }
        /// <summary>
        /// Unfiltered people from the caller. PersonnelList is a separate collection copied from
        /// it, so the person search can clear and replace the shown list while this one stays
        /// whole. The retry path also looks people up here by personnel ID.
        /// </summary>
        public List<AuthorizePersonnelRecord> CachePersonnelList { get; set; }
        /// <summary>
        /// Header check box of the door grid, captured by CheckBox_Loaded1 when that control loads.
        /// chk_Device_Checked2 writes to it, so that handler relies on the Loaded event having
        /// fired first.
        /// </summary>
        public CheckBox DevChkBox { get; private set; }
        /// <summary>
        /// Header check box of the person grid, captured by CheckBox_Loaded2 and written by
        /// chk_Card_Checked2 in the same way as DevChkBox.
        /// </summary>
        public CheckBox CardChkBox { get; private set; }

        /// <summary>
        /// Helpers of the most recent AuthorizeProcess run, one per family with checked doors.
        /// Every run, retries included, replaces the list, so OnClosing reaches only the helpers of
        /// the latest run.
        /// </summary>
        private List<BaseAuthorize> authorizeHelperList;

        /// <summary>
        /// Devices that own the listed doors, grouped first by ObjectType and then by Identity.
        /// Loaded adds each device once. A device reached again through another of its doors is
        /// skipped by the ContainsKey checks, so two doors on one controller give one entry.
        /// </summary>
        public Dictionary<ObjectType, Dictionary<IdentityGUID, Selnetix.DataStructure.Device>> AuthorizeDevDic { get; set; }

        /// <summary>
        /// Snapshot of every door row, taken at the end of Loaded. The door search filters from it
        /// and btnOK passes it, so a run covers every checked row, even rows the current search
        /// hides. Until Loaded has built the rows it is the empty list made in the constructor.
        /// </summary>
        public List<DoorInfoRecord> AllDoorInfoList { get; set; }

        /// <summary>
        /// Weekly pass times edited through EditPassageTimeWeekRecordDialog. It is null until that
        /// dialog closes with OK. ConvertWeekly and ConvertTimeGroupF396 turn it into the F398 and
        /// F396 schedules, and each of them treats null in its own way.
        /// </summary>
        public List<PassageTimeWeekRecord> F395PassageTimeList { get; set; }

        /// <summary>
        /// Shows the DK option panel. Loaded sets it to Visible when any door node's type is
        /// DK402Door or derives from it, and it stays Collapsed otherwise.
        /// </summary>
        public static readonly DependencyProperty DKExpanderVisibilityProperty =
                  DependencyProperty.Register("DKExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility DKExpanderVisibility
        {
            get { return (Visibility)GetValue(DKExpanderVisibilityProperty); }
            set { SetValue(DKExpanderVisibilityProperty, value); }
        }


        /// <summary>
        /// DK card user type choices, filled by CommHelper.Fill in the constructor. The selected
        /// value is cast to int and sent as the DK AuthorizeType.
        /// </summary>
        public static readonly DependencyProperty CardUserTypeListProperty =
                 DependencyProperty.Register("CardUserTypeList", typeof(ObservableCollection<KeyValuePair<CardUserType, string>>), typeof(AuthorizeDialog),
               new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<CardUserType, string>> CardUserTypeList
        {
            get { return (ObservableCollection<KeyValuePair<CardUserType, string>>)GetValue(CardUserTypeListProperty); }
            set { SetValue(CardUserTypeListProperty, value); }
        }

        /// <summary>
        /// Defaults to Manager, so the DK AuthorizeType is Manager unless the user picks another
        /// entry.
        /// </summary>
        public static readonly DependencyProperty SelectedCardUserTypeProperty =
                  DependencyProperty.Register("SelectedCardUserType", typeof(CardUserType), typeof(AuthorizeDialog),
                new PropertyMetadata(CardUserType.Manager));
        public CardUserType SelectedCardUserType
        {
            get { return (CardUserType)GetValue(SelectedCardUserTypeProperty); }
            set { SetValue(SelectedCardUserTypeProperty, value); }
        }


        /// <summary>
        /// One row per Mellatro AuthorizeGroup value. The constructor builds these rows only when
        /// the first door has a parent. PassageOfTimeRecord.ConvertToByte packs the rows into the
        /// DK PermissionLimit, and an empty list is passed as it is.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListProperty =
               DependencyProperty.Register("TimeIntervalList", typeof(ObservableCollection<PassageOfTimeRecord>), typeof(AuthorizeDialog),
             new PropertyMetadata(null));

        public ObservableCollection<PassageOfTimeRecord> TimeIntervalList
        {
            get { return (ObservableCollection<PassageOfTimeRecord>)GetValue(TimeIntervalListProperty); }
            set { SetValue(TimeIntervalListProperty, value); }
        }




        /// <summary>
        /// Unsigned value copied unchanged into the DK parameters. It defaults to 0.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
                   DependencyProperty.Register("Password", typeof(uint), typeof(AuthorizeDialog),
                 new PropertyMetadata((uint)0));
        public uint Password
        {
            get { return (uint)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        /// <summary>
        /// Defaults to true. AuthorizeProcess sends 49 when it is true and 48 when it is false as
        /// the DK HolidayLimit.
        /// </summary>
        public static readonly DependencyProperty UseHolidayLimitToDKProperty =
                 DependencyProperty.Register("UseHolidayLimitToDK", typeof(bool), typeof(AuthorizeDialog),
                    new PropertyMetadata(true));
        public bool UseHolidayLimitToDK
        {
            get { return (bool)GetValue(UseHolidayLimitToDKProperty); }
            set { SetValue(UseHolidayLimitToDKProperty, value); }
        }


        /// <summary>
        /// Shows the BL panel when any door node's type is BHCommDoor or derives from it.
        /// </summary>
        public static readonly DependencyProperty BLExpanderVisibilityProperty =
                 DependencyProperty.Register("BLExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility BLExpanderVisibility
        {
            get { return (Visibility)GetValue(BLExpanderVisibilityProperty); }
            set { SetValue(BLExpanderVisibilityProperty, value); }
        }


        /// <summary>
        /// BL time group choices. When exactly one BHCommDevice is among the device nodes, Loaded
        /// puts that device's own group names in front of the labels.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalGroupListProperty =
            DependencyProperty.Register("TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(AuthorizeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<TimeIntervalGroup, string>> TimeIntervalGroupList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>)GetValue(TimeIntervalGroupListProperty);
            }
            set
            {
                SetValue(TimeIntervalGroupListProperty, value);
            }
        }

        /// <summary>
        /// Sent as the BL OpenDoorTimeInterval, cast to int. It defaults to Group1, and Loaded sets
        /// it again after renaming the labels.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeIntervalGroupProperty =
            DependencyProperty.Register("SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(AuthorizeDialog), new PropertyMetadata(TimeIntervalGroup.Group1));
        public TimeIntervalGroup SelectedTimeIntervalGroup
        {
            get
            {
                return (TimeIntervalGroup)GetValue(SelectedTimeIntervalGroupProperty);
            }
            set
            {
                SetValue(SelectedTimeIntervalGroupProperty, value);
            }
        }

        /// <summary>
        /// BL expiry date, and also the gate for every run. AuthorizeProcess only shows the
        /// Comm_Key2256 message unless this date is later than the current time, whatever doors are
        /// checked.
        /// </summary>
        public static readonly DependencyProperty ValidityToBLProperty =
            DependencyProperty.Register("ValidityToBL", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(new DateTime(2088, 12, 30, 23, 59, 59)));
        public DateTime ValidityToBL
        {
            get
            {
                return (DateTime)GetValue(ValidityToBLProperty);
            }
            set
            {
                SetValue(ValidityToBLProperty, value);
            }
        }
        /// <summary>
        /// BL privilege choices. CommHelper.Fill receives AuthorizePrivilege.Manager here, while
        /// the CU5816 list is filled without an argument.
        /// </summary>
        public static readonly DependencyProperty AuthorizePrivilegeListProperty =
            DependencyProperty.Register("AuthorizePrivilegeList", typeof(ObservableCollection<KeyValuePair<AuthorizePrivilege, string>>), typeof(AuthorizeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<AuthorizePrivilege, string>> AuthorizePrivilegeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<AuthorizePrivilege, string>>)GetValue(AuthorizePrivilegeListProperty);
            }
            set
            {
                SetValue(AuthorizePrivilegeListProperty, value);
            }
        }

        /// <summary>
        /// Sent as the BL Privilege, cast to int. It defaults to Normal.
        /// </summary>
        public static readonly DependencyProperty SelectedAuthorizePrivilegeProperty =
            DependencyProperty.Register("SelectedAuthorizePrivilege", typeof(AuthorizePrivilege), typeof(AuthorizeDialog), new PropertyMetadata(AuthorizePrivilege.Normal));
        public AuthorizePrivilege SelectedAuthorizePrivilege
        {
            get
            {
                return (AuthorizePrivilege)GetValue(SelectedAuthorizePrivilegeProperty);
            }
            set
            {
                SetValue(SelectedAuthorizePrivilegeProperty, value);
            }
        }

        /// <summary>
        /// Passed to the BL parameters as a plain bool, unlike the DK and S7 holiday flags, which
        /// become 49 or 48.
        /// </summary>
        public static readonly DependencyProperty UseHolidayLimitToBLProperty =
            DependencyProperty.Register("UseHolidayLimitToBL", typeof(bool), typeof(AuthorizeDialog), new PropertyMetadata(false));
        public bool UseHolidayLimitToBL
        {
            get
            {
                return (bool)GetValue(UseHolidayLimitToBLProperty);
            }
            set
            {
                SetValue(UseHolidayLimitToBLProperty, value);
            }
        }

        /// <summary>
        /// Used only when UseOpenDoorCount is true. Otherwise the BL OpenDoorCount becomes
        /// UInt16.MaxValue, 65535. With the box checked and the default value, 10 is sent.
        /// </summary>
        public static readonly DependencyProperty BLOpenDoorCountProperty =
             DependencyProperty.Register("BLOpenDoorCount", typeof(int), typeof(AuthorizeDialog), new PropertyMetadata(10));
        public int BLOpenDoorCount
        {
            get
            {
                return (int)GetValue(BLOpenDoorCountProperty);
            }
            set
            {
                SetValue(BLOpenDoorCountProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, so BL cards get 65535 as the open count until the user checks it.
        /// </summary>
        public static readonly DependencyProperty UseOpenDoorCountProperty =
             DependencyProperty.Register("UseOpenDoorCount", typeof(bool), typeof(AuthorizeDialog), new PropertyMetadata(false));
        public bool UseOpenDoorCount
        {
            get
            {
                return (bool)GetValue(UseOpenDoorCountProperty);
            }
            set
            {
                SetValue(UseOpenDoorCountProperty, value);
            }
        }

        /// <summary>
        /// Shows the S7 panel when any door node's type is S7Door or derives from it.
        /// </summary>
        public static readonly DependencyProperty S7ExpanderVisibilityProperty =
                 DependencyProperty.Register("S7ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility S7ExpanderVisibility
        {
            get { return (Visibility)GetValue(S7ExpanderVisibilityProperty); }
            set { SetValue(S7ExpanderVisibilityProperty, value); }
        }


        /// <summary>
        /// S7 user card type choices. The selected value is cast to int and sent as the S7
        /// AuthorizeType.
        /// </summary>
        public static readonly DependencyProperty UserCardTypeS7ListProperty =
             DependencyProperty.Register("UserCardTypeS7List", typeof(ObservableCollection<KeyValuePair<UserCardTypeS7, string>>), typeof(AuthorizeDialog),
           new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<UserCardTypeS7, string>> UserCardTypeS7List
        {
            get { return (ObservableCollection<KeyValuePair<UserCardTypeS7, string>>)GetValue(UserCardTypeS7ListProperty); }
            set { SetValue(UserCardTypeS7ListProperty, value); }
        }

        public static readonly DependencyProperty SelectedUserCardTypeS7Property =
             DependencyProperty.Register("SelectedUserCardTypeS7", typeof(UserCardTypeS7), typeof(AuthorizeDialog),
           new PropertyMetadata(UserCardTypeS7.User));
        public UserCardTypeS7 SelectedUserCardTypeS7
        {
            get { return (UserCardTypeS7)GetValue(SelectedUserCardTypeS7Property); }
            set { SetValue(SelectedUserCardTypeS7Property, value); }
        }

        /// <summary>
        /// Built the same way as TimeIntervalList but from separate records, so S7 choices leave
        /// the DK rows untouched. ConvertToByte packs it into the S7 PermissionLimit.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalListS7Property =
             DependencyProperty.Register("TimeIntervalListS7", typeof(ObservableCollection<PassageOfTimeRecord>), typeof(AuthorizeDialog),
           new PropertyMetadata(null));

        public ObservableCollection<PassageOfTimeRecord> TimeIntervalListS7
        {
            get { return (ObservableCollection<PassageOfTimeRecord>)GetValue(TimeIntervalListS7Property); }
            set { SetValue(TimeIntervalListS7Property, value); }
        }
        /// <summary>
        /// Defaults to true. It becomes 49 or 48 in the S7 HolidayLimit, by the same rule as the DK
        /// flag.
        /// </summary>
        public static readonly DependencyProperty UseHolidayLimitToS7Property =
                    DependencyProperty.Register("UseHolidayLimitToS7", typeof(bool), typeof(AuthorizeDialog),
                       new PropertyMetadata(true));
        public bool UseHolidayLimitToS7
        {
            get { return (bool)GetValue(UseHolidayLimitToS7Property); }
            set { SetValue(UseHolidayLimitToS7Property, value); }
        }

        /// <summary>
        /// Cast to byte for the S7 NumOfTime. In the default unchecked context, values outside 0 to
        /// 255 wrap around: 300 becomes 44 and -1 becomes 255.
        /// </summary>
        public static readonly DependencyProperty NumOfTimeProperty =
                   DependencyProperty.Register("NumOfTime", typeof(int), typeof(AuthorizeDialog),
                 new PropertyMetadata(10));
        public int NumOfTime
        {
            get { return (int)GetValue(NumOfTimeProperty); }
            set { SetValue(NumOfTimeProperty, value); }
        }

        /// <summary>
        /// The default is computed once, when the class's static fields are initialized: a fixed
        /// late day of the year fifty years after that moment. Dialogs opened later in the same
        /// process reuse that value.
        /// </summary>
        public static readonly DependencyProperty ValidityToS7Property =
            DependencyProperty.Register("ValidityToS7", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(new DateTime(DateTime.Now.AddYears(50).Year, 12, 30, 23, 59, 59)));
        public DateTime ValidityToS7
        {
            get
            {
                return (DateTime)GetValue(ValidityToS7Property);
            }
            set
            {
                SetValue(ValidityToS7Property, value);
            }
        }

        /// <summary>
        /// Shows the F398 panel when any door node derives from F398CommDoor.
        /// </summary>
        public static readonly DependencyProperty F398ExpanderVisibilityProperty =
                 DependencyProperty.Register("F398ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility F398ExpanderVisibility
        {
            get { return (Visibility)GetValue(F398ExpanderVisibilityProperty); }
            set { SetValue(F398ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// Sent only when F398VisitorVisibility is Visible, which means some door's parent is an
        /// F398. Otherwise false is sent, whatever the check box shows.
        /// </summary>
        public static readonly DependencyProperty UseVisitorProperty =
                   DependencyProperty.Register("UseVisitor", typeof(bool), typeof(AuthorizeDialog),
                 new PropertyMetadata(false));
        public bool UseVisitor
        {
            get { return (bool)GetValue(UseVisitorProperty); }
            set { SetValue(UseVisitorProperty, value); }
        }

        /// <summary>
        /// When true, which is the default, the F398 PassCount is fixed at 10000 and PassCount is
        /// ignored. When false, PassCount is sent; its default is 100.
        /// </summary>
        public static readonly DependencyProperty UsePassCountProperty =
                   DependencyProperty.Register("UsePassCount", typeof(bool), typeof(AuthorizeDialog),
                 new PropertyMetadata(true));
        public bool UsePassCount
        {
            get { return (bool)GetValue(UsePassCountProperty); }
            set { SetValue(UsePassCountProperty, value); }
        }

        /// <summary>
        /// When true, which is the default, the F398 StartTs is -1 instead of a converted
        /// AuthorizeBeginTime.
        /// </summary>
        public static readonly DependencyProperty UseBeginTimeProperty =
                    DependencyProperty.Register("UseBeginTime", typeof(bool), typeof(AuthorizeDialog),
                  new PropertyMetadata(true));
        public bool UseBeginTime
        {
            get { return (bool)GetValue(UseBeginTimeProperty); }
            set { SetValue(UseBeginTimeProperty, value); }
        }


        /// <summary>
        /// Same rule for the F398 EndTs. It is false by default, so AuthorizeEndTime is converted
        /// unless the box is checked.
        /// </summary>
        public static readonly DependencyProperty UseEndTimeProperty =
                  DependencyProperty.Register("UseEndTime", typeof(bool), typeof(AuthorizeDialog),
                new PropertyMetadata(false));
        public bool UseEndTime
        {
            get { return (bool)GetValue(UseEndTimeProperty); }
            set { SetValue(UseEndTimeProperty, value); }
        }

        public static readonly DependencyProperty PassCountProperty =
                  DependencyProperty.Register("PassCount", typeof(int), typeof(AuthorizeDialog),
                new PropertyMetadata(100));
        public int PassCount
        {
            get { return (int)GetValue(PassCountProperty); }
            set { SetValue(PassCountProperty, value); }
        }



        /// <summary>
        /// DateTime.Now.Date in the metadata is evaluated once, when the static field is
        /// initialized. The default is therefore the date of first use in the process, not of each
        /// dialog. The same holds for StartTime and AuthorizeBeginTimeF396.
        /// </summary>
        public static readonly DependencyProperty AuthorizeBeginTimeProperty =
            DependencyProperty.Register("AuthorizeBeginTime", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(DateTime.Now.Date));
        public DateTime AuthorizeBeginTime
        {
            get
            {
                return (DateTime)GetValue(AuthorizeBeginTimeProperty);
            }
            set
            {
                SetValue(AuthorizeBeginTimeProperty, value);
            }
        }


        /// <summary>
        /// Converted by FormatConvertHelper.ConvertDateTimeZone into the F398 EndTs, but only when
        /// UseEndTime is false.
        /// </summary>
        public static readonly DependencyProperty AuthorizeEndTimeProperty =
            DependencyProperty.Register("AuthorizeEndTime", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(new DateTime(2099, 12, 31, 23, 59, 59)));
        public DateTime AuthorizeEndTime
        {
            get
            {
                return (DateTime)GetValue(AuthorizeEndTimeProperty);
            }
            set
            {
                SetValue(AuthorizeEndTimeProperty, value);
            }
        }

        /// <summary>
        /// Set to Visible by Loaded when any door's parent is an F398. AuthorizeProcess reads it
        /// back to decide whether UseVisitor is sent.
        /// </summary>
        public static readonly DependencyProperty F398VisitorVisibilityProperty =
            DependencyProperty.Register("F398VisitorVisibility", typeof(Visibility), typeof(AuthorizeDialog), new PropertyMetadata(Visibility.Collapsed));
        public Visibility F398VisitorVisibility
        {
            get
            {
                return (Visibility)GetValue(F398VisitorVisibilityProperty);
            }
            set
            {
                SetValue(F398VisitorVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Seeded with PassageTimeWeekRecord.CreateDefaultList in the constructor.
        /// </summary>
        public static readonly DependencyProperty PassageTimeListProperty =
                DependencyProperty.Register("PassageTimeList", typeof(ObservableCollection<PassageTimeWeekRecord>), typeof(AuthorizeDialog),
              new PropertyMetadata(null));
        public ObservableCollection<PassageTimeWeekRecord> PassageTimeList
        {
            get { return (ObservableCollection<PassageTimeWeekRecord>)GetValue(PassageTimeListProperty); }
            set { SetValue(PassageTimeListProperty, value); }
        }

        /// <summary>
        /// Visible when any door's parent is an F390, F380 or F360 device. The F390 helper itself
        /// is chosen by the door type F390CommDoor.
        /// </summary>
        public static readonly DependencyProperty F390ExpanderVisibilityProperty =
                 DependencyProperty.Register("F390ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility F390ExpanderVisibility
        {
            get { return (Visibility)GetValue(F390ExpanderVisibilityProperty); }
            set { SetValue(F390ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// One record per FeatureType value except None, all checked at first. AuthorizeProcess
        /// combines the checked ones with OR into the F390 FeatureType.
        /// </summary>
        public static readonly DependencyProperty FeatureTypeListForUploadProperty =
                DependencyProperty.Register("FeatureTypeListForUpload", typeof(ObservableCollection<FeatureTypeRecord>), typeof(AuthorizeDialog),
              new PropertyMetadata(null));
        public ObservableCollection<FeatureTypeRecord> FeatureTypeListForUpload
        {
            get { return (ObservableCollection<FeatureTypeRecord>)GetValue(FeatureTypeListForUploadProperty); }
            set { SetValue(FeatureTypeListForUploadProperty, value); }
        }

        /// <summary>
        /// Visible when any door's parent is an F371, F372 or F370 device.
        /// </summary>
        public static readonly DependencyProperty F371ExpanderVisibilityProperty =
                DependencyProperty.Register("F371ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
              new PropertyMetadata(Visibility.Collapsed));
        public Visibility F371ExpanderVisibility
        {
            get { return (Visibility)GetValue(F371ExpanderVisibilityProperty); }
            set { SetValue(F371ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// A second, independent set of records for the same features, so checks made here do not
        /// change FeatureTypeListForUpload.
        /// </summary>
        public static readonly DependencyProperty FeatureTypeListForUploadF371Property =
               DependencyProperty.Register("FeatureTypeListForUploadF371", typeof(ObservableCollection<FeatureTypeRecord>), typeof(AuthorizeDialog),
             new PropertyMetadata(null));
        public ObservableCollection<FeatureTypeRecord> FeatureTypeListForUploadF371
        {
            get { return (ObservableCollection<FeatureTypeRecord>)GetValue(FeatureTypeListForUploadF371Property); }
            set { SetValue(FeatureTypeListForUploadF371Property, value); }
        }
        /// <summary>
        /// Start of the F390 validity period. Its default date is fixed at first use, as for
        /// AuthorizeBeginTime.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
                   DependencyProperty.Register("StartTime", typeof(DateTime), typeof(AuthorizeDialog),
                 new PropertyMetadata(DateTime.Now.Date));
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        /// <summary>
        /// End of the F390 validity period, copied to the F390 parameters as it stands.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
                        DependencyProperty.Register("EndTime", typeof(DateTime), typeof(AuthorizeDialog),
                      new PropertyMetadata(new DateTime(2099, 12, 31)));
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }


        /// <summary>
        /// Week1 through Week7 each default to 1 and are copied one to one into the matching Week
        /// fields of the F390 parameters.
        /// </summary>
        public static readonly DependencyProperty Week7Property =
                   DependencyProperty.Register("Week7", typeof(int), typeof(AuthorizeDialog),
                 new PropertyMetadata(1));
        public int Week7
        {
            get { return (int)GetValue(Week7Property); }
            set { SetValue(Week7Property, value); }
        }

        public static readonly DependencyProperty Week6Property =
                      DependencyProperty.Register("Week6", typeof(int), typeof(AuthorizeDialog),
                    new PropertyMetadata(1));
        public int Week6
        {
            get { return (int)GetValue(Week6Property); }
            set { SetValue(Week6Property, value); }
        }

        public static readonly DependencyProperty Week5Property =
                       DependencyProperty.Register("Week5", typeof(int), typeof(AuthorizeDialog),
                     new PropertyMetadata(1));
        public int Week5
        {
            get { return (int)GetValue(Week5Property); }
            set { SetValue(Week5Property, value); }
        }

        public static readonly DependencyProperty Week4Property =
                      DependencyProperty.Register("Week4", typeof(int), typeof(AuthorizeDialog),
                    new PropertyMetadata(1));
        public int Week4
        {
            get { return (int)GetValue(Week4Property); }
            set { SetValue(Week4Property, value); }
        }

        public static readonly DependencyProperty Week3Property =
                       DependencyProperty.Register("Week3", typeof(int), typeof(AuthorizeDialog),
                     new PropertyMetadata(1));
        public int Week3
        {
            get { return (int)GetValue(Week3Property); }
            set { SetValue(Week3Property, value); }
        }

        public static readonly DependencyProperty Week2Property =
                       DependencyProperty.Register("Week2", typeof(int), typeof(AuthorizeDialog),
                     new PropertyMetadata(1));
        public int Week2
        {
            get { return (int)GetValue(Week2Property); }
            set { SetValue(Week2Property, value); }
        }

        public static readonly DependencyProperty Week1Property =
                   DependencyProperty.Register("Week1", typeof(int), typeof(AuthorizeDialog),
                 new PropertyMetadata(1));
        public int Week1
        {
            get { return (int)GetValue(Week1Property); }
            set { SetValue(Week1Property, value); }
        }
        /// <summary>
        /// Copied to the F390 UseValidity. It decides on the device side whether StartTime and
        /// EndTime apply.
        /// </summary>
        public static readonly DependencyProperty UseValidityProperty =
                 DependencyProperty.Register("UseValidity", typeof(bool), typeof(AuthorizeDialog),
                new PropertyMetadata(false));
        public bool UseValidity
        {
            get { return (bool)GetValue(UseValidityProperty); }
            set { SetValue(UseValidityProperty, value); }
        }

        /// <summary>
        /// Read for both the F390 and the F396 parameters, so one check box drives both families.
        /// </summary>
        public static readonly DependencyProperty UseTimeIntervalProperty =
                  DependencyProperty.Register("UseTimeInterval", typeof(bool), typeof(AuthorizeDialog),
                 new PropertyMetadata(false));
        public bool UseTimeInterval
        {
            get { return (bool)GetValue(UseTimeIntervalProperty); }
            set { SetValue(UseTimeIntervalProperty, value); }
        }


        /// <summary>
        /// Visible when any device node derives from CU5816A. AuthorizeProcess also reads it to
        /// decide whether the at-least-one-floor check applies.
        /// </summary>
        public static readonly DependencyProperty CU5816ExpanderVisibilityProperty =
              DependencyProperty.Register("CU5816ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
             new PropertyMetadata(Visibility.Collapsed));
        public Visibility CU5816ExpanderVisibility
        {
            get { return (Visibility)GetValue(CU5816ExpanderVisibilityProperty); }
            set { SetValue(CU5816ExpanderVisibilityProperty, value); }
        }


        /// <summary>
        /// A separate time group list for CU5816. The renaming Loaded applies to the BL list does
        /// not affect it.
        /// </summary>
        public static readonly DependencyProperty CU5816TimeIntervalGroupListProperty =
            DependencyProperty.Register("CU5816TimeIntervalGroupList", typeof(ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>), typeof(AuthorizeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<TimeIntervalGroup, string>> CU5816TimeIntervalGroupList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<TimeIntervalGroup, string>>)GetValue(CU5816TimeIntervalGroupListProperty);
            }
            set
            {
                SetValue(CU5816TimeIntervalGroupListProperty, value);
            }
        }

        /// <summary>
        /// Written, cast to int, to the entry of every checked floor in
        /// ConvertCU5816OpenDoorTimeIntervalDic.
        /// </summary>
        public static readonly DependencyProperty CU5816SelectedTimeIntervalGroupProperty =
            DependencyProperty.Register("CU5816SelectedTimeIntervalGroup", typeof(TimeIntervalGroup), typeof(AuthorizeDialog), new PropertyMetadata(TimeIntervalGroup.Group1));
        public TimeIntervalGroup CU5816SelectedTimeIntervalGroup
        {
            get
            {
                return (TimeIntervalGroup)GetValue(CU5816SelectedTimeIntervalGroupProperty);
            }
            set
            {
                SetValue(CU5816SelectedTimeIntervalGroupProperty, value);
            }
        }

        /// <summary>
        /// CU5816 expiry date, copied unchanged to the CU5816 parameters.
        /// </summary>
        public static readonly DependencyProperty ValidityToCU5816Property =
            DependencyProperty.Register("ValidityToCU5816", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(new DateTime(2088, 12, 30, 23, 59, 59)));
        public DateTime ValidityToCU5816
        {
            get
            {
                return (DateTime)GetValue(ValidityToCU5816Property);
            }
            set
            {
                SetValue(ValidityToCU5816Property, value);
            }
        }
        /// <summary>
        /// CU5816 privilege choices. The selected one is sent cast to int.
        /// </summary>
        public static readonly DependencyProperty CU5816AAuthorizePrivilegeListProperty =
            DependencyProperty.Register("CU5816AAuthorizePrivilegeList", typeof(ObservableCollection<KeyValuePair<AuthorizePrivilege, string>>), typeof(AuthorizeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<AuthorizePrivilege, string>> CU5816AAuthorizePrivilegeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<AuthorizePrivilege, string>>)GetValue(CU5816AAuthorizePrivilegeListProperty);
            }
            set
            {
                SetValue(CU5816AAuthorizePrivilegeListProperty, value);
            }
        }

        public static readonly DependencyProperty CU5816ASelectedAuthorizePrivilegeProperty =
            DependencyProperty.Register("CU5816ASelectedAuthorizePrivilege", typeof(AuthorizePrivilege), typeof(AuthorizeDialog), new PropertyMetadata(AuthorizePrivilege.Normal));
        public AuthorizePrivilege CU5816ASelectedAuthorizePrivilege
        {
            get
            {
                return (AuthorizePrivilege)GetValue(CU5816ASelectedAuthorizePrivilegeProperty);
            }
            set
            {
                SetValue(CU5816ASelectedAuthorizePrivilegeProperty, value);
            }
        }

        /// <summary>
        /// Passed as a bool to the CU5816 HolidayLimit.
        /// </summary>
        public static readonly DependencyProperty UseHolidayLimitToCU5816AProperty =
            DependencyProperty.Register("UseHolidayLimitToCU5816A", typeof(bool), typeof(AuthorizeDialog), new PropertyMetadata(false));
        public bool UseHolidayLimitToCU5816A
        {
            get
            {
                return (bool)GetValue(UseHolidayLimitToCU5816AProperty);
            }
            set
            {
                SetValue(UseHolidayLimitToCU5816AProperty, value);
            }
        }

        /// <summary>
        /// Used only when CU5816AUseOpenDoorCount is true. Otherwise 65535 is sent, as for BL.
        /// </summary>
        public static readonly DependencyProperty CU5816AOpenDoorCountProperty =
             DependencyProperty.Register("CU5816AOpenDoorCount", typeof(int), typeof(AuthorizeDialog), new PropertyMetadata(10));
        public int CU5816AOpenDoorCount
        {
            get
            {
                return (int)GetValue(CU5816AOpenDoorCountProperty);
            }
            set
            {
                SetValue(CU5816AOpenDoorCountProperty, value);
            }
        }

        public static readonly DependencyProperty CU5816AUseOpenDoorCountProperty =
             DependencyProperty.Register("CU5816AUseOpenDoorCount", typeof(bool), typeof(AuthorizeDialog), new PropertyMetadata(false));
        public bool CU5816AUseOpenDoorCount
        {
            get
            {
                return (bool)GetValue(CU5816AUseOpenDoorCountProperty);
            }
            set
            {
                SetValue(CU5816AUseOpenDoorCountProperty, value);
            }
        }

        /// <summary>
        /// Holds 32 floor rows built in the constructor, named "1" to "32" with Tag 1 to 32. Index
        /// i in this list maps to key i in the CU5816 time interval dictionary and to position i in
        /// the state list packed by ConvertCU5816Authorize.
        /// </summary>
        public static readonly DependencyProperty CU5816FloorListProperty =
               DependencyProperty.Register("CU5816FloorList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(AuthorizeDialog),
             new PropertyMetadata(null));
        public ObservableCollection<ListBoxItemRecord> CU5816FloorList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(CU5816FloorListProperty); }
            set { SetValue(CU5816FloorListProperty, value); }
        }

        /// <summary>
        /// Shows the F396 panel when any door node derives from F396Door.
        /// </summary>
        public static readonly DependencyProperty F396ExpanderVisibilityProperty =
                DependencyProperty.Register("F396ExpanderVisibility", typeof(Visibility), typeof(AuthorizeDialog),
              new PropertyMetadata(Visibility.Collapsed));
        public Visibility F396ExpanderVisibility
        {
            get { return (Visibility)GetValue(F396ExpanderVisibilityProperty); }
            set { SetValue(F396ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// F396 user type choices. The selected type goes into the F396 Privilege as an enum, not
        /// cast.
        /// </summary>
        public static readonly DependencyProperty F396UserTypeListProperty =
            DependencyProperty.Register("F396UserTypeList", typeof(ObservableCollection<KeyValuePair<UserType, string>>), typeof(AuthorizeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<UserType, string>> F396UserTypeList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<UserType, string>>)GetValue(F396UserTypeListProperty);
            }
            set
            {
                SetValue(F396UserTypeListProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedF396UserTypeProperty =
              DependencyProperty.Register("SelectedF396UserType", typeof(UserType), typeof(AuthorizeDialog), new PropertyMetadata(UserType.User));
        public UserType SelectedF396UserType
        {
            get
            {
                return (UserType)GetValue(SelectedF396UserTypeProperty);
            }
            set
            {
                SetValue(SelectedF396UserTypeProperty, value);
            }
        }

        /// <summary>
        /// Copied to the F396 UseValidity together with AuthorizeBeginTimeF396 and
        /// AuthorizeEndTimeF396.
        /// </summary>
        public static readonly DependencyProperty UseAuthorizeTimeProperty =
                  DependencyProperty.Register("UseAuthorizeTime", typeof(bool), typeof(AuthorizeDialog),
                 new PropertyMetadata(false));
        public bool UseAuthorizeTime
        {
            get { return (bool)GetValue(UseAuthorizeTimeProperty); }
            set { SetValue(UseAuthorizeTimeProperty, value); }
        }



        public static readonly DependencyProperty AuthorizeBeginTimeF396Property =
            DependencyProperty.Register("AuthorizeBeginTimeF396", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(DateTime.Now.Date));
        public DateTime AuthorizeBeginTimeF396
        {
            get
            {
                return (DateTime)GetValue(AuthorizeBeginTimeF396Property);
            }
            set
            {
                SetValue(AuthorizeBeginTimeF396Property, value);
            }
        }


        public static readonly DependencyProperty AuthorizeEndTimeF396Property =
            DependencyProperty.Register("AuthorizeEndTimeF396", typeof(DateTime), typeof(AuthorizeDialog), new PropertyMetadata(new DateTime(2099, 12, 31, 23, 59, 59)));
        public DateTime AuthorizeEndTimeF396
        {
            get
            {
                return (DateTime)GetValue(AuthorizeEndTimeF396Property);
            }
            set
            {
                SetValue(AuthorizeEndTimeF396Property, value);
            }
        }

        /// <summary>
        /// People shown in the grid with check boxes. It starts as a copy of CachePersonnelList and
        /// is replaced on each person search. The records are shared with the cache, so a check
        /// mark survives filtering.
        /// </summary>
        public static readonly DependencyProperty PersonnelListProperty =
                      DependencyProperty.Register("PersonnelList", typeof(ObservableCollection<AuthorizePersonnelRecord>), typeof(AuthorizeDialog),
                    new PropertyMetadata(null));
        public ObservableCollection<AuthorizePersonnelRecord> PersonnelList
        {
            get { return (ObservableCollection<AuthorizePersonnelRecord>)GetValue(PersonnelListProperty); }
            set { SetValue(PersonnelListProperty, value); }
        }

        /// <summary>
        /// Door rows shown in the grid. Loaded fills it, and the door search replaces it with a new
        /// collection. The dependency property tells bindings about each replacement.
        /// </summary>
        public static readonly DependencyProperty DoorInfoListProperty =
                      DependencyProperty.Register("DoorInfoList", typeof(ObservableCollection<DoorInfoRecord>), typeof(AuthorizeDialog),
                    new PropertyMetadata(null));
        public ObservableCollection<DoorInfoRecord> DoorInfoList
        {
            get { return (ObservableCollection<DoorInfoRecord>)GetValue(DoorInfoListProperty); }
            set { SetValue(DoorInfoListProperty, value); }
        }

        /// <summary>
        /// One row per result record the helpers report. It is cleared at the start of each run,
        /// retries included.
        /// </summary>
        public static readonly DependencyProperty AuthorizeResultListProperty =
                     DependencyProperty.Register("AuthorizeResultList", typeof(ObservableCollection<AuthorizeResultRecord>), typeof(AuthorizeDialog),
                   new PropertyMetadata(null));
        public ObservableCollection<AuthorizeResultRecord> AuthorizeResultList
        {
            get { return (ObservableCollection<AuthorizeResultRecord>)GetValue(AuthorizeResultListProperty); }
            set { SetValue(AuthorizeResultListProperty, value); }
        }

        /// <summary>
        /// True while a run is in progress. It is set to false when the run completes or when the
        /// floor check stops it.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
                    DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(AuthorizeDialog),
                  new PropertyMetadata(false));
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// SuccessCount and ErrorCount are reset to 0 at the start of each run, then raised by the
        /// OK and non-OK records of every batch the helpers report.
        /// </summary>
        public static readonly DependencyProperty SuccessCountProperty =
             DependencyProperty.Register("SuccessCount", typeof(int), typeof(AuthorizeDialog),
           new PropertyMetadata(0));
        public int SuccessCount
        {
            get { return (int)GetValue(SuccessCountProperty); }
            set { SetValue(SuccessCountProperty, value); }
        }
        public static readonly DependencyProperty ErrorCountProperty =
                     DependencyProperty.Register("ErrorCount", typeof(int), typeof(AuthorizeDialog),
                   new PropertyMetadata(0));
        public int ErrorCount
        {
            get { return (int)GetValue(ErrorCountProperty); }
            set { SetValue(ErrorCountProperty, value); }
        }

        /// <summary>
        /// Sets up lists and option choices only. The tree-dependent rows wait for Loaded.
        /// personnelList must not be null, because the ObservableCollection constructor rejects
        /// null.
        /// </summary>
        public AuthorizeDialog(List<BaseViewNode> devList, List<BaseViewNode> doorList, List<AuthorizePersonnelRecord> personnelList)
        {
            InitializeComponent();

            CacheDoorNodeList = doorList;
            CachePersonnelList = personnelList;
            this.DeviceNodeList = devList;
            AllDoorInfoList = new List<DoorInfoRecord>();
            PersonnelList = new ObservableCollection<AuthorizePersonnelRecord>(personnelList);
            DoorInfoList = new ObservableCollection<DoorInfoRecord>();
            AuthorizeResultList = new ObservableCollection<AuthorizeResultRecord>();
            AuthorizeDevDic = new Dictionary<ObjectType, Dictionary<IdentityGUID, Selnetix.DataStructure.Device>>();
            TimeIntervalList = new ObservableCollection<PassageOfTimeRecord>();
            TimeIntervalListS7 = new ObservableCollection<PassageOfTimeRecord>();
            FeatureTypeListForUpload = new ObservableCollection<FeatureTypeRecord>();
            FeatureTypeListForUploadF371 = new ObservableCollection<FeatureTypeRecord>();
            PassageTimeList = new ObservableCollection<PassageTimeWeekRecord>(PassageTimeWeekRecord.CreateDefaultList());
            CU5816FloorList = new ObservableCollection<ListBoxItemRecord>();

            // Each option list is built from its enum by CommHelper.Fill. The BL and CU5816 group
            // lists are two separate collections, so renaming one leaves the other alone.
            CardUserTypeList = CommHelper.Fill<CardUserType>();
            TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();
            AuthorizePrivilegeList = CommHelper.Fill<AuthorizePrivilege>(AuthorizePrivilege.Manager);

            UserCardTypeS7List = CommHelper.Fill<UserCardTypeS7>();
            CU5816TimeIntervalGroupList = CommHelper.Fill<TimeIntervalGroup>();
            CU5816AAuthorizePrivilegeList = CommHelper.Fill<AuthorizePrivilege>();

            F396UserTypeList = CommHelper.Fill<UserType>();
            FeatureTypeRecord re;

            // Makes two records per feature so that each panel keeps its own check marks. None is
            // skipped and LanguageManager supplies the display name.
            foreach (FeatureType item in Enum.GetValues(typeof(FeatureType)))
            {
                if (item != FeatureType.None)
                {
                    re = new FeatureTypeRecord();
                    re.Name = LanguageManager.GetString(item);
                    re.IsChecked = true;
                    re.Feature = item;
                    FeatureTypeListForUpload.Add(re);
                    var f371Record = new FeatureTypeRecord();
                    f371Record.Name = LanguageManager.GetString(item);
                    f371Record.IsChecked = true;
                    f371Record.Feature = item;
                    FeatureTypeListForUploadF371.Add(f371Record);
                }
            }




            // Only the first door's parent is checked. The rows are numbered from 1 after the
            // Comm_Key1061 text, so three AuthorizeGroup values give names ending in 1, 2 and 3.
            // With no doors, or a first door without a parent, both lists stay empty.
            if (CacheDoorNodeList != null && CacheDoorNodeList.Count > 0)
            {
                BaseViewNode t = CacheDoorNodeList[0].Parent;
                if (t != null)
                {
                 var v= DeviceConfig.Single.GetDeviceStruct(t.ObjectInfo.TypeID);
                    int w = 1;
                    foreach (Selnetix.Mellatro.Struct.AuthorizeGroup item in Enum.GetValues(typeof(Selnetix.Mellatro.Struct.AuthorizeGroup)))
                    {
                        var record = new PassageOfTimeRecord();
                        record.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key1061), w);
                        record.Group = item;
                        TimeIntervalList.Add(record);
                        w++;
                    }

                    // w is reset so that the S7 rows are also numbered from 1.
                    w = 1;
                    foreach (Selnetix.Mellatro.Struct.AuthorizeGroup item in Enum.GetValues(typeof(Selnetix.Mellatro.Struct.AuthorizeGroup)))
                    {
                        var record = new PassageOfTimeRecord();
                        record.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key1061), w);
                        record.Group = item;
                        TimeIntervalListS7.Add(record);
                        w++;
                    }
                }
            }
            // Creates floors 1 to 32. The list position, 0 to 31, is what the CU5816 conversions
            // use, not the Tag.
            for (int i = 1; i <= 32; i++)
            {
                var tmp = new ListBoxItemRecord();
                tmp.Name = i.ToString();
                tmp.Tag = i;
                CU5816FloorList.Add(tmp);
            }
            // The row building needs the window loaded. The handler removes itself, so it runs
            // once.
            this.Loaded += AuthorizeDialog_Loaded;
        }

        /// <summary>
        /// Builds nothing unless people were passed in and there are doors or CU5816A devices. In
        /// that case the grids stay empty, the panels stay Collapsed and AllDoorInfoList stays the
        /// empty list.
        /// </summary>
        private void AuthorizeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= AuthorizeDialog_Loaded;
            if (this.CachePersonnelList != null && this.CachePersonnelList.Count > 0)
            {
                if ((this.CacheDoorNodeList != null && this.CacheDoorNodeList.Count > 0) || this.DeviceNodeList.Count(c => c.ObjectInfo.TypeID == (int)ObjectType.CU5816A) > 0)
                {
                    // Each door node becomes a row. Its parent device, when there is one, is
                    // recorded once in AuthorizeDevDic under its ObjectType and Identity.
                    this.CacheDoorNodeList.ForEach(c =>
                    {
                        DoorInfoRecord  doorInfo = DoorInfoRecord.Create(c);
                         this.DoorInfoList.Add(doorInfo);
                        if (c.Parent != null && c.Parent.ObjectInfo != null)
                        {

                            Selnetix.DataStructure.Device parentObj = c.Parent.ObjectInfo as Selnetix.DataStructure.Device;
                            if (!this.AuthorizeDevDic.ContainsKey(parentObj.ObjectType))
                            {
                                var tmpDic = new Dictionary<IdentityGUID, Selnetix.DataStructure.Device>();
                                tmpDic.Add(c.Parent.ObjectInfo.Identity, parentObj);
                                this.AuthorizeDevDic.Add(parentObj.ObjectType, tmpDic);
                            }
                            else
                            {
                                if (!this.AuthorizeDevDic[parentObj.ObjectType].ContainsKey(parentObj.Identity))
                                {
                                    this.AuthorizeDevDic[parentObj.ObjectType].Add(parentObj.Identity, parentObj);
                                }
                            }
                        }
                    });
                    // A CU5816A device has no door nodes here, so the device node itself becomes a
                    // row through CreateToCU5816 and is recorded as its own device.
                    this.DeviceNodeList.ForEach(c =>
                    {
                        if (c.ObjectInfo.TypeID == (int)ObjectType.CU5816A)
                        {
                            DoorInfoRecord doorInfo = DoorInfoRecord.CreateToCU5816(c);
                            this.DoorInfoList.Add(doorInfo);
                            Selnetix.DataStructure.Device parentObj = c.ObjectInfo as Selnetix.DataStructure.Device;
                            if (!this.AuthorizeDevDic.ContainsKey(parentObj.ObjectType))
                            {
                                var tmpDic = new Dictionary<IdentityGUID, Selnetix.DataStructure.Device>();
                                tmpDic.Add(c.ObjectInfo.Identity, parentObj);
                                this.AuthorizeDevDic.Add(parentObj.ObjectType, tmpDic);
                            }
                            else
                            {
                                if (!this.AuthorizeDevDic[parentObj.ObjectType].ContainsKey(parentObj.Identity))
                                {
                                    this.AuthorizeDevDic[parentObj.ObjectType].Add(parentObj.Identity, parentObj);
                                }
                            }
                        }
                    });

                    // Panel flags use IsSubclassOf, so derived door types also show a panel.
                    // AuthorizeProcess, by contrast, groups checked rows by exact door type.
                    DKExpanderVisibility = CacheDoorNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.DK402Door) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;

                    S7ExpanderVisibility = CacheDoorNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.S7Door) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;

                    BLExpanderVisibility = CacheDoorNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.BHCommDoor) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    F398ExpanderVisibility = CacheDoorNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.F398CommDoor) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    F396ExpanderVisibility = CacheDoorNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.F396Door) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    CU5816ExpanderVisibility = DeviceNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.CU5816A) == true) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    // These loops test the parent device's exact type and stop at the first match.
                    // One F390, F380 or F360 parent is enough to show the panel.
                    foreach (var item in this.CacheDoorNodeList)
                    {
                        if (item.Parent.ObjectInfo.ObjectType == ObjectType.F390 || item.Parent.ObjectInfo.ObjectType == ObjectType.F380 || item.Parent.ObjectInfo.ObjectType == ObjectType.F360)
                        {
                            this.F390ExpanderVisibility = Visibility.Visible;
                            break;
                        }
                    }
                    foreach (var item in this.CacheDoorNodeList)
                    {
                        if (item.Parent.ObjectInfo.ObjectType == ObjectType.F398)
                        {
                            this.F398VisitorVisibility = Visibility.Visible;
                            break;
                        }
                    }
                    foreach (var item in this.CacheDoorNodeList)
                    {
                        if (item.Parent.ObjectInfo.ObjectType == ObjectType.F371 || item.Parent.ObjectInfo.ObjectType == ObjectType.F372 || item.Parent.ObjectInfo.ObjectType == ObjectType.F370)
                        {
                            this.F371ExpanderVisibility = Visibility.Visible;
                            break;
                        }
                    }
                    // Group names are taken from a BHCommDevice only when there is exactly one
                    // such device. With none or several, the labels stay as Fill made them.
                    int count = DeviceNodeList.Count(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.BHCommDevice) == true);
                    if (count == 1)
                    {
                        var tmp = DeviceNodeList.Find(c => BaseObject.IsSubclassOf(c.ObjectInfo.ObjectType, ObjectType.BHCommDevice));
                        var tmpObj = tmp.ObjectInfo as BHCommDevice;
                        if (tmpObj.TimeIntervalNameDic != null && tmpObj.TimeIntervalNameDic.Count > 0)
                        {
                            foreach (var item in tmpObj.TimeIntervalNameDic)
                            {
                                // Each dictionary key is cast to TimeIntervalGroup. A key with no
                                // matching entry gives -1 and is skipped. A device name "Office"
                                // for a group labelled L turns that label into "Office（L）".
                                var index = this.TimeIntervalGroupList.ToList().FindIndex(c => c.Key == (TimeIntervalGroup)item.Key);
                                if (index != -1)
                                {
                                    this.TimeIntervalGroupList[index] = new KeyValuePair<TimeIntervalGroup, string>(this.TimeIntervalGroupList[index].Key, string.Format("{0}（{1}）", item.Value, this.TimeIntervalGroupList[index].Value));
                                }
                            }
                        }

                    }
                    // Setting the unnamed default first and then Group1 forces a real value
                    // change, so the combo box re-reads its selection after the list entries were
                    // replaced with renamed pairs above; assigning Group1 alone would
                    // change nothing because it is already the default.
                    this.SelectedTimeIntervalGroup = default(TimeIntervalGroup);
                    this.SelectedTimeIntervalGroup = TimeIntervalGroup.Group1;
                    // Taken after all rows exist. Searches and btnOK work from this snapshot, not
                    // from the shown collection.
                    AllDoorInfoList = this.DoorInfoList.ToList();

                }
            }

        }
        /// <summary>
        /// Keeps a reference to the door grid's header check box when it loads.
        /// </summary>
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {

            DevChkBox = sender as CheckBox;

        }
        /// <summary>
        /// Keeps a reference to the person grid's header check box when it loads.
        /// </summary>
        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {

            CardChkBox = sender as CheckBox;

        }

        /// <summary>
        /// Applies to the rows currently shown. With a search active, only matching doors are
        /// checked; hidden rows keep their state.
        /// </summary>
        private void chk_Device_Checked(object sender, RoutedEventArgs e)
        {
            this.DoorInfoList.ToList().ForEach(c => { c.IsChecked = true; });
        }
        /// <summary>
        /// Clears only the shown rows, in the same way as the check handler.
        /// </summary>
        private void chk_Device_UnChecked(object sender, RoutedEventArgs e)
        {
            this.DoorInfoList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        /// <summary>
        /// Row handler that keeps the header box in step. If all shown rows are checked it sets the
        /// header, if none are it clears it, and a mix leaves it as it is. With no rows shown both
        /// counts are 0, so the first branch sets it to true.
        /// </summary>
        private void chk_Device_Checked2(object sender, RoutedEventArgs e)
        {
            if (this.DoorInfoList.ToList().Count(c => c.IsChecked) == this.DoorInfoList.Count)
            {
                DevChkBox.IsChecked = true;
            }
            else if (this.DoorInfoList.ToList().Count(c => c.IsChecked) == 0)
            {
                DevChkBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Checks every shown person. People hidden by the search keep their state.
        /// </summary>
        private void chk_Card_Checked(object sender, RoutedEventArgs e)
        {
            this.PersonnelList.ToList().ForEach(c => { c.IsChecked = true; });
        }
        /// <summary>
        /// Clears every shown person.
        /// </summary>
        private void chk_Card_UnChecked(object sender, RoutedEventArgs e)
        {
            this.PersonnelList.ToList().ForEach(c => { c.IsChecked = false; });
        }
        /// <summary>
        /// Keeps the person header in step, by the same three cases as chk_Device_Checked2.
        /// </summary>
        private void chk_Card_Checked2(object sender, RoutedEventArgs e)
        {
            if (this.PersonnelList.ToList().Count(c => c.IsChecked) == this.PersonnelList.Count)
            {
                CardChkBox.IsChecked = true;
            }
            else if (this.PersonnelList.ToList().Count(c => c.IsChecked) == 0)
            {
                CardChkBox.IsChecked = false;
            }
        }
        /// <summary>
        /// People come from the shown, possibly filtered, PersonnelList, while doors come from
        /// AllDoorInfoList. A checked door hidden by the door search still takes part, but a
        /// checked person hidden by the person search does not.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.AuthorizeProcess(this.PersonnelList.ToList(), this.AllDoorInfoList.ToList());
        }

        /// <summary>
        /// Closes without starting any run.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// A non-blank text filters from AllDoorInfoList, and blank or whitespace text restores
        /// every row. If AllDoorInfoList is empty, non-blank text leaves the shown rows as they
        /// were.
        /// </summary>
        private void search_Dev_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txtBox = sender as PathBtnTextBox;
            if (!string.IsNullOrWhiteSpace(txtBox.Text))
            {
                if (this.AllDoorInfoList != null && this.AllDoorInfoList.Count > 0)
                {
                    DoorInfoList.Clear();
                    // string.Contains is ordinal and case-sensitive. A row matches if either its
                    // Name or its Location contains the text.
                    var tmpList = this.AllDoorInfoList.ToList().FindAll(c => c.Name.Contains(txtBox.Text) || c.Location.Contains(txtBox.Text));
                    // A new collection is assigned, so the grid rebinds through the dependency
                    // property. Clearing the old one first does not touch AllDoorInfoList, which
                    // is a separate List.
                    DoorInfoList = new ObservableCollection<DoorInfoRecord>(tmpList);
                }

            }
            else
            {
                DoorInfoList = new ObservableCollection<DoorInfoRecord>(this.AllDoorInfoList);

            }
        }

        /// <summary>
        /// Filters people by Name only, by the same rules as the door search. The cache is a
        /// different list from PersonnelList, so Clear on the shown list loses nothing.
        /// </summary>
        private void search_Per_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txtBox = sender as PathBtnTextBox;
            if (!string.IsNullOrWhiteSpace(txtBox.Text))
            {
                if (this.CachePersonnelList != null && this.CachePersonnelList.Count > 0)
                {
                    PersonnelList.Clear();
                    var tmpList = this.CachePersonnelList.ToList().FindAll(c => c.Name.Contains(txtBox.Text));
                    PersonnelList = new ObservableCollection<AuthorizePersonnelRecord>(tmpList);

                }

            }
            else
            {
                PersonnelList = new ObservableCollection<AuthorizePersonnelRecord>(this.CachePersonnelList);

            }
        }

        /// <summary>
        /// Opens the weekly pass-time editor with the current list, which is null before the first
        /// confirmation.
        /// </summary>
        private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

            EditPassageTimeWeekRecordDialog dialog = new EditPassageTimeWeekRecordDialog(this.F395PassageTimeList);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    // The result is stored as a new list only on OK. Any other result keeps the
                    // earlier list, even when that list is null.
                    this.F395PassageTimeList = dialog.PassageTimeWeekRecordList.ToList();

                }
            });

        }

        /// <summary>
        /// Checks all 32 floors.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.CU5816FloorList != null)
            {
                this.CU5816FloorList.ToList().ForEach(c => { c.IsChecked = true; });
            }
        }

        /// <summary>
        /// Inverts each floor's check: checked floors 1 and 2 become unchecked and every other
        /// floor becomes checked.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            if (this.CU5816FloorList != null)
            {
                this.CU5816FloorList.ToList().ForEach(c => { c.IsChecked = !c.IsChecked; });
            }
        }
        /// <summary>
        /// Clears all floors. ConvertCU5816OpenDoorTimeIntervalDic would then return all zeros, but
        /// AuthorizeProcess stops before that when CU5816 rows are checked.
        /// </summary>
        private void TextBlock_PreviewMouseLeftButtonDown3(object sender, MouseButtonEventArgs e)
        {
            if (this.CU5816FloorList != null)
            {
                this.CU5816FloorList.ToList().ForEach(c => { c.IsChecked = false; });
            }
        }

        /// <summary>
        /// Sets IsStop on each helper of the latest run before the window closes. How a running
        /// helper reacts to the flag depends on its own code.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (authorizeHelperList != null && authorizeHelperList.Count > 0)
            {
                authorizeHelperList.ForEach(c => { c.IsStop = true; });
            }
            base.OnClosing(e);

        }
        /// <summary>
        /// Called by btnOK and, for a retry, by itself. Only checked people and checked rows are
        /// used. Rows are split into one list per family by exact door type, except CU5816 rows,
        /// which are taken by device type.
        /// </summary>
        private void AuthorizeProcess(List<AuthorizePersonnelRecord> m_Personnelist, List<DoorInfoRecord> m_doorInfoList)
        {

            // This is the only check made before any lists are built, so an expired BL date blocks
            // runs for every family.
            if (this.ValidityToBL > DateTime.Now)
            {
                // A new errorList is made for each call, so a retry collects only its own
                // failures.
                var errorList = new List<AuthorizeResultRecord>();
                this.AuthorizeResultList.Clear();
                var tmpCardInfoList = m_Personnelist.ToList().FindAll(c => c.IsChecked);
                var checkedDoorList = m_doorInfoList.ToList().FindAll(c => c.IsChecked);
                var dkDoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.DK402Door);
                var blDoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.BHCommDoor);
                var s7DoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.S7Door);
                var f398DoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.F398CommDoor);
                var f390DoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.F390CommDoor);
                var cu5816DoorList = checkedDoorList.FindAll(c => c.DeviceGuid.TypeID == ObjectType.CU5816A);
                var f396DoorList = checkedDoorList.FindAll(c => c.DoorGuid.TypeID == ObjectType.F396Door);

                SuccessCount = 0;
                ErrorCount = 0;
                // With no checked person or no checked door, only the Comm_Key1044 message shows
                // and nothing is sent.
                if (tmpCardInfoList != null && tmpCardInfoList.Count > 0 && checkedDoorList != null && checkedDoorList.Count > 0)
                {

                    IsInProcessOfLoading = true;
                    authorizeHelperList = new List<BaseAuthorize>();
                    // Adds one helper for each family with at least one checked row, in list order
                    // DK, BL, S7, F398, F390, CU5816, F396. A family with no checked rows gets no
                    // helper.
                    if (dkDoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new DKAuthorize());
                    }
                    if (blDoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new BLAuthorize());
                    }
                    if (s7DoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new S7Authorize());
                    }
                    if (f398DoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new F398Authorize());
                    }
                    if (f390DoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new F390Authorize());
                    }
                    if (cu5816DoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new CU5816Authorize());
                    }
                    if (f396DoorList.Count > 0)
                    {
                        authorizeHelperList.Add(new F396Authorize());
                    }
                    // When CU5816 rows are checked and the CU5816 panel is shown, at least one
                    // floor must be checked. Otherwise the run stops with a message before any
                    // helper starts, and the helper list just built stays in place.
                    if (this.CU5816ExpanderVisibility == Visibility.Visible && cu5816DoorList.Count > 0)
                    {

                        if (this.CU5816FloorList.Count(c => c.IsChecked) == 0)
                        {
                            MessageBoxEx.ShowDialog((LanguageManager.GetString(CommKey.Comm_Key2955)));
                            IsInProcessOfLoading = false;
                            return;
                        }
                    }
                    // All parameter objects are built on every run, even for families with no
                    // checked rows. Only the ones matched in the dispatch below reach a helper.
                    DKAuthorizeParamsInfo dkParamsInfo = new DKAuthorizeParamsInfo();
                    dkParamsInfo.AuthorizeType = (int)this.SelectedCardUserType;
                    dkParamsInfo.HolidayLimit = this.UseHolidayLimitToDK == true ? 49 : 48;
                    dkParamsInfo.PermissionLimit = PassageOfTimeRecord.ConvertToByte(this.TimeIntervalList.ToList());
                    dkParamsInfo.Password = this.Password;

                    S7AuthorizeParamsInfo s7ParamsInfo = new S7AuthorizeParamsInfo();
                    s7ParamsInfo.AuthorizeType = (int)this.SelectedUserCardTypeS7;
                    s7ParamsInfo.HolidayLimit = this.UseHolidayLimitToS7 == true ? 49 : 48;
                    s7ParamsInfo.PermissionLimit = PassageOfTimeRecord.ConvertToByte(this.TimeIntervalListS7.ToList());
                    s7ParamsInfo.ValidityTime = this.ValidityToS7;
                    s7ParamsInfo.NumOfTime = (byte)this.NumOfTime;

                    BLAuthorizeParamsInfo bLParamsInfo = new BLAuthorizeParamsInfo();
                    bLParamsInfo.OpenDoorTimeInterval = (int)this.SelectedTimeIntervalGroup;
                    bLParamsInfo.ValidityTime = this.ValidityToBL;
                    // Example: box unchecked gives 65535, and box checked with BLOpenDoorCount 25
                    // gives 25.
                    bLParamsInfo.OpenDoorCount = this.UseOpenDoorCount == false ? UInt16.MaxValue : this.BLOpenDoorCount;
                    bLParamsInfo.Privilege = (int)this.SelectedAuthorizePrivilege;
                    bLParamsInfo.HolidayLimit = this.UseHolidayLimitToBL;
                    bLParamsInfo.Status = 0;

                    CU5816AuthorizeParamsInfo cu5816ParamsInfo = new CU5816AuthorizeParamsInfo();
                    // The floor-to-group map and the packed floor states are both derived from
                    // CU5816FloorList at this moment.
                    cu5816ParamsInfo.OpenDoorTimeIntervalDic = ConvertCU5816OpenDoorTimeIntervalDic();
                    cu5816ParamsInfo.ValidityTime = this.ValidityToCU5816;
                    cu5816ParamsInfo.OpenDoorCount = this.CU5816AUseOpenDoorCount == false ? UInt16.MaxValue : this.CU5816AOpenDoorCount;
                    cu5816ParamsInfo.Privilege = (int)this.CU5816ASelectedAuthorizePrivilege;
                    cu5816ParamsInfo.HolidayLimit = this.UseHolidayLimitToCU5816A;
                    cu5816ParamsInfo.Status = 0;
                    cu5816ParamsInfo.Authorize = ConvertCU5816Authorize();
                    F398AuthorizeParamsInfo f398ParamsInfo = new F398AuthorizeParamsInfo();
                    // This depends on the visibility Loaded set, not on the F398 doors that are
                    // actually checked.
                    f398ParamsInfo.UseVisitor = this.F398VisitorVisibility == Visibility.Visible ? this.UseVisitor : false;
                    // Example: UsePassCount false with PassCount 100 sends 100, and UsePassCount
                    // true sends 10000.
                    f398ParamsInfo.PassCount = this.UsePassCount == true ? 10000 : this.PassCount;
                    f398ParamsInfo.StartTs = this.UseBeginTime == true ? -1 : FormatConvertHelper.ConvertDateTimeZone(this.AuthorizeBeginTime);
                    f398ParamsInfo.EndTs = this.UseEndTime == true ? -1 : FormatConvertHelper.ConvertDateTimeZone(this.AuthorizeEndTime);
                    f398ParamsInfo.Weekly = ConvertWeekly();

                    F390AuthorizeParamsInfo f390ParamsInfo = new F390AuthorizeParamsInfo();
                    // Starts from None and ORs in each checked feature. With every box checked, as
                    // after the constructor, the result holds every non-None flag. With none
                    // checked it stays None, and the result is sent cast to int.
                    var m_FeatureType = FeatureType.None;
                    this.FeatureTypeListForUpload.ToList().ForEach(c =>
                    {
                        if (c.IsChecked)
                        {
                            m_FeatureType |= c.Feature;
                        }
                    });

                    f390ParamsInfo.FeatureType = (int)m_FeatureType;
                    f390ParamsInfo.UseValidity = this.UseValidity;
                    f390ParamsInfo.StartTime = this.StartTime;
                    f390ParamsInfo.EndTime = this.EndTime;
                    f390ParamsInfo.UseTimeInterval = this.UseTimeInterval;
                    f390ParamsInfo.Week7 = Week7;
                    f390ParamsInfo.Week1 = Week1;
                    f390ParamsInfo.Week2 = Week2;
                    f390ParamsInfo.Week3 = Week3;
                    f390ParamsInfo.Week4 = Week4;
                    f390ParamsInfo.Week5 = Week5;
                    f390ParamsInfo.Week6 = Week6;

                    // F396 takes its schedule from the shared F395PassageTimeList through
                    // ConvertTimeGroupF396, and UseTimeInterval is the same flag the F390
                    // parameters read.
                    F396AuthorizeParamsInfo f396ParamsInfo = new F396AuthorizeParamsInfo();
                    f396ParamsInfo.Privilege = this.SelectedF396UserType;
                    f396ParamsInfo.UseValidity = this.UseAuthorizeTime;
                    f396ParamsInfo.StartTime = this.AuthorizeBeginTimeF396;
                    f396ParamsInfo.EndTime = this.AuthorizeEndTimeF396;
                    f396ParamsInfo.UseTimeInterval = this.UseTimeInterval;
                    f396ParamsInfo.Group = ConvertTimeGroupF396();

                    // Each helper gets the people and its family's rows. nextAction is called only
                    // after the helper reports isFinished, and the last delegate shows the
                    // summary.
                    CommFunction.AsynForeachList(authorizeHelperList, (authorizeItem, nextAction) =>
                    {

                        List<DoorInfoRecord> filterList = null;
                        IStructSerializable paramsinfo = null;
                        // The device check comes before the switch, so a door type matched below
                        // would replace the CU5816 choice. A helper whose door type falls to
                        // default keeps the CU5816 choice, or null if it is not the CU5816 helper.
                        if (authorizeItem.DeviceType == ObjectType.CU5816A)
                        {
                            filterList = cu5816DoorList;
                            paramsinfo = cu5816ParamsInfo;
                        }
                        switch (authorizeItem.DoorType)
                        {
                            case ObjectType.DK402Door:
                                filterList = dkDoorList;

                                paramsinfo = dkParamsInfo;
                                break;
                            case ObjectType.S7Door:
                                filterList = s7DoorList;

                                paramsinfo = s7ParamsInfo;
                                break;
                            case ObjectType.BHCommDoor:
                                filterList = blDoorList;

                                paramsinfo = bLParamsInfo;
                                break;
                            case ObjectType.F398CommDoor:
                                filterList = f398DoorList;

                                paramsinfo = f398ParamsInfo;
                                break;
                            case ObjectType.F390CommDoor:
                                filterList = f390DoorList;

                                paramsinfo = f390ParamsInfo;
                                break;
                            case ObjectType.F396Door:
                                filterList = f396DoorList;

                                paramsinfo = f396ParamsInfo;
                                break;
                            default:
                                break;
                        }
                        // Each helper gets its own list, built afresh from the checked people's
                        // CurrentPersonnel objects.
                        var tmpPersonnelist = tmpCardInfoList.Select(c => c.CurrentPersonnel).ToList();
                        authorizeItem.Authorize(tmpPersonnelist, filterList, paramsinfo, (resultRecordList, isFinished) =>
                        {
                            // The callback may arrive several times per helper. Each non-empty
                            // batch is added to the grid and counters, and its failures are kept
                            // in errorList for a retry.
                            if (resultRecordList != null && resultRecordList.Count > 0)
                            {
                                resultRecordList.ForEach(c =>
                                {
                                    AuthorizeResultList.Add(c);
                                });
                                SuccessCount += resultRecordList.Count(c => c.ResultCode == YKTResultCode.OK);
                                ErrorCount += resultRecordList.Count(c => c.ResultCode != YKTResultCode.OK);
                                errorList.AddRange(resultRecordList.FindAll(c => c.ResultCode != YKTResultCode.OK));

                            }
                            if (isFinished)
                            {
                                nextAction();
                            }
                        });
                    }, () =>
                    {
                        // Runs after the helpers. With no failures it shows Comm_Key766, and
                        // otherwise it offers a retry.
                        IsInProcessOfLoading = false;
                        if (ErrorCount > 0)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2823), MessageBoxButtons.Yes | MessageBoxButtons.NO, dialogResult =>
                            {
                                if (dialogResult == DialogResultEx.Yes)
                                {
                                    // On Yes, builds the retry input. People are keyed by
                                    // personnel ID and doors by IdentityGUID, so each appears
                                    // once.
                                    Dictionary<int, AuthorizePersonnelRecord> recordDic = new Dictionary<int, AuthorizePersonnelRecord>();
                                    List<DoorInfoRecord> doorList = new List<DoorInfoRecord>();
                                    HashSet<IdentityGUID> doorSet = new HashSet<IdentityGUID>();
                                    errorList.ForEach(c =>
                                    {
                                        // Failed results are matched back to cached people by
                                        // personnel ID. Each person is added once and checked
                                        // again, and the check also shows in the grid because the
                                        // record is shared. A failure whose person is not cached
                                        // still adds its door.
                                        var r = CachePersonnelList.Find(d => d.CurrentPersonnel.ID == c.PersonnelID);
                                        if (r != null)
                                        {
                                            if (!recordDic.ContainsKey(r.CurrentPersonnel.ID))
                                            {
                                                r.IsChecked = true;
                                                recordDic.Add(r.CurrentPersonnel.ID, r);
                                            }

                                        }
                                        // Two failures on one door rebuild it only once. Several
                                        // CU5816 failures share the empty identity, so the CU5816
                                        // rows are added only once.
                                        if (!doorSet.Contains(c.Door))
                                        {
                                            // A CU5816 lift controller's result carries an empty
                                            // door and not the controller, so the CU5816 rows of
                                            // this run are taken again as they were; other doors
                                            // are rebuilt from the tree node with Create.
                                            if (c.Door.IsEmpty)
                                            {
                                                doorList.AddRange(cu5816DoorList);
                                            }
                                            else
                                            {
                                                // A new record is built from the tree node and
                                                // checked, because AuthorizeProcess keeps only
                                                // checked rows.
                                                var node = DeviceTreeHelper.Single.GetNode(c.Door);
                                                DoorInfoRecord doorinfo = DoorInfoRecord.Create(node);
                                                doorinfo.IsChecked = true;
                                                doorList.Add(doorinfo);
                                            }
                                            doorSet.Add(c.Door);
                                        }

                                    });
                                    // errorList is emptied before the nested run. That run makes
                                    // its own error list, clears the result grid and resets the
                                    // counters.
                                    errorList.Clear();
                                    this.AuthorizeProcess(recordDic.Values.ToList(), doorList);
                                }
                            });
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key766));
                        }
                    });
                }
                else
                {
                    // Shown when no person or no door is checked.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1044));
                }
            }
            else
            {
                // Shown when ValidityToBL is not later than now. Nothing else happens.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2256));
            }

        }



        /// <summary>
        /// Builds one CardAuthorize for a door and a card. The person's name comes from the
        /// personnel tree and stays unset when the node is not found. The DK fields follow the
        /// rules AuthorizeProcess uses, while Password and SDID go on the packet itself.
        /// </summary>
        private CardAuthorize CreateDKAuthorizeInfo(DoorInfoRecord doorRecord, CardInfoRecord cardRecord)
        {


            CardAuthorize pckt = new CardAuthorize();
            var tmpPer = PersonnelTreeHelper.Single.GetNode(cardRecord.CardInfo.PersonnelID);
            if (tmpPer != null)
            {
                pckt.PersonnelName = tmpPer.ObjectInfo.Name;
            }

            DKAuthorizeParamsInfo tmp = new DKAuthorizeParamsInfo();
            pckt.AuthorizeParams = tmp;
            pckt.DeviceGuid = doorRecord.DeviceGuid;
            pckt.DoorGuid = doorRecord.DoorGuid;
            pckt.PersonnelID = cardRecord.CardInfo.PersonnelID;
            pckt.CardID = cardRecord.CardInfo.ID;
            pckt.CardNo = cardRecord.CardNo;
            tmp.AuthorizeType = (int)this.SelectedCardUserType;
            tmp.HolidayLimit = this.UseHolidayLimitToDK == true ? 49 : 48;
            tmp.PermissionLimit = PassageOfTimeRecord.ConvertToByte(this.TimeIntervalList.ToList());

            pckt.Password = this.Password;
            pckt.SDID = doorRecord.SDID;
            return pckt;
        }

        /// <summary>
        /// Fills Monday to Sunday from entries 0 to 6, but only when there are exactly seven. For
        /// null or any other count it returns a Weekly with default values, which F398 receives
        /// when the pass-time editor was never confirmed.
        /// </summary>
        private Selnetix.F398.Struct.Weekly ConvertWeekly()
        {
            Selnetix.F398.Struct.Weekly tmp = new Selnetix.F398.Struct.Weekly();
            if (this.F395PassageTimeList != null && this.F395PassageTimeList.Count == 7)
            {
                tmp.Monday = this.F395PassageTimeList[0].GetValue();
                tmp.Tuesday = this.F395PassageTimeList[1].GetValue();
                tmp.Wednesday = this.F395PassageTimeList[2].GetValue();
                tmp.Thursday = this.F395PassageTimeList[3].GetValue();
                tmp.Friday = this.F395PassageTimeList[4].GetValue();
                tmp.Saturday = this.F395PassageTimeList[5].GetValue();
                tmp.Sunday = this.F395PassageTimeList[6].GetValue();
            }
            return tmp;
        }


        /// <summary>
        /// Handles three cases. A null list gives every day the single entry "00002359". Exactly
        /// seven entries set each day whose GetValueF396 list is non-empty, and other days keep the
        /// struct default. Any other count leaves every day at the default.
        /// </summary>
        private Selnetix.F396.Struct.TimeGroupF396 ConvertTimeGroupF396()
        {
            Selnetix.F396.Struct.TimeGroupF396 tmp = new Selnetix.F396.Struct.TimeGroupF396();
            if (this.F395PassageTimeList != null)
            {
                if (this.F395PassageTimeList.Count == 7)
                {
                    List<string> monList = this.F395PassageTimeList[0].GetValueF396();
                    List<string> tueList = this.F395PassageTimeList[1].GetValueF396();
                    List<string> wedList = this.F395PassageTimeList[2].GetValueF396();
                    List<string> thuList = this.F395PassageTimeList[3].GetValueF396();
                    List<string> friList = this.F395PassageTimeList[4].GetValueF396();
                    List<string> satList = this.F395PassageTimeList[5].GetValueF396();
                    List<string> sunList = this.F395PassageTimeList[6].GetValueF396();
                    if (monList != null && monList.Count > 0)
                    {
                        tmp.Mon = monList;
                    }
                    if (tueList != null && tueList.Count > 0)
                    {
                        tmp.Tue = tueList;
                    }
                    if (wedList != null && wedList.Count > 0)
                    {
                        tmp.Wed = wedList;
                    }
                    if (thuList != null && thuList.Count > 0)
                    {
                        tmp.Thu = thuList;
                    }
                    if (friList != null && friList.Count > 0)
                    {
                        tmp.Fri = friList;
                    }
                    if (satList != null && satList.Count > 0)
                    {
                        tmp.Sat = satList;
                    }
                    if (sunList != null && sunList.Count > 0)
                    {
                        tmp.Sun = sunList;
                    }
                }

            }
            else
            {
                tmp.Sun = new List<string>() { "00002359" };
                tmp.Mon = new List<string>() { "00002359" };
                tmp.Tue = new List<string>() { "00002359" };
                tmp.Wed = new List<string>() { "00002359" };
                tmp.Thu = new List<string>() { "00002359" };
                tmp.Fri = new List<string>() { "00002359" };
                tmp.Sat = new List<string>() { "00002359" };
            }
            return tmp;
        }


        /// <summary>
        /// 将CU5816楼宇梯控权限转化成data
        /// </summary>
        /// <returns></returns>
        private List<byte> ConvertCU5816Authorize()
        {
            // Takes the 32 floor states in list order, floor "1" first, and passes them with 9 to
            // AuthorizeCardInfo64.ConvertStateToByte. The returned byte list becomes the CU5816
            // Authorize data.
            List<byte> data = new List<byte>();
            var tmp = this.CU5816FloorList.ToList().Select(c => c.IsChecked).ToList();
            data = AuthorizeCardInfo64.ConvertStateToByte(tmp, 9);
            return data;
        }


        /// <summary>
        /// 楼层ID和时段组数据转化
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> ConvertCU5816OpenDoorTimeIntervalDic()
        {
            // Keys 0 to 63 all start at 0. Only keys 0 to 31 can change, because the floor list
            // has 32 rows. With floors "1" and "3" checked and Group2 selected, keys 0 and 2 hold
            // (int)Group2 and the rest stay 0.
            Dictionary<int, int> dic = new Dictionary<int, int>();
            for (int i = 0; i < 64; i++)
            {
                dic.Add(i, 0);
            }
            if (this.CU5816FloorList.Count(c => c.IsChecked) > 0)
            {
                for (int i = 0; i < this.CU5816FloorList.Count; i++)
                {
                    if (this.CU5816FloorList[i].IsChecked)
                    {
                        dic[i] = (int)this.CU5816SelectedTimeIntervalGroup;
                    }
                }
            }
            return dic;
        }


    }

}
