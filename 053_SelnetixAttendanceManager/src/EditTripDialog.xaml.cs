/*
 * Dialog for adding or editing business-trip records with a begin time, end time, cause and
 * duration in days. Changing either time recomputes TimeDuration through the property-changed
 * callbacks while the end is after the begin. OnOKClick validates the range and duration, then
 * builds one TripRecord per selected person in add mode or a single edited copy in modify mode. It
 * rejects any record that overlaps an entry for the same person in TripList before sending the
 * list with Cmd0x001C. The callback shows the localized outcome and closes the dialog with OK or
 * Cancel, copying edits into the original record only on success.
 */
#region using

using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
#endregion using

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// 出差登记
    /// </summary>
    public partial class EditTripDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Defaults to midnight of the day the static field is initialized; the callback recomputes
        /// TimeDuration whenever BeginTime changes, and is skipped in the designer.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register
        (
        "BeginTime",
        typeof(DateTime),
        typeof(EditTripDialog),
        new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0), (o, e) => 
        {
            var dialog = o as EditTripDialog;
            if (DesignerProperties.GetIsInDesignMode(dialog)) return;
            if (dialog.EndTime > dialog.BeginTime)
            {
                // Duration is the gap in days rounded to one decimal: 08:00 on one day to 20:00
                // the next day is 36 hours, so 1.5. When the end is not after the begin,
                // TimeDuration keeps its previous value.
                dialog.TimeDuration = Math.Round((dialog.EndTime - dialog.BeginTime).TotalDays, 1);
            }
        }));
        /// <summary>
        /// Defaults to midnight of the day after initialization, one day after the BeginTime
        /// default, which matches the TimeDuration default of 1.0; its callback mirrors the
        /// BeginTime one.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register
       (
       "EndTime",
        typeof(DateTime),
        typeof(EditTripDialog),
        new PropertyMetadata(new DateTime(DateTime.Now.AddDays(1).Year, DateTime.Now.AddDays(1).Month, DateTime.Now.AddDays(1).Day, 0, 0, 0), (o, e) =>
           {
               var dialog = o as EditTripDialog;
               if (DesignerProperties.GetIsInDesignMode(dialog)) return;
               if (dialog.EndTime > dialog.BeginTime)
               {
                   dialog.TimeDuration = Math.Round((dialog.EndTime - dialog.BeginTime).TotalDays, 1);
               }
           }));
        public static readonly DependencyProperty CauseProperty = DependencyProperty.Register
       (
        "Cause",
        typeof(string),
        typeof(EditTripDialog),
        new PropertyMetadata(String.Empty));
        public static readonly DependencyProperty TimeDurationProperty = DependencyProperty.Register
      (
      "TimeDuration",
       typeof(double),
       typeof(EditTripDialog),
       new PropertyMetadata(1.0));
        public static readonly DependencyProperty SelectedPersonnelsProperty = DependencyProperty.Register
        (
        "SelectedPersonnels",
        typeof(String),
        typeof(EditTripDialog),
        new PropertyMetadata(string.Empty));
        #region 构造函数
        /// <param name="record"> null 表示 添加，否则 编辑 </param>
        public EditTripDialog(List<TripRecord> tripList,TripRecord record = null)
        {
            // A null record means add mode; TripList holds the existing records that CheckDistinct
            // uses for overlap checks.
            this.InitializeComponent();
            Record = record;
            TripList = tripList;
            if (Record != null)
            {
                btnSelected.IsEnabled = false;
                SelectedPersonnels = Record.Name;
                BeginTime = Record.BeginTime;
                EndTime = Record.EndTime;
                Cause = Record.Cause;
                // TimeDuration is assigned after BeginTime and EndTime, so the stored duration
                // replaces the value their callbacks just computed.
                TimeDuration = Record.TimeDuration;
            }
        }
        #endregion 构造函数
        #region 依赖属性
        /// <summary>
        /// 需要验证的列表
        /// </summary>
        public List<TripRecord> TripList { get; set; }
        /// <summary>
        /// 待编辑的记录
        /// </summary>
        public TripRecord Record { get; set; }
        /// <summary>
        /// 已选中人员
        /// </summary>
        public List<BaseViewNode> SelectedList { get; set; }
        /// <summary>
        /// 焦点节点
        /// </summary>
        public BaseViewNode FocusNode { get; set; }
        /// <summary>
        /// 出差开始日期
        /// </summary>
        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }
        /// <summary>
        /// 出差结束日期
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        /// <summary>
        /// 原因
        /// </summary>
        public string Cause
        {
            get { return (string)GetValue(CauseProperty); }
            set { SetValue(CauseProperty, value); }
        }
        /// <summary>
        /// 时长（天）
        /// </summary>
        public double TimeDuration
        {
            get { return (double)GetValue(TimeDurationProperty); }
            set { SetValue(TimeDurationProperty, value); }
        }
        /// <summary>
        /// 选择人员显示用的信息
        /// </summary>
        public string SelectedPersonnels
        {
            get { return (string)GetValue(SelectedPersonnelsProperty); }
            set { SetValue(SelectedPersonnelsProperty, value); }
        }
        #endregion 依赖属性
        #region 事件
        /// <summary>
        /// 点击确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Checks run in order and stop at the first failure: begin after end, then a span of
            // more than 365 days (exactly 365 passes), then a non-positive duration.
            if (BeginTime > EndTime)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                return;
            }
            if ((EndTime - BeginTime).TotalDays > 365)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key886));
                return;
            }
            if (TimeDuration <= 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key876));
                return;
            }

            var recordList = new List<TripRecord>();
            var tmpRecord = default(TripRecord);
            var tmpCmdType = CmdType.Add;

            // Add mode needs at least one selected person and produces one record per node with
            // identical times, cause and duration.
            if (Record == null)
            {
                if (SelectedList == null || SelectedList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key470));
                    return;
                }
                SelectedList.ForEach(c => 
                {
                    var r = new TripRecord();
                    r.BeginTime = BeginTime;
                    r.EndTime = EndTime;
                    r.Cause = Cause;
                    r.PersonnelID = c.Identity.ID;
                    r.TimeDuration = TimeDuration;
                    recordList.Add(r);
                });
            }
            else
            {
                tmpCmdType = CmdType.Modify;
                // Edits go to the object returned by Clone; Record itself is updated through Fill
                // only after the command reports success.
                tmpRecord = this.Record.Clone() as TripRecord;
                tmpRecord.BeginTime = BeginTime;
                tmpRecord.EndTime = EndTime;
                tmpRecord.Cause = Cause;
                tmpRecord.TimeDuration = TimeDuration;
                recordList.Add(tmpRecord);
            }
            // The command is sent only when no record overlaps an existing trip; CheckDistinct
            // shows its own message when it refuses.
            if (CheckDistinct(tmpCmdType,recordList))
            {
                YKTCmdHelper.Cmd0x001C(resultCode => 
                {
                    var opString = tmpCmdType == CmdType.Add
                 ? LanguageManager.GetString(CommKey.Comm_Key62)
                 : LanguageManager.GetString(CommKey.Comm_Key1166);
                    // On failure the dialog closes with Cancel after the message is dismissed, and
                    // Fill is not called.
                    if (!YKTResultCodeHelper.IsOK(resultCode))
                    {
                        string message = string.Format(LanguageManager.GetString(CommKey.Comm_Key887),
                        LanguageManager.GetString(resultCode), opString);
                        MessageBoxEx.ShowDialog(message, (args) =>
                        {
                            DialogResult =DialogResultEx.Cancel;
                        });
                        return;
                    }
                    if (Record != null)
                    {
                        Record.Fill(tmpRecord);
                    }
                    string showMessage = string.Format(LanguageManager.GetString(CommKey.Comm_Key888), opString);
                    MessageBoxEx.ShowDialog(showMessage, (args) =>
                    {
                        DialogResult = DialogResultEx.OK;
                    });
                }, tmpCmdType, recordList);
            }
        }
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // SelectedList is cleared before the picker opens and replaced only when it returns
            // OK. Names are then joined with a full-width comma and the last comma is cut off, so
            // A and B show as "A，B".
            SelectedList = new List<BaseViewNode>();
            var dialog = new SelectedPeronnelDialog();
            dialog.ShowDialog((dialogArgs) =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    var list = dialog.AlreadySelectedList.ToList();
                    if (list.Count > 0)
                    {
                        var str = string.Empty;
                        list.ForEach(c =>
                        {
                            str += string.Format("{0}，", c.NodeName);
                        });
                        SelectedPersonnels = str.Substring(0, str.Length - 1);
                    }
                    SelectedList = list;
                }
            });
        }
        //检测冲突
        private bool CheckDistinct(CmdType cmdType, List<TripRecord> recordList)
        {
            // Returns true when TripList is null or empty, or when no record in recordList
            // overlaps an entry for the same person. On the first overlap it shows a message
            // naming that entry's person and returns false.
            var errRecord = default(TripRecord);
            if (TripList != null && TripList.Count > 0)
            {
                foreach (var item in recordList)
                {
                    errRecord = TripList.Find(c => 
                    {
                        // Ranges overlap when the existing begin is at or before the new end and
                        // the existing end is at or after the new begin, so touching ranges count:
                        // an existing trip ending at 00:00 on the 3rd conflicts with a new one
                        // starting at that moment. In Modify mode an entry with the same ID is the
                        // record being edited and is excluded.
                        return c.PersonnelID == item.PersonnelID && c.BeginTime <= item.EndTime
                             && c.EndTime >= item.BeginTime
                             && (cmdType == CmdType.Add || c.ID != item.ID);
                    });
                    if (errRecord != null)
                    {
                        if (cmdType == CmdType.Add)
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1920)
                                , errRecord.Name));
                            return false;
                        }
                        else
                        {
                            if (errRecord.ID != item.ID)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1920)
                                     , errRecord.Name));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion 事件
    }
}
