/*
 * Grants one person access to every door in an authorize group and shows each door's outcome,
 * starting once the window has loaded. The Loaded handler keeps only the group's nodes that
 * resolve to doors and splits them by door type. It queues one type-specific authorizer for each
 * non-empty split, with a fixed parameter object for that type. It then runs the authorizers in
 * sequence through CommFunction.AsynForeachList. Each result batch is appended to
 * AuthorizeResultList and counted into SuccessCount or ErrorCount. IsInProcessOfLoading is cleared
 * when the queue completes, when there is nothing to grant, or when an exception is caught.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// AuthorizeGroupExcuteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeGroupExcuteDialog : BasePopupWindow
    {
        /// <summary>
        /// Set only by the constructor; the Loaded handler reads its DoorList to find the doors to
        /// grant.
        /// </summary>
        public AuthorizeGroupManagerRecord AuthorizeGroupRecord { get; private set; }
        /// <summary>
        /// The single person granted on every door; when it is null the Loaded handler sends
        /// nothing and shows the Comm_Key2287 message instead.
        /// </summary>
        public Personnel CurrentPersonnel { get; private set; }
        /// <summary>
        /// Bound list of per-door outcomes; it is null until the Loaded handler creates it, after
        /// which every result batch from the authorizers is appended here.
        /// </summary>
        public static readonly DependencyProperty AuthorizeResultListProperty = DependencyProperty.Register("AuthorizeResultList", typeof(ObservableCollection<AuthorizeResultRecord>), typeof(AuthorizeGroupExcuteDialog), new PropertyMetadata(null));
        public ObservableCollection<AuthorizeResultRecord> AuthorizeResultList
        {
            get { return (ObservableCollection<AuthorizeResultRecord>)GetValue(AuthorizeResultListProperty); }
            set { this.SetValue(AuthorizeResultListProperty, value); }
        }
        /// <summary>
        /// Running totals that the Loaded handler resets to zero; every appended record is counted
        /// in exactly one of them, so SuccessCount plus ErrorCount equals the number of rows in
        /// AuthorizeResultList.
        /// </summary>
        public static readonly DependencyProperty SuccessCountProperty = DependencyProperty.Register("SuccessCount", typeof(int), typeof(AuthorizeGroupExcuteDialog), new PropertyMetadata(0));
        public int SuccessCount
        {
            get { return (int)GetValue(SuccessCountProperty); }
            set { this.SetValue(SuccessCountProperty, value); }
        }
        public static readonly DependencyProperty ErrorCountProperty = DependencyProperty.Register("ErrorCount", typeof(int), typeof(AuthorizeGroupExcuteDialog), new PropertyMetadata(0));
        public int ErrorCount
        {
            get { return (int)GetValue(ErrorCountProperty); }
            set { this.SetValue(ErrorCountProperty, value); }
        }
        /// <summary>
        /// Set true at the start of the Loaded handler and set back to false on each of its exits:
        /// queue completion, nothing to grant, or a caught exception.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(AuthorizeGroupExcuteDialog), new PropertyMetadata(false));
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { this.SetValue(IsInProcessOfLoadingProperty, value); }
        }
        /// <summary>
        /// Only stores the group and person; the grant itself starts in the Loaded handler, so
        /// nothing is sent until the window has loaded.
        /// </summary>
        public AuthorizeGroupExcuteDialog(AuthorizeGroupManagerRecord record, Personnel personnel)
        {
            InitializeComponent();
            AuthorizeGroupRecord = record;
            CurrentPersonnel = personnel;
            this.Loaded += new RoutedEventHandler(AuthorizeGroupExcuteDialog_Loaded);
        }

        void AuthorizeGroupExcuteDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching the handler first makes the grant run once per dialog, even if Loaded is
            // raised again.
            this.Loaded -= new RoutedEventHandler(AuthorizeGroupExcuteDialog_Loaded);
            AuthorizeResultList = new ObservableCollection<AuthorizeResultRecord>();
            try
            {
                IsInProcessOfLoading = true;
                this.AuthorizeResultList.Clear();
                this.SuccessCount = 0;
                this.ErrorCount = 0;
                List<DoorInfoRecord> doorList = new List<DoorInfoRecord>();
                // Keeps nodes whose TypeID is Door or a subtype of it; a node for which
                // DoorInfoRecord.Create returns null is dropped.
                foreach (BaseViewNode tempNode in AuthorizeGroupRecord.DoorList)
                {
                    if (BaseObject.IsSubclassOf((Selnetix.DataStructure.ObjectType)tempNode.TypeID, Selnetix.DataStructure.ObjectType.Door))
                    {
                        DoorInfoRecord doorInfoRecord = DoorInfoRecord.Create(tempNode);
                        if (doorInfoRecord != null)
                        {
                            doorList.Add(doorInfoRecord);
                        }
                    }
                }
                // Both conditions are required; if either fails, the else branch ends loading and
                // shows the Comm_Key2287 message without sending any command.
                if (doorList.Count > 0 && this.CurrentPersonnel != null)
                {
                    List<BaseAuthorize> baseAuthorizeList = new List<BaseAuthorize>();
                    // Splits the doors by the TypeID of DoorGuid; the CU5816 split below matches
                    // on DeviceGuid's TypeID instead.
                    List<DoorInfoRecord> dkDoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.DK402Door; });
                    List<DoorInfoRecord> blDoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.BHCommDoor; });
                    List<DoorInfoRecord> s7DoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.S7Door; });
                    List<DoorInfoRecord> f398DoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.F398CommDoor; });
                    List<DoorInfoRecord> f390DoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.F390CommDoor; });
                    List<DoorInfoRecord> cu5816DoorList = doorList.FindAll((c) => { return c.DeviceGuid.TypeID == ObjectType.CU5816A; });
                    List<DoorInfoRecord> f396DoorList = doorList.FindAll((c) => { return c.DoorGuid.TypeID == ObjectType.F396Door; });
                    // Adds one authorizer per non-empty split, in this fixed order. Example: two
                    // S7 doors and one F396 door give the queue S7Authorize, then F396Authorize.
                    if (dkDoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new DKAuthorize());
                    }
                    if (blDoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new BLAuthorize());
                    }
                    if (s7DoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new S7Authorize());
                    }
                    if (f398DoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new F398Authorize());
                    }
                    if (f390DoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new F390Authorize());
                    }
                    if (cu5816DoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new CU5816Authorize());
                    }
                    if (f396DoorList.Count > 0)
                    {
                        baseAuthorizeList.Add(new F396Authorize());
                    }

                    // Each parameter object is built once and reused for every door of its type;
                    // the numeric codes are passed on as they stand.
                    DKAuthorizeParamsInfo dkParamsInfo = null;
                    dkParamsInfo = new DKAuthorizeParamsInfo();
                    dkParamsInfo.AuthorizeType = 50;
                    dkParamsInfo.HolidayLimit = 49;
                    dkParamsInfo.PermissionLimit = 0;

                    S7AuthorizeParamsInfo s7ParamsInfo = null;
                    s7ParamsInfo = new S7AuthorizeParamsInfo();
                    s7ParamsInfo.AuthorizeType = 49;
                    s7ParamsInfo.HolidayLimit = 49;
                    s7ParamsInfo.PermissionLimit = 0;
                    // S7 grants are valid for fifty years from the moment the dialog loads.
                    s7ParamsInfo.ValidityTime = DateTime.Now.AddYears(50);

                    BLAuthorizeParamsInfo bLParamsInfo = null;
                    bLParamsInfo = new BLAuthorizeParamsInfo();
                    bLParamsInfo.InitDefaultValue();

                    F398AuthorizeParamsInfo f398ParamsInfo = null;
                    f398ParamsInfo = new F398AuthorizeParamsInfo();
                    f398ParamsInfo.UseVisitor = false;
                    f398ParamsInfo.PassCount = 10000;
                    // F398 grants start at -1 and end at the fixed end time below, converted by
                    // FormatConvertHelper.ConvertDateTimeZone; they use a default Weekly schedule.
                    f398ParamsInfo.StartTs = -1;
                    f398ParamsInfo.EndTs = FormatConvertHelper.ConvertDateTimeZone(new DateTime(2099, 12, 31, 23, 59, 59));
                    f398ParamsInfo.Weekly = new Selnetix.F398.Struct.Weekly();

                    F390AuthorizeParamsInfo f390ParamsInfo = null;
                    f390ParamsInfo = new F390AuthorizeParamsInfo();
                    f390ParamsInfo.FeatureType = 31;
                    f390ParamsInfo.UseValidity = false;
                    // F390 validity starts at midnight today and ends at the fixed end time. All
                    // seven WeekN values are set to 1, and both UseValidity and UseTimeInterval
                    // are false.
                    f390ParamsInfo.StartTime = DateTime.Now.Date;
                    f390ParamsInfo.EndTime = new DateTime(2099, 12, 31, 23, 59, 59);
                    f390ParamsInfo.UseTimeInterval = false;
                    f390ParamsInfo.Week7 = 1; 
                    f390ParamsInfo.Week1 = 1;
                    f390ParamsInfo.Week2 = 1;
                    f390ParamsInfo.Week3 = 1;
                    f390ParamsInfo.Week4 = 1;
                    f390ParamsInfo.Week5 = 1;
                    f390ParamsInfo.Week6 = 1;

                    F396AuthorizeParamsInfo f396ParamsInfo = null;
                    f396ParamsInfo = new F396AuthorizeParamsInfo();
                    // F396 uses the same start time, end time and flags as F390, and gives every
                    // weekday's time group the same single entry.
                    f396ParamsInfo.Privilege = 0; 
                    f396ParamsInfo.UseValidity = false;
                    f396ParamsInfo.StartTime = DateTime.Now.Date;
                    f396ParamsInfo.EndTime = new DateTime(2099, 12, 31, 23, 59, 59);
                    f396ParamsInfo.UseTimeInterval = false;
                    f396ParamsInfo.Group = new Selnetix.F396.Struct.TimeGroupF396();
                    f396ParamsInfo.Group.Sun = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Mon = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Tue = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Wed = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Thu = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Fri = new List<string>() { "00002359" };
                    f396ParamsInfo.Group.Sat = new List<string>() { "00002359" };

                    CU5816AuthorizeParamsInfo cu5816ParamsInfo = null;
                    cu5816ParamsInfo = new CU5816AuthorizeParamsInfo();
                    cu5816ParamsInfo.InitDefaultValue();

                    // Handles the queued authorizers one at a time. The first lambda processes one
                    // authorizer; the second runs after the last one, ending loading and showing
                    // the Comm_Key766 message.
                    CommFunction.AsynForeachList<BaseAuthorize>(baseAuthorizeList, (authorizeItem, nextAction) =>
                       {
                           List<DoorInfoRecord> filterDoorList = null;
                           IStructSerializable paramsInfo = null;
                           // Maps the authorizer's DoorType back to the door list and parameters
                           // built above; the ObjectType.Door case is the one that supplies the
                           // CU5816 list and parameters.
                           switch (authorizeItem.DoorType)
                           {
                               case ObjectType.DK402Door:
                                   filterDoorList = dkDoorList;
                                   paramsInfo = dkParamsInfo;
                                   break;
                               case ObjectType.S7Door:
                                   filterDoorList = s7DoorList;
                                   paramsInfo = s7ParamsInfo;
                                   break;
                               case ObjectType.BHCommDoor:
                                   filterDoorList = blDoorList;
                                   paramsInfo = bLParamsInfo;
                                   break;
                               case ObjectType.F398CommDoor:
                                   filterDoorList = f398DoorList;
                                   paramsInfo = f398ParamsInfo;
                                   break;
                               case ObjectType.F390CommDoor:
                                   filterDoorList = f390DoorList;
                                   paramsInfo = f390ParamsInfo;
                                   break;
                               case ObjectType.F396Door:
                                   filterDoorList = f396DoorList;
                                   paramsInfo = f396ParamsInfo;
                                   break;
                               case ObjectType.Door:
                                   filterDoorList = cu5816DoorList;
                                   paramsInfo = cu5816ParamsInfo;
                                   break;
                               default: break;
                           }
                           // The callback may be invoked several times for one authorizer, each
                           // time with a batch of results; nextAction is called only from the
                           // invocation whose isFinished is true.
                           authorizeItem.Authorize(new List<Personnel>() { CurrentPersonnel }, filterDoorList, paramsInfo, (resultRecordList, isFinished) =>
                               {
                                   // A null or empty batch changes nothing. Otherwise every record
                                   // is appended once and counted once. Example: a batch of 3
                                   // records with 2 OK codes adds 3 rows, adds 2 to SuccessCount
                                   // and adds 1 to ErrorCount.
                                   if (resultRecordList != null && resultRecordList.Count > 0)
                                   {
                                       resultRecordList.ForEach((c) =>
                                           {
                                               this.AuthorizeResultList.Add(c);
                                           });
                                       this.SuccessCount += resultRecordList.Count(c => { return c.ResultCode == YKTResultCode.OK; });
                                       this.ErrorCount += resultRecordList.Count(c => { return c.ResultCode != YKTResultCode.OK; });
                                   }
                                   if (isFinished)
                                   {
                                       nextAction();
                                   }
                               });
                       },
                       () =>
                       {
                           IsInProcessOfLoading = false;
                           MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key766));
                       });
                }
                else
                {
                    IsInProcessOfLoading = false;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2287));
                }
            }
            catch (Exception ex)
            {
                // An exception caught here ends loading and shows the Comm_Key2288 text, formatted
                // with the exception's message.
                IsInProcessOfLoading = false;
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2288), ex.Message));
            }
        }

        /// <summary>
        /// Only closes the window; nothing here waits for or cancels authorizers that are still
        /// running.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
