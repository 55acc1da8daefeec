/*
 * A WPF popup for adding a leave for one or more chosen personnel, or for modifying one existing
 * leave record. Passing a record to the constructor selects modify mode: the fields are prefilled
 * and personnel selection is disabled. Without a record, the user picks people through a selection
 * dialog, which fills SelectedList and the display string. The begin and end time properties
 * recompute TimeDuration in days whenever end is after begin. On OK the inputs are validated,
 * records are built, overlaps are checked against the list given to the constructor, and the
 * records are sent with Cmd0x001B; the dialog then closes with OK or Cancel depending on the
 * result code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;
using System.Collections.ObjectModel;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// 添加/编辑请假
    /// </summary>
    public partial class EditAskForLeaveDialog : BasePopupWindowV2
    {
        /// <summary>
        /// The default is today at midnight, evaluated once when the type is initialized. When
        /// EndTime is later than BeginTime, the callback sets TimeDuration to the span in days,
        /// rounded to one decimal. For example, 08:00 on one day to 20:00 the next day gives 1.5.
        /// If the end is not later than the begin, TimeDuration keeps its previous value.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = 
            DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0), (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                EditAskForLeaveDialog dialog = o as EditAskForLeaveDialog;
                // Skipped in the designer so that design-time instances do not compute a duration.
                if (!DesignerProperties.GetIsInDesignMode(dialog))
                {
                    if (dialog.EndTime > dialog.BeginTime)
                    {
                        dialog.TimeDuration = Math.Round((dialog.EndTime - dialog.BeginTime).TotalDays, 1);
                    }
                }
            }));
        /// <summary>
        /// The default is tomorrow at midnight, so the default span is exactly one day, which
        /// matches TimeDuration's default of 1.0. The callback uses the same rule as BeginTime, so
        /// either edit refreshes the duration.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(DateTime), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(new DateTime(DateTime.Now.AddDays(1).Year, DateTime.Now.AddDays(1).Month, DateTime.Now.AddDays(1).Day, 0, 0, 0), (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                EditAskForLeaveDialog dialog = o as EditAskForLeaveDialog;
                if (!DesignerProperties.GetIsInDesignMode(dialog))
                {
                    if (dialog.EndTime > dialog.BeginTime)
                    {
                        dialog.TimeDuration = Math.Round((dialog.EndTime - dialog.BeginTime).TotalDays, 1);
                    }
                }
            }));
        /// <summary>
        /// Pairs each leave type with its display text, for binding to a selector; filled in the
        /// constructor.
        /// </summary>
        public static readonly DependencyProperty AskForLeaveTypeListProperty =
            DependencyProperty.Register("AskForLeaveTypeList", typeof(ObservableCollection<KeyValuePair<AskForLeaveType, string>>), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedAskForLeaveTypeProperty =
            DependencyProperty.Register("SelectedAskForLeaveType", typeof(AskForLeaveType), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(AskForLeaveType.CasualLeave));
        public static readonly DependencyProperty CauseProperty =
            DependencyProperty.Register("Cause", typeof(string), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty SelectedPersonnelsProperty =
            DependencyProperty.Register("SelectedPersonnels", typeof(string), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(string.Empty));
        /// <summary>
        /// Kept as its own property so a stored duration can differ from the computed time span.
        /// </summary>
        public static readonly DependencyProperty TimeDurationProperty =
            DependencyProperty.Register("TimeDuration", typeof(double), typeof(EditAskForLeaveDialog), 
            new PropertyMetadata(1.0));
        /// <summary>
        /// askList holds existing records that are used only for the overlap check. A null record
        /// means add mode.
        /// </summary>
        public EditAskForLeaveDialog(List<AskForLeaveRecord> askList, AskForLeaveRecord record = null)
        {
            InitializeComponent();
            Record = record;
            AskForLeaveList = askList;
            this.AskForLeaveTypeList = Selnetix.YKT.Windows.CommHelper.Fill<AskForLeaveType>();
            if (Record != null)
            {
                // In modify mode the person stays fixed, so SelectedList remains null.
                this.btnSelected.IsEnabled = false;
                this.SelectedPersonnels = Record.Name;
                this.BeginTime = Record.BeginTime;
                this.EndTime = Record.EndTime;
                this.Cause = Record.Cause;
                this.SelectedAskForLeaveType = Record.Type;
                // Assigned after BeginTime and EndTime because those setters trigger a
                // recalculation. Setting it last restores the stored duration instead of the
                // computed one.
                this.TimeDuration = Record.TimeDuration;
            }
        }

        public List<AskForLeaveRecord> AskForLeaveList { get; set; }
        public AskForLeaveRecord Record { get; set; }
        /// <summary>
        /// Set only by the personnel selection button, and required in add mode.
        /// </summary>
        public List<BaseViewNode> SelectedList { get; set; }
        public DateTime BeginTime { get { return (DateTime)GetValue(BeginTimeProperty); } set { SetValue(BeginTimeProperty, value); } }
        public DateTime EndTime { get { return (DateTime)GetValue(EndTimeProperty); } set { SetValue(EndTimeProperty, value); } }
        public ObservableCollection<KeyValuePair<AskForLeaveType, string>> AskForLeaveTypeList { get { return (ObservableCollection<KeyValuePair<AskForLeaveType, string>>)GetValue(AskForLeaveTypeListProperty); } set { SetValue(AskForLeaveTypeListProperty, value); } }
        public AskForLeaveType SelectedAskForLeaveType { get { return (AskForLeaveType)GetValue(SelectedAskForLeaveTypeProperty); } set { SetValue(SelectedAskForLeaveTypeProperty, value); } }
        public string Cause { get { return (string)GetValue(CauseProperty); } set { SetValue(CauseProperty, value); } }
        public string SelectedPersonnels { get { return (string)GetValue(SelectedPersonnelsProperty); } set { SetValue(SelectedPersonnelsProperty, value); } }
        public double TimeDuration { get { return (double)GetValue(TimeDurationProperty); } set { SetValue(TimeDurationProperty, value); } }

        /// <summary>
        /// Checks run in this order: time order, a span of at most 365 days, then a positive
        /// duration. Each failure shows a message and leaves the dialog open.
        /// </summary>
        protected override void OnOKClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.BeginTime > this.EndTime)//开始时间要小于结束时间
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                return;
            }
            if ((this.EndTime - this.BeginTime).TotalDays > 365)//时长要小于等于365天
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key875));
                return;
            }
            // Equal begin and end times pass the first check, and the callbacks do not recompute
            // in that case, so this check looks at the duration value itself.
            if (this.TimeDuration <= 0)//请假时长要大于0
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key876));
                return;
            }

            // Stays null in add mode; in modify mode it is the edited copy that is sent and later
            // copied back.
            AskForLeaveRecord tmpRecord = null;
            CmdType tmpCmdType = CmdType.Add;
            List<AskForLeaveRecord> recordList = new List<AskForLeaveRecord>();
            if (Record is null)
            {
                if ((SelectedList is null) || (SelectedList.Count == 0))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key470)); //请选择人员
                    return;
                }
                // Builds one record per selected person, with the same times, cause, type and
                // duration for each. No record ID is assigned here.
                this.SelectedList.ForEach((BaseViewNode c) =>
                {
                    AskForLeaveRecord record = new AskForLeaveRecord();
                    record.BeginTime = this.BeginTime;
                    record.EndTime = this.EndTime;
                    record.Cause = this.Cause;
                    record.Type = this.SelectedAskForLeaveType;
                    record.PersonnelID = c.Identity.ID;
                    record.TimeDuration = this.TimeDuration;
                    recordList.Add(record);
                });
            }
            else
            {
                tmpCmdType = CmdType.Modify;
                // Works on a clone so the caller's Record only changes after the server reports
                // success.
                tmpRecord = Record.Clone() as AskForLeaveRecord;
                tmpRecord.BeginTime = this.BeginTime;
                tmpRecord.EndTime = this.EndTime;
                tmpRecord.Cause = this.Cause;
                tmpRecord.Type = this.SelectedAskForLeaveType;
                tmpRecord.TimeDuration = this.TimeDuration;
                recordList.Add(tmpRecord);
            }

            // Nothing is sent when any record overlaps an existing leave for the same person.
            if (this.CheckDistinct(tmpCmdType, recordList))
            {
                // The callback receives the result code; the command type and record list are
                // passed as arguments.
                YKTCmdHelper.Cmd0x001B(resultCode =>
                {
                    if (!YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Chooses the localized word for add or modify to insert into the failure
                        // message. Closing the message sets the dialog result to Cancel.
                        string cmdType = LanguageManager.GetString(tmpCmdType == CmdType.Add ? CommKey.Comm_Key62 : CommKey.Comm_Key1166);
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key877),
                            LanguageManager.GetString(resultCode), cmdType), message =>
                        {
                            this.DialogResult = DialogResultEx.Cancel;
                        });
                        return;
                    }
                    // A non-null Record means modify mode, so tmpRecord is set and its edits are
                    // copied into the original.
                    if (this.Record != null)
                    {
                        this.Record.Fill(tmpRecord);
                    }
                    string message2 = string.Format(LanguageManager.GetString(CommKey.Comm_Key878), tmpCmdType == CmdType.Add ? LanguageManager.GetString(CommKey.Comm_Key62) : LanguageManager.GetString(CommKey.Comm_Key1166));
                    MessageBoxEx.ShowDialog(message2, arg2 =>
                    {
                        this.DialogResult = DialogResultEx.OK;
                    });
                }, new object[] { tmpCmdType, recordList });
            }
        }

        private void btnSelectedPersonnel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cleared before the picker opens, so cancelling leaves an empty list and OK will ask
            // for personnel again. The displayed names are not cleared.
            this.SelectedList = new List<BaseViewNode>();
            SelectedPeronnelDialog dialog = new SelectedPeronnelDialog();
            dialog.ShowDialog(dialogArgs =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    var list = dialog.AlreadySelectedList.ToList();
                    if (list.Count > 0)
                    {
                        string str = string.Empty;
                        list.ForEach(c => 
                        {
                            // Names are joined with a full-width comma, and the trailing one is
                            // cut off afterwards; for example, "A，B，" becomes "A，B".
                            str += string.Format("{0}，", c.NodeName);
                        });
                        this.SelectedPersonnels = str.Substring(0, str.Length - 1);
                    }
                    // Assigned even when the list is empty, in which case the displayed names keep
                    // their old text.
                    this.SelectedList = list;
                }
            });
        }

        /// <summary>
        /// Returns true when no proposed record overlaps an existing one for the same personnel ID.
        /// On the first conflict it shows the conflicting person's name and returns false.
        /// </summary>
        private bool CheckDistinct(CmdType cmdType, List<AskForLeaveRecord> recordList)
        {
            if ((AskForLeaveList != null) && (AskForLeaveList.Count > 0))//检查重叠
            {
                foreach (var item in recordList)
                {
                    // Both intervals are treated as closed, so touching boundaries count as an
                    // overlap: an existing leave from the 1st to the 3rd conflicts with a new one
                    // from the 3rd to the 5th. In modify mode the record with the same ID is
                    // excluded, so a record never conflicts with itself.
                    AskForLeaveRecord askForLeaveRecord = AskForLeaveList.Find(c => ((cmdType == CmdType.Add || c.ID != item.ID) && c.PersonnelID == item.PersonnelID && c.BeginTime <= item.EndTime && c.EndTime >= item.BeginTime));
                    if (askForLeaveRecord != null)
                    {
                        if (cmdType == CmdType.Add)
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1919), askForLeaveRecord.Name));
                            return false;
                        }
                        else if (askForLeaveRecord.ID != item.ID)
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1919), askForLeaveRecord.Name));
                            return false;
                        }
                    }
                }
            }
            // Also reached when AskForLeaveList is null or empty, so no check is made in that
            // case.
            return true; ;
        }

        private void CalculateDuration()
        {
            if ((SelectedList != null) && (SelectedList.Count > 0))
            {
                // Casts each node's ObjectInfo to Personnel, so every selected node must hold a
                // Personnel.
                List<Personnel> personnelList = SelectedList.Select(c => c.ObjectInfo).Cast<Personnel>().ToList();
                var classList = personnelList.Select(c => c.ClassesID).Distinct().ToList();
                // The class's time intervals are consulted only when all selected personnel share
                // a single class ID.
                if (classList.Count == 1)
                {
                    AttendanceClasses classes = AttendanceClassesHelper.Single.GetClasses(personnelList[0].ClassesID);
                    if (classes != null)
                    {
                        List<ClassesTimeInterval> beginList = classes.TimeList.ToList();
                        beginList.FindIndex(c => c.OnDutyTime.TimeOfDay >= this.BeginTime.TimeOfDay);
                        List<ClassesTimeInterval> endList = classes.TimeList.ToList();
                        endList.FindIndex(c => c.OffDutyTime.TimeOfDay >= this.EndTime.TimeOfDay);
                    }
                }
            }
        }
    }
}
