/*
 * Holds one person's attendance totals for a date range and turns them into the strings and
 * brushes that a WPF view binds to. CreateRecord builds a record from a DataRow. It reads the
 * person ID and the raw counts and times, resolves the Personnel through PersonnelTreeHelper, then
 * the classes object, and then the rule bound to it. From that rule it counts rest days in the
 * range and derives the expected working days. Each numeric setter raises change notification for
 * itself and for the "Des" string built from it, so bound cells refresh together. Department and
 * the brush properties are recomputed on every read from shared helpers and config.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Linq;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤统计记录
    /// </summary>
    public class AttendanceStatisticsRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 记录人员id
        /// </summary>
        public int PersonnelID { get; set; }
        /// <summary>
        /// 人员
        /// </summary>
        public Personnel CurrentPersonnel { get; set; }
        /// <summary>
        /// 考勤班次
        /// </summary>
        public AttendanceClasses ClassesObj { get; set; }
        /// <summary>
        /// 考勤规则
        /// </summary>
        public AttendanceRule RuleObj { get; set; }
        /// <summary>
        /// 统计起始日期
        /// </summary>
        private DateTime m_BeginTime;
        /// <summary>
        /// The setter also raises TimeDes because that text is built from both dates. Without the
        /// extra notification, a bound range label would keep showing the old dates.
        /// </summary>
        public DateTime BeginTime
        {
            get { return m_BeginTime; }
            set
            {
                m_BeginTime = value;
                OnPropertyChanged("BeginTime");
                OnPropertyChanged("TimeDes");
            }
        }
        /// <summary>
        /// 统计结束日期
        /// </summary>
        private DateTime m_EndTime;
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                OnPropertyChanged("EndTime");
                OnPropertyChanged("TimeDes");
            }
        }
        /// <summary>
        /// 总时长
        /// </summary>
        private double m_WorkLong;
        /// <summary>
        /// 迟到次数
        /// </summary>
        private int m_BeLateNum;
        /// <summary>
        /// 迟到总时长
        /// </summary>
        private double m_BeLateTime;
        /// <summary>
        /// Has no backing field and is rebuilt on each read. The format order "{0} {2} {1}" puts
        /// the localized text between the two dates, giving begin date, text, end date, with each
        /// date as yyyy-MM-dd.
        /// </summary>
        public string TimeDes { get { return string.Format("{0} {2} {1}", BeginTime.ToString("yyyy-MM-dd"), EndTime.ToString("yyyy-MM-dd"), LanguageManager.GetString(CommKey.Comm_Key792)); } }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            // Resolves the department in two steps and raises no change notification of its own. A
            // binding therefore only picks it up when it is read again.
            get
            {
                // Lazily fills CurrentPersonnel when only an ID is known, so reading this getter
                // can change the object's state. A zero or negative ID skips the lookup.
                if (CurrentPersonnel == null && PersonnelID > 0)
                {
                    BaseViewNode m_PersonnelNode = PersonnelTreeHelper.Single.GetNode(PersonnelID);
                    if (m_PersonnelNode != null) { CurrentPersonnel = m_PersonnelNode.ObjectInfo as Personnel; }
                }

                if (CurrentPersonnel != null)
                {
                    // Looks the node up again by CurrentPersonnel.ID rather than PersonnelID. A
                    // personnel object set directly by a caller is therefore honoured even if the
                    // two IDs differ.
                    BaseViewNode m_PersonnelNode = PersonnelTreeHelper.Single.GetNode(CurrentPersonnel.ID);
                    if (m_PersonnelNode != null)
                    {
                        // Walks up from the person's node to the first ancestor of type Organize.
                        // Its NodeName is the department shown.
                        BaseViewNode m_DeptNode = m_PersonnelNode.FindParent(ObjectType.Organize, true);
                        if (m_DeptNode == null) { return string.Empty; }
                        else { return m_DeptNode.NodeName; }
                    }                    
                }

                // Reached when no person could be resolved or the person has no node in the tree.
                // It yields an empty cell rather than "-".
                return string.Empty; 
            }
        }
        /// <summary>
        /// 总时长
        /// </summary>
        public double WorkLong
        {
            // Unlike most counters here, WorkLong has no derived description. Only its own name is
            // raised.
            get { return m_WorkLong; }
            set
            {
                m_WorkLong = value;
                OnPropertyChanged("WorkLong");
            }
        }
        /// <summary>
        /// 迟到次数
        /// </summary>
        public int BeLateNum
        {
            get { return m_BeLateNum; }
            set
            {
                m_BeLateNum = value;
                OnPropertyChanged("BeLateNum");
                OnPropertyChanged("BeLateDes");
            }
        }
        /// <summary>
        /// 迟到总时长
        /// </summary>
        public double BeLateTime
        {
            get { return m_BeLateTime; }
            set
            {
                m_BeLateTime = value;
                OnPropertyChanged("BeLateTime");
                OnPropertyChanged("BeLateDes");
            }
        }
        /// <summary>
        /// 迟到描述
        /// </summary>
        public string BeLateDes
        {
            get
            {
                // BeLateTime is treated as minutes and shown as hours rounded to one decimal. For
                // example, 3 late arrivals totalling 90 minutes give FromMinutes(90).TotalHours =
                // 1.5, shown as "3/1.5". A count of zero shows "-" even if a time is stored.
                if (BeLateNum > 0) { return string.Format("{0}/{1}", BeLateNum, Math.Round(TimeSpan.FromMinutes(BeLateTime).TotalHours, 1)); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 迟到颜色
        /// </summary>
        public SolidColorBrush BeLateBrush
        {
            get
            {
                // The configured colour is used when AttendanceExceptionType.BeLate has an entry. Otherwise the
                // late column falls back to orange.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.BeLate))
                {
                    // The entry is looked up a second time after ContainsKey. The brush is that
                    // entry's Color.
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.BeLate].Color;
                }

                return Brushes.Orange;
            }
        }
        /// <summary>
        /// 早退次数
        /// </summary>
        private int m_LeaveEarlyNum;
        /// <summary>
        /// 早退总时长
        /// </summary>
        private double m_LeaveEarlyTime;        
        /// <summary>
        /// 早退次数
        /// </summary>
        public int LeaveEarlyNum
        {
            get { return m_LeaveEarlyNum; }
            set
            {
                m_LeaveEarlyNum = value;
                OnPropertyChanged("LeaveEarlyNum");
                OnPropertyChanged("LeaveEarlyDes");
            }
        }
        /// <summary>
        /// 早退总时长
        /// </summary>
        public double LeaveEarlyTime
        {
            get { return m_LeaveEarlyTime; }
            set
            {
                m_LeaveEarlyTime = value;
                OnPropertyChanged("LeaveEarlyTime");
                OnPropertyChanged("LeaveEarlyDes");
            }
        }
        /// <summary>
        /// 早退描述
        /// </summary>
        public string LeaveEarlyDes
        {
            get
            {
                // Same minutes-to-hours conversion as BeLateDes. For example, 2 early leaves
                // totalling 45 minutes give 0.75 hours, which Math.Round's default to-even
                // rounding makes 0.8, so the cell shows "2/0.8".
                if (LeaveEarlyNum > 0) { return string.Format("{0}/{1}", LeaveEarlyNum, Math.Round(TimeSpan.FromMinutes(LeaveEarlyTime).TotalHours, 1)); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 早退颜色
        /// </summary>
        public SolidColorBrush LeaveEarlyBrush
        {
            get
            {
                // Same lookup as the late brush, keyed by LeaveEarly, with the same orange
                // fallback.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.LeaveEarly))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.LeaveEarly].Color;
                }

                return Brushes.Orange;
            }
        }
        /// <summary>
        /// 加班次数
        /// </summary>
        private int m_WorkOvertimeNum;
        /// <summary>
        /// 加班时间
        /// </summary>
        private double m_WorkOvertimeTime;        
        /// <summary>
        /// 加班次数
        /// </summary>
        public int WorkOvertimeNum
        {
            get { return m_WorkOvertimeNum; }
            set
            {
                m_WorkOvertimeNum = value;
                OnPropertyChanged("WorkOvertimeNum");
                OnPropertyChanged("WorkOvertimeDes");
            }
        }
        /// <summary>
        /// 加班总时长
        /// </summary>
        public double WorkOvertimeTime
        {
            get { return m_WorkOvertimeTime; }
            set
            {
                m_WorkOvertimeTime = value;
                OnPropertyChanged("WorkOvertimeTime");
                OnPropertyChanged("WorkOvertimeDes");
            }
        }
        /// <summary>
        /// 加班描述
        /// </summary>
        public string WorkOvertimeDes
        {
            get
            {
                // For example, 125 overtime minutes give 2.0833 hours, which rounds to 2.1. With a
                // count of 4 the cell shows "4/2.1".
                if (WorkOvertimeNum > 0) { return string.Format("{0}/{1}", WorkOvertimeNum, Math.Round(TimeSpan.FromMinutes(WorkOvertimeTime).TotalHours, 1)); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 加班颜色
        /// </summary>
        public SolidColorBrush WorkOvertimeBrush
        {
            get
            {
                // Overtime also falls back to orange when the config has no WorkOvertime entry.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.WorkOvertime))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.WorkOvertime].Color;
                }

                return Brushes.Orange;
            }
        }
        /// <summary>
        /// 旷工次数
        /// </summary>
        private int m_NeglectWorkNum;
        /// <summary>
        /// 旷工天数
        /// </summary>
        private double m_NeglectWorkDay;
        /// <summary>
        /// 旷工次数
        /// </summary>
        public int NeglectWorkNum
        {
            get { return m_NeglectWorkNum; }
            set
            {
                m_NeglectWorkNum = value;
                OnPropertyChanged("NeglectWorkNum");
                OnPropertyChanged("NeglectWorkDes");
            }
        }
        /// <summary>
        /// 旷工天数
        /// </summary>
        public double NeglectWorkDay
        {
            get { return m_NeglectWorkDay; }
            set
            {
                m_NeglectWorkDay = value;
                // Only NeglectWorkDay itself is raised here.
                OnPropertyChanged("NeglectWorkDay");
            }
        }
        /// <summary>
        /// 旷工描述
        /// </summary>
        public string NeglectWorkDes
        {
            get
            {
                // Needs both the count and the days to be positive. Days are printed with plain
                // ToString, with no rounding or unit conversion.
                if (NeglectWorkNum > 0 && NeglectWorkDay > 0) { return string.Format("{0}/{1}", NeglectWorkNum.ToString(), NeglectWorkDay.ToString()); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 旷工颜色
        /// </summary>
        public SolidColorBrush NeglectWorkBrush
        {
            get
            {
                // Falls back to orange like the other exception columns above.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.NeglectWork))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.NeglectWork].Color;
                }

                return Brushes.Orange;
            }
        }
        /// <summary>
        /// 请假次数
        /// </summary>
        private int m_AskForLeaveNum;
        /// <summary>
        /// 请假时长
        /// </summary>
        private double m_AskForLeaveTime;        
        /// <summary>
        /// 请假次数
        /// </summary>
        public int AskForLeaveNum
        {
            get { return m_AskForLeaveNum; }
            set
            {
                m_AskForLeaveNum = value;
                OnPropertyChanged("AskForLeaveNum");
                OnPropertyChanged("AskForLeaveDes");
            }
        }
        /// <summary>
        /// 请假时长
        /// </summary>
        public double AskForLeaveTime
        {
            get { return m_AskForLeaveTime; }
            set
            {
                m_AskForLeaveTime = value;
                OnPropertyChanged("AskForLeaveTime");
                OnPropertyChanged("AskForLeaveDes");
            }
        }
        /// <summary>
        /// 请假描述
        /// </summary>
        public string AskForLeaveDes
        {
            get
            {
                // Unlike late, early and overtime, the leave time is printed as stored, without
                // the minutes-to-hours conversion or rounding. It also needs both values to be
                // positive, so a count with zero time shows "-".
                if (AskForLeaveNum > 0 && AskForLeaveTime > 0) { return string.Format("{0}/{1}", AskForLeaveNum, AskForLeaveTime); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 请假颜色
        /// </summary>
        public SolidColorBrush AskForLeaveBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.AskForLeave))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.AskForLeave].Color;
                }

                // Leave falls back to white rather than orange when no colour is configured.
                return Brushes.White;
            }
        }
        /// <summary>
        /// 出差次数
        /// </summary>
        private int m_TripNum;
        /// <summary>
        /// 出差时间
        /// </summary>
        private double m_TripTime;        
        /// <summary>
        /// 出差次数
        /// </summary>
        public int TripNum
        {
            get { return m_TripNum; }
            set
            {
                m_TripNum = value;
                OnPropertyChanged("TripNum");
                OnPropertyChanged("TripDes");
            }
        }
        /// <summary>
        /// 出差时间
        /// </summary>
        public double TripTime
        {
            get { return m_TripTime; }
            set
            {
                m_TripTime = value;
                OnPropertyChanged("TripTime");
                OnPropertyChanged("TripDes");
            }
        }
        /// <summary>
        /// 出差描述
        /// </summary>
        public string TripDes
        {
            get
            {
                // Built like AskForLeaveDes: count and raw time are both required to be positive
                // and printed unconverted.
                if (TripNum > 0 && TripTime > 0) { return string.Format("{0}/{1}", TripNum, TripTime); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 出差颜色
        /// </summary>
        public SolidColorBrush TripBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.Trip))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.Trip].Color;
                }

                // Trip also falls back to white.
                return Brushes.White;
            }
        }
        /// <summary>
        /// 补签卡次数
        /// </summary>
        private int m_SignCardNum;
        /// <summary>
        /// 补签卡次数
        /// </summary>
        public int SignCardNum
        {
            get { return m_SignCardNum; }
            set
            {
                m_SignCardNum = value;
                OnPropertyChanged("SignCardNum");
                OnPropertyChanged("SignCardNumDes");
            }
        }
        /// <summary>
        /// 补签卡次描述
        /// </summary>
        public string SignCardNumDes
        {
            get
            {
                // Only a positive count is shown. Zero or a negative value both become "-".
                if (SignCardNum > 0) { return SignCardNum.ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 补签卡颜色
        /// </summary>
        public SolidColorBrush SignCardBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceExceptionType.SignCard))
                {
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceExceptionType.SignCard].Color;
                }

                // Sign-card falls back to white, like leave and trip.
                return Brushes.White;
            }
        }
        /// <summary>
        /// 未刷卡次数
        /// </summary>
        private int m_UnBrushCardNum;
        /// <summary>
        /// 未刷卡次数
        /// </summary>
        public int UnBrushCardNum
        {
            get { return m_UnBrushCardNum; }
            set
            {
                m_UnBrushCardNum = value;
                OnPropertyChanged("UnBrushCardNum");
                OnPropertyChanged("UnBrushCardNumDes");
            }
        }
        /// <summary>
        /// 未刷卡次数描述
        /// </summary>
        public string UnBrushCardNumDes
        {
            get
            {
                // There is no brush property for this column, only the text.
                if (UnBrushCardNum > 0) { return UnBrushCardNum.ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 原始出勤天数
        /// </summary>
        private double m_OriginalDays;
        /// <summary>
        /// 原始出勤天数
        /// </summary>
        public double OriginalDays
        {
            get { return m_OriginalDays; }
            set
            {
                m_OriginalDays = value;
                OnPropertyChanged("OriginalDays");
                OnPropertyChanged("OriginalDaysDes");
            }
        }
        /// <summary>
        /// 原始出勤天数
        /// </summary>
        public string OriginalDaysDes
        {
            get
            {
                // Printed without rounding, unlike the recess, actual and expected day texts
                // below, which round to one decimal.
                if (OriginalDays > 0) { return OriginalDays.ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 休息天数
        /// </summary>
        private double m_RecessDay;
        /// <summary>
        /// 休息天数
        /// </summary>
        public double RecessDay
        {
            get { return m_RecessDay; }
            set
            {
                m_RecessDay = value;
                OnPropertyChanged("RecessDay");
                OnPropertyChanged("RecessDayDes");
            }
        }
        /// <summary>
        /// 休息天数
        /// </summary>
        public string RecessDayDes
        {
            get
            {
                // Math.Round uses to-even rounding by default, so 2.25 shows as "2.2" and 2.35 as
                // "2.4".
                if (RecessDay > 0) { return Math.Round(RecessDay, 1).ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 实际出勤天数
        /// </summary>
        private double m_RealityWorkingDays;
        /// <summary>
        /// 实际出勤天数
        /// </summary>
        public double RealityWorkingDays
        {
            get { return m_RealityWorkingDays; }
            set
            {
                m_RealityWorkingDays = value;
                OnPropertyChanged("RealityWorkingDays");
                OnPropertyChanged("RealityWorkingDaysDes");
            }
        }
        /// <summary>
        /// 实际出勤天数
        /// </summary>
        public string RealityWorkingDaysDes
        {
            get
            {
                // RealityWorkingDays comes from the WorkingDays column in CreateRecord. It is read
                // as an int there, so only whole values arrive through that path.
                if (RealityWorkingDays > 0) { return Math.Round(RealityWorkingDays, 1).ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 完整应出勤天数
        /// </summary>
        private double m_PrimaryWorkingDays;
        /// <summary>
        /// 完整应出勤天数
        /// </summary>
        public double PrimaryWorkingDays
        {
            get { return m_PrimaryWorkingDays; }
            set
            {
                m_PrimaryWorkingDays = value;
                OnPropertyChanged("PrimaryWorkingDays");
                OnPropertyChanged("PrimaryWorkingDaysDes");
            }
        }
        /// <summary>
        /// 完整应出勤天数
        /// </summary>
        public string PrimaryWorkingDaysDes
        {
            get
            {
                // PrimaryWorkingDays can go to zero or below when rest days fill the span. Both
                // cases show "-".
                if (PrimaryWorkingDays > 0) { return Math.Round(PrimaryWorkingDays, 1).ToString(); }
                else { return "-"; }
            }
        }
        /// <summary>
        /// 统计人数
        /// </summary>
        private int m_PersonnelCount;
        /// <summary>
        /// 统计人数
        /// </summary>
        public int PersonnelCount
        {
            // CreateRecord does not set this. It keeps its default of zero unless a caller assigns
            // it.
            get { return m_PersonnelCount; }
            set
            {
                m_PersonnelCount = value;
                OnPropertyChanged("PersonnelCount");
            }
        }

		/// <summary>
		/// 创建记录
		/// </summary>
		public static AttendanceStatisticsRecord CreateRecord(DateTime m_beginTime, DateTime m_endTime, System.Data.DataRow dataRow)
        {
            // All the work runs inside one try block. Any exception, from a bad column, a failed
            // conversion or a missing personnel object, is logged, and the method returns null.
            // Callers must therefore check for null.
            try
            {
                AttendanceStatisticsRecord m_Record = new AttendanceStatisticsRecord();

                // The person is resolved through the shared tree before any other field is filled.
                // CurrentPersonnel stays null when no node exists or its ObjectInfo is not a
                // Personnel.
                m_Record.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetNode(m_Record.PersonnelID);
                if (personnelNode != null) { m_Record.CurrentPersonnel = personnelNode.ObjectInfo as Personnel; }

                // Setting the dates raises notifications, but nothing is bound to the new record
                // yet.
                m_Record.BeginTime = m_beginTime;
                m_Record.EndTime = m_endTime;
                // Read through GetData<int> and widened to double.
                m_Record.WorkLong = DBHelper.GetData<int>(dataRow["WorkLong"]);
                m_Record.RealityWorkingDays = DBHelper.GetData<int>(dataRow["WorkingDays"]);
                m_Record.BeLateNum = DBHelper.GetData<int>(dataRow["BeLateNum"]);
                // The late, early and overtime times are read as ints and later shown by the Des
                // properties as minutes converted to hours.
                m_Record.BeLateTime = DBHelper.GetData<int>(dataRow["BeLateTime"]);
                m_Record.LeaveEarlyNum = DBHelper.GetData<int>(dataRow["LeaveEarlyNum"]);
                m_Record.LeaveEarlyTime = DBHelper.GetData<int>(dataRow["LeaveEarlyTime"]);
                m_Record.WorkOvertimeNum = DBHelper.GetData<int>(dataRow["WorkOvertimeNum"]);
                m_Record.WorkOvertimeTime = DBHelper.GetData<int>(dataRow["WorkOvertimeTime"]);
                m_Record.NeglectWorkNum = DBHelper.GetData<int>(dataRow["NeglectWorkNum"]);
                // Absence days are read as an int and stored in a double.
                m_Record.NeglectWorkDay = DBHelper.GetData<int>(dataRow["NeglectWorkDay"]);
                m_Record.UnBrushCardNum = DBHelper.GetData<int>(dataRow["UnBrushCardNum"]);
                m_Record.AskForLeaveNum = DBHelper.GetData<int>(dataRow["AskForLeaveNum"]);
                // Leave and trip times are read as double. Their Des properties print them as
                // stored.
                m_Record.AskForLeaveTime = DBHelper.GetData<double>(dataRow["AskForLeaveTime"]);
                m_Record.TripNum = DBHelper.GetData<int>(dataRow["TripNum"]);
                m_Record.TripTime = DBHelper.GetData<double>(dataRow["TripTime"]);
                m_Record.SignCardNum = DBHelper.GetData<int>(dataRow["SignCardNum"]);

                // If no Personnel was resolved, dereferencing ClassesID throws. The catch then
                // logs the exception and returns null, so a row whose person is not in the tree
                // yields no record.
                m_Record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(m_Record.CurrentPersonnel.ClassesID);

                // Without a classes object or a bound rule, PrimaryWorkingDays and RecessDay are
                // left at zero, and both show "-".
                if (m_Record.ClassesObj != null)
                {
                    m_Record.RuleObj = AttendanceRuleHelper.Single.GetRule(m_Record.ClassesObj.BindRuleID);

                    if (m_Record.RuleObj != null)
                    {
                        // The span is measured from end minus begin, while the loop below visits
                        // both end dates. For example, Monday 00:00 to the following Sunday 00:00
                        // gives a span of 6 but loops over 7 dates.
                        double m_DateSpan = (m_endTime - m_beginTime).TotalDays;
                        int m_RecessDay = 0;

                        // m_CurrenRecord is reassigned by one branch or the other on every pass,
                        // so a match from one date never carries into the next.
                        int m_Tag = 0; RuleRecessDay m_CurrenRecord = null;
                        for (DateTime m_ScoreDate = m_beginTime; m_ScoreDate <= m_endTime; m_ScoreDate = m_ScoreDate.AddDays(1))
                        {
                            if (m_Record.RuleObj.RecessMode == RecessDayMode.DayOfWeek)
                            {
                                // DayOfWeek numbers Sunday as 0. Mapping it to 7 puts the tags on
                                // a 1 to 7 scale, Monday to Sunday.
                                m_Tag = m_ScoreDate.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)m_ScoreDate.DayOfWeek;
                                // Only entries whose Use flag is false count as rest days. The
                                // collection is copied to a list on every date visited.
                                m_CurrenRecord = m_Record.RuleObj.RecessDayToWeek.ToList().Find(c => c.Tag == m_Tag && c.Use == false);
                            }
                            else
                            {
                                // Date mode matches the day of the month only. A tag of 15
                                // therefore counts the 15th of every month the range crosses.
                                m_CurrenRecord = m_Record.RuleObj.RecessDayToDate.ToList().Find(c => c.Tag == m_ScoreDate.Day);
                            }
                            // Find returns at most one entry, so each date adds at most one rest
                            // day even if several entries match.
                            if (m_CurrenRecord != null) { m_RecessDay++; }
                        }

                        // For example, with the Monday-to-Sunday range above, Saturday and Sunday
                        // as rest days, and a DayCount of 1, the result is (6 − 2) × 1 = 4
                        // expected days, while RecessDay becomes 2.
                        m_Record.PrimaryWorkingDays = (m_DateSpan - m_RecessDay) * (double)m_Record.RuleObj.DayCount;
                        m_Record.RecessDay = m_RecessDay;
                    }
                }

                return m_Record;
            }
            catch (Exception ex) 
            { 
                // Only ex.Message is written at Error level. The stack trace is not included in
                // the log entry.
                Log.WriteLog(string.Format("通过行记录创建刷卡记录异常 原因：{0}", ex.Message), LogLevel.Error); 
                return null; 
            }
        }
    }
}
