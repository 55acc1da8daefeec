/*
 * Builds per-day attendance statistics for a set of personnel over a date range and submits them
 * as one table. Personnel come either from the multi-select picker in btnSelected_Click or, when
 * radio1 is checked, from every personnel node under the service node. btnStatistics_Click keeps
 * only people with attendance enabled and a nonzero ClassesID, then fetches the four dictionaries
 * from QueryDeclare and handles each person in turn: it reads their swipe-card rows, groups them
 * by day, and filters them to the doors returned by GetBindDevice. For each day it creates a
 * record and adds it as a row. After the last person, Cmd0x0020 submits the table with the date
 * range. CurrentValue, MaxValue and ProgressValue hold the shared progress state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System.Data;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// AttendanceStatisticsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceStatisticsDialog : BasePopupWindow
    {
        /// <summary>
        /// The default is the first day of the month at the moment the property is registered, and
        /// it keeps that moment's time of day. For example, on the 17th, AddDays(1 - 17) moves back
        /// 16 days to the 1st. The Loaded handler then moves the time to midnight.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(AttendanceStatisticsDialog), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));

        /// <summary>
        /// The default is the last day of the same month: the 1st plus one month minus one day. For
        /// example, the 1st of a 31-day month becomes the 1st of the next month, then the 31st.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(AttendanceStatisticsDialog), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));

        /// <summary>
        /// The number of personnel whose rows have been built so far. It is reset to zero at the
        /// start of each statistics run.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(double), typeof(AttendanceStatisticsDialog), new PropertyMetadata(0.00));

        /// <summary>
        /// Holds the number of personnel that passed the filter, which is the denominator for
        /// ProgressValue.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(AttendanceStatisticsDialog), new PropertyMetadata(100.00));

        /// <summary>
        /// Percentage from 0 to 100, computed from CurrentValue / MaxValue rounded to two decimals.
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(double), typeof(AttendanceStatisticsDialog), new PropertyMetadata(0.00));

        /// <summary>
        /// Filled by the picker dialog, or overwritten with every personnel node when radio1 is
        /// checked at statistics time.
        /// </summary>
        public List<BaseViewNode> PersonnelNodeList
        {
            get;
            set;
        }

        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public double CurrentValue
        {
            get { return (double)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        /// <summary>
        /// Passed unchanged to CreateAttendanceStatisticsRecord for every person and day.
        /// </summary>
        public bool UseRuleClasses
        {
            get;
            set;
        }

        public AttendanceStatisticsDialog()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(AttendanceStatisticsDialog_Loaded);
        }

        #region EventHandler

        private void AttendanceStatisticsDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching the handler means the normalisation below runs only on the first Loaded
            // event.
            Loaded -= new RoutedEventHandler(AttendanceStatisticsDialog_Loaded);

            // Moves BeginTime to 00:00:00 and EndTime to 23:59:59 so the range covers whole days.
            // For example, a BeginTime at 14:30 becomes midnight of the same day.
            BeginTime = new DateTime(BeginTime.Year, BeginTime.Month, BeginTime.Day, 0, 0, 0);
            EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 23, 59, 59);
        }

        private void btnSelected_Click(object sender, RoutedEventArgs e)
        {
            // Multi-select picker limited to the personnel tree.
            SelectedTreeNodeDialog selectedDialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            selectedDialog.ShowDialog(dialogResultArgs => 
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    // A cancelled or empty selection leaves the previous PersonnelNodeList in
                    // place.
                    if (selectedDialog.SelectedTreeNodeList != null && selectedDialog.SelectedTreeNodeList.Count > 0)
                    {
                        PersonnelNodeList = selectedDialog.SelectedTreeNodeList.
                            Select(c => c.Node).ToList();
                    }
                }               
            });
        }

        private void btnStatistics_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button blocks a second run while this one is chained through
            // callbacks. Every exit path below turns it back on.
            CurrentValue = 0.00;
            btnStatistics.IsEnabled = false;

            if (radio1.IsChecked == true)
            {
                // The "all personnel" choice replaces any earlier manual selection with every
                // personnel node under the service node.
                PersonnelNodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(PersonnelTreeHelper.Single.ServiceNode, ObjectType.Personnel, true);
            }

            // Normalised again because the bound times may have changed since load. The day loop
            // needs BeginTime at midnight: its tmpTime values must equal the midnight dictionary
            // keys, or no swipe list would ever match.
            BeginTime = new DateTime(BeginTime.Year, BeginTime.Month, BeginTime.Day, 0, 0, 0);
            EndTime = new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, 23, 59, 59);

            if (PersonnelNodeList != null && PersonnelNodeList.Count > 0)
            {
                string sql = string.Empty;
                // Cast throws if any node's ObjectInfo is not a Personnel. People without
                // attendance enabled or with ClassesID 0 are dropped here.
                List<Personnel> filterPersonnel = PersonnelNodeList.Select(c => c.ObjectInfo).Cast<Personnel>().
                    ToList().FindAll(c => c.UseAttendance && c.ClassesID != 0);

                // If nobody qualifies, the button is re-enabled without any message.
                if (filterPersonnel != null && filterPersonnel.Count > 0)
                {
                    MaxValue = filterPersonnel.Count;

                    // The four dictionaries from this callback are passed as they are to every
                    // daily record for every person.
                    AttendanceStatisticsHelper.QueryDeclare(filterPersonnel, BeginTime, EndTime, (askDic, tripDic, signDic,
                        holidayDic) =>
                    {
                        // Column order must match the object array built for each day, because
                        // Rows.Add with an object[] fills columns by position.
                        DataTable tmpDataTable = new DataTable();
                        tmpDataTable.TableName = "AttendanceDayRecord";
                        tmpDataTable.Columns.Add("PersonnelID", typeof(ulong));
                        tmpDataTable.Columns.Add("Date", typeof(string));
                        tmpDataTable.Columns.Add("OnDuty1", typeof(string));
                        tmpDataTable.Columns.Add("OffDuty1", typeof(string));
                        tmpDataTable.Columns.Add("OnDuty2", typeof(string));
                        tmpDataTable.Columns.Add("OffDuty2", typeof(string));
                        tmpDataTable.Columns.Add("OnDuty3", typeof(string));
                        tmpDataTable.Columns.Add("OffDuty3", typeof(string));
                        tmpDataTable.Columns.Add("OnDuty4", typeof(string));
                        tmpDataTable.Columns.Add("OffDuty4", typeof(string));
                        tmpDataTable.Columns.Add("Type", typeof(int));
                        tmpDataTable.Columns.Add("OnDutyException1", typeof(int));
                        tmpDataTable.Columns.Add("OffDutyException1", typeof(int));
                        tmpDataTable.Columns.Add("OnDutyException2", typeof(int));
                        tmpDataTable.Columns.Add("OffDutyException2", typeof(int));
                        tmpDataTable.Columns.Add("OnDutyException3", typeof(int));
                        tmpDataTable.Columns.Add("OffDutyException3", typeof(int));
                        tmpDataTable.Columns.Add("OnDutyException4", typeof(int));
                        tmpDataTable.Columns.Add("OffDutyException4", typeof(int));
                        tmpDataTable.Columns.Add("WorkLong", typeof(int));
                        tmpDataTable.Columns.Add("WorkingDays", typeof(int));
                        tmpDataTable.Columns.Add("BeLateNum", typeof(int));
                        tmpDataTable.Columns.Add("BeLateTime", typeof(int));
                        tmpDataTable.Columns.Add("LeaveEarlyNum", typeof(int));
                        tmpDataTable.Columns.Add("LeaveEarlyTime", typeof(int));
                        tmpDataTable.Columns.Add("WorkOvertimeNum", typeof(int));
                        tmpDataTable.Columns.Add("WorkOvertimeTime", typeof(int));
                        tmpDataTable.Columns.Add("NeglectWorkNum", typeof(int));
                        tmpDataTable.Columns.Add("NeglectWorkDay", typeof(int));
                        tmpDataTable.Columns.Add("UnBrushCardNum", typeof(int));
                        tmpDataTable.Columns.Add("AskForLeaveNum", typeof(int));
                        tmpDataTable.Columns.Add("AskForLeaveTime", typeof(int));
                        tmpDataTable.Columns.Add("TripNum", typeof(int));
                        tmpDataTable.Columns.Add("TripTime", typeof(int));
                        tmpDataTable.Columns.Add("SignCardNum", typeof(int));
                        // Receives AskForLeaveDetailedDes, the last value in each row array.
                        tmpDataTable.Columns.Add("Data", typeof(byte[]));

                        //绑定该用户所有上下班计时考勤类型的考勤点Guid
                        Dictionary<int, List<IdentityGUID>> bindDic = GetBindDevice(filterPersonnel);

                        // Each person's handler calls nextAction only at the end of its query
                        // callback, so the per-person queries run one after another. The second
                        // lambda is the step run after the list has been handled.
                        CommFunction.AsynForeachList<Personnel>(filterPersonnel,//同步提取刷卡信息
                            (personnel, nextAction) =>
                            {
                                // Selects only swipe rows with MonitorType 1 for this person
                                // within the normalised range. The times use a 24-hour format.
                                sql = string.Format("select * from SwingCard where MonitorType = 1 and CreateDateTime between '{0}' and '{1}' and PersonnelID = {2}",
                                    BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), personnel.ID);

                                // The SQL text built above is passed as this call's second
                                // argument.
                                YKTCmdHelper.Cmd0x0008(dataTable =>
                                {
                                    // Maps each calendar day at midnight to that day's swipes,
                                    // which gives the day loop constant-time lookup.
                                    Dictionary<DateTime, List<SwingCardInfo>> personnelBrushCardList = new Dictionary<DateTime,
                                List<SwingCardInfo>>();

                                    if (dataTable != null && dataTable.Rows.Count > 0)
                                    {
                                        foreach (DataRow tmpRow in dataTable.Rows)
                                        {
                                            SwingCardInfo cardInfo = new SwingCardInfo();
                                            // A row that FillObject reports as not OK is skipped
                                            // and never reaches the day map.
                                            cardInfo.FillObject(tmpRow, (isOK, errStr) =>
                                            {
                                                if (isOK == true)
                                                {
                                                    // Drops the time of day so that every swipe from the
                                                    // same day shares one key.
                                                    DateTime tmpKeyTime = new DateTime(cardInfo.CreateDateTime.Year,
                                                        cardInfo.CreateDateTime.Month, cardInfo.CreateDateTime.Day);

                                                    if (personnelBrushCardList.ContainsKey(tmpKeyTime) == true)
                                                    {
                                                        personnelBrushCardList[tmpKeyTime].Add(cardInfo);
                                                    }
                                                    else
                                                    {
                                                        personnelBrushCardList.Add(tmpKeyTime, new List<SwingCardInfo>() { cardInfo });
                                                    }
                                                }
                                            });
                                        }
                                    }

                                    //获取该用户班次
                                    AttendanceArrange arrange = null;
                                    // The person's arrangement, which stays null if none is found;
                                    // null is passed through to the record builder.
                                    AttendanceArrange old_arrange = AttendanceArrangeHelper.Single.GetArrange(personnel.ID);

                                    if (old_arrange != null)
                                    {
                                        arrange = old_arrange;
                                    }

                                    // One row per day, with both ends included. The last midnight
                                    // is still at or before EndTime (23:59:59), so N calendar days
                                    // produce N rows per person, whether or not that day has
                                    // swipes.
                                    for (DateTime tmpTime = BeginTime; tmpTime <= EndTime; tmpTime = tmpTime.AddDays(1))
                                    {
                                        List<SwingCardInfo> todayBrushCardList = null;
                                        List<SwingCardInfo> nextDayBrushCardList = null;

                                        // A day with no swipes passes a null list rather than an
                                        // empty one.
                                        if (personnelBrushCardList != null && personnelBrushCardList.ContainsKey(tmpTime))
                                        {
                                            todayBrushCardList = personnelBrushCardList[tmpTime];
                                            // A person bound to no door has no entry in bindDic,
                                            // so all of their swipes for the day are kept.
                                            if (bindDic.ContainsKey(personnel.ID) == true)//只筛选绑定上下班计时考勤类型的13门刷卡记录，其他考勤类型刷入的卡不参与计算
                                            {
                                                todayBrushCardList = todayBrushCardList.FindAll(c => bindDic[personnel.ID].Contains(c.DoorGuid));
                                            }
                                        }

                                        // The next day's swipes go to the record builder as well.
                                        // On the last day of the range they are always null,
                                        // because the query stops at EndTime.
                                        if (personnelBrushCardList != null && personnelBrushCardList.ContainsKey(tmpTime.AddDays(1)))
                                        {
                                            nextDayBrushCardList = personnelBrushCardList[tmpTime.AddDays(1)];
                                            if (bindDic.ContainsKey(personnel.ID) == true)//只筛选绑定上下班计时考勤类型的13门刷卡记录，其他考勤类型刷入的卡不参与计算
                                            {
                                                nextDayBrushCardList = nextDayBrushCardList.FindAll(c => bindDic[personnel.ID].Contains(c.DoorGuid));
                                            }
                                        }
                                        AttendanceStatisticsDayRecord tmpRecord = null;
                                        tmpRecord = AttendanceStatisticsHelper.Single.CreateAttendanceStatisticsRecord
                                            (personnel, tmpTime, askDic, tripDic, signDic, holidayDic, arrange, todayBrushCardList, nextDayBrushCardList,
                                         UseRuleClasses);

                                        // Punch times still at DateTime.MinValue appear as "-",
                                        // and the rest as HH:mm. Enum values are cast to int to
                                        // fit the int columns.
                                        tmpDataTable.Rows.Add(new object[] { tmpRecord.CurrentPersonnel.ID, 
                                                tmpRecord.CreateTime.Date.ToString("yyyy-MM-dd"), 
                                                tmpRecord.OnDuty1 == DateTime.MinValue ? "-" : tmpRecord.OnDuty1.ToString("HH:mm"),
                                                tmpRecord.OffDuty1 == DateTime.MinValue ? "-" : tmpRecord.OffDuty1.ToString("HH:mm"),
                                                tmpRecord.OnDuty2 == DateTime.MinValue ? "-" : tmpRecord.OnDuty2.ToString("HH:mm"),
                                                tmpRecord.OffDuty2 == DateTime.MinValue ? "-" : tmpRecord.OffDuty2.ToString("HH:mm"),
                                                tmpRecord.OnDuty3 == DateTime.MinValue ? "-" : tmpRecord.OnDuty3.ToString("HH:mm"),
                                                tmpRecord.OffDuty3 == DateTime.MinValue ? "-" : tmpRecord.OffDuty3.ToString("HH:mm"),
                                                tmpRecord.OnDuty4 == DateTime.MinValue ? "-" : tmpRecord.OnDuty4.ToString("HH:mm"),
                                                tmpRecord.OffDuty4 == DateTime.MinValue ? "-" : tmpRecord.OffDuty4.ToString("HH:mm"), 
                                                (int)tmpRecord.AttendanceType, 
                                                (int)tmpRecord.OnDutyException1, 
                                                (int)tmpRecord.OffDutyException1, 
                                                (int)tmpRecord.OnDutyException2, 
                                                (int)tmpRecord.OffDutyException2, 
                                                (int)tmpRecord.OnDutyException3, 
                                                (int)tmpRecord.OffDutyException3, 
                                                (int)tmpRecord.OnDutyException4, 
                                                (int)tmpRecord.OffDutyException4, 
                                                tmpRecord.TotalDuration, 
                                                tmpRecord.WorkingDays, 
                                                tmpRecord.BeLateNum, 
                                                tmpRecord.BeLateTime, 
                                                tmpRecord.LeaveEarlyNum,
                                                tmpRecord.LeaveEarlyTime, 
                                                tmpRecord.WorkOvertimeNum,
                                                tmpRecord.WorkOvertimeTime,
                                                tmpRecord.NeglectWorkNum,
                                                tmpRecord.NeglectWorkDay,
                                                tmpRecord.UnBrushCardNum,
                                                tmpRecord.AskForLeaveNum, 
                                                tmpRecord.AskForLeaveTime, 
                                                tmpRecord.TripNum, 
                                                tmpRecord.TripTime, 
                                                tmpRecord.SignCardNum, 
                                            tmpRecord.AskForLeaveDetailedDes});
                                    }

                                    // Progress example: after 3 of 8 people, 3/8 = 0.375 rounds to
                                    // 0.38, which gives 38.
                                    CurrentValue += 1;
                                    ProgressValue = Math.Round((double)(CurrentValue / MaxValue), 2) * 100;

                                    // Starts the next person. Without this call the loop would not
                                    // move on to the next person or to the final step.
                                    nextAction.Invoke();
                                }, sql);
                            },
                            () =>
                            {
                                // Switches the bar to indeterminate mode and shows the text block
                                // while the table is submitted.
                                progressbar.IsIndeterminate = true;
                                txtBlock.Visibility = Visibility.Visible;
                                // Sends the whole table together with the range and the column
                                // name "Date". The callback restores the button, the bar and the
                                // text block whatever the result.
                                YKTCmdHelper.Cmd0x0020(resultCode =>
                                {
                                    btnStatistics.IsEnabled = true;
                                    progressbar.IsIndeterminate = false;
                                    txtBlock.Visibility = Visibility.Hidden;

                                    // On success the dialog closes with Yes once the message is
                                    // dismissed. On failure the localised result code is shown and
                                    // the dialog stays open, so the run can be repeated.
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key941),
                                            dialogResult =>
                                            {
                                                DialogResult = DialogResultEx.Yes;
                                            });
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key942),
                                            LanguageManager.GetString(resultCode)));
                                    }
                                }, tmpDataTable, BeginTime, EndTime, "Date");
                            });
                    });
                }
                else
                {
                    btnStatistics.IsEnabled = true;
                }
            }
            else
            {
                // Reached when no personnel were chosen.
                btnStatistics.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key943));
            }
        }

        #endregion

        /// <summary>
        /// Maps each personnel ID to the identities of the door nodes whose attendance list
        /// contains it. A person with no such door is absent from the map, which turns off swipe
        /// filtering for them.
        /// </summary>
        private Dictionary<int, List<IdentityGUID>> GetBindDevice(List<Personnel> personnelList)
        {
            Dictionary<int, List<IdentityGUID>> bindingDic = new Dictionary<int, List<IdentityGUID>>();
            if (personnelList != null && personnelList.Count > 0)
            {
                // Distinct ensures a person listed twice is matched against each door only once.
                List<int> perIDList = personnelList.Select(c => c.ID).Distinct().ToList();

                DeviceTreeHelper.Single.ServiceNode.Foreach(DeviceTreeHelper.Single.ServiceNode, getNode =>
                {
                    // Only nodes whose type IsSubclassOf reports as a door kind are examined;
                    // every other node is skipped.
                    if (getNode != null && BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.Door) == true)
                    {
                        // Keeps only the IDs that appear both in this door's attendance list and
                        // in the requested personnel.
                        List<int> tmpPersonnelList =
                         (getNode.ObjectInfo as Door).AttendancePersonnelList.ToList().Intersect(perIDList).ToList();

                        if (tmpPersonnelList.Count > 0)
                        {
                            tmpPersonnelList.ForEach(c =>
                            {
                                // The first matching door creates the person's list, and each
                                // later door appends to it.
                                if (bindingDic.ContainsKey(c) == false)
                                {
                                    bindingDic.Add(c, new List<IdentityGUID>() { getNode.ObjectInfo.Identity });
                                }
                                else
                                {
                                    bindingDic[c].Add(getNode.ObjectInfo.Identity);
                                }
                            });
                        }
                    }
                });
            }

            return bindingDic;
        }
    }
}
