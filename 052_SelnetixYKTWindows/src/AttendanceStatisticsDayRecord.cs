/*
 * Holds one person's attendance result for one calendar day and turns it into values for display.
 * CreateRecord builds an instance from a DataRow. It resolves the person through
 * PersonnelTreeHelper, picks the shift from the person's arrangement for that date or else the
 * person's default shift, and loads the rule bound to that shift. It then fills up to four on/off
 * punch times with their exception flags. Every other member is computed on read from those
 * punches, the shift's TimeList, the rule and AttendanceColorConfig, so setters raise change
 * notifications for the derived names that depend on them. TotalDuration sums minutes per shift
 * section; WorkingDays, the counts and the text columns build on it or on StatisticsNumberAndTime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Media;

using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤考核天数据
    /// </summary>
    public class AttendanceStatisticsDayRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Starts the leave-detail list empty, so TotalDuration's leave lookup and
        /// AskForLeaveDetailedDes get a list even for records built without CreateRecord.
        /// </summary>
        public AttendanceStatisticsDayRecord()
        {
            AskForLeaveDetailedList = new List<AskForLeaveDetailed>();
        }

        /// <summary>
        /// 记录ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 人员id
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 关联人员
        /// </summary>
        public Personnel CurrentPersonnel { get; set; }

        /// <summary>
        /// 班次对象
        /// </summary>
        private AttendanceClasses m_ClassesObj;
        /// <summary>
        /// The shift for this day. Its TimeList holds the scheduled on/off times per section, where
        /// index 0 to 3 pairs with punch slots 1 to 4, and it supplies the TagBrush and
        /// HolidayBrush used by DayBrush.
        /// </summary>
        public AttendanceClasses ClassesObj
        {
            get { return m_ClassesObj; }
            set
            {
                m_ClassesObj = value;
                OnPropertyChanged("ClassesObj");
                // DayBrush reads ClassesObj, so its change is raised here; RuleObj is a plain
                // auto-property and raises nothing of its own.
                OnPropertyChanged("DayBrush");
            }
        }
        
        /// <summary>
        /// Rule bound to the shift: it decides which days are rest days, switches the deduction and
        /// overtime handling in TotalDuration, caps overtime minutes and gives the hours-per-day
        /// divisor used by WorkingDays.
        /// </summary>
        public AttendanceRule RuleObj { get; set; }

        /// <summary>
        /// 日期背景颜色
        /// </summary>
        public SolidColorBrush DayBrush
        {
            get
            {
                // Black is the result when the rule or the shift is missing, or when the weekday
                // index falls outside the configured week list.
                SolidColorBrush brush = Brushes.Black;
                if (RuleObj != null && ClassesObj != null)
                {
                    if (RuleObj.RecessMode == RecessDayMode.DayOfWeek)
                    {
                        var recessList = RuleObj.RecessDayToWeek.ToList();
                        // DayOfWeek numbers Sunday as 0, so it is remapped to give Monday 1
                        // through Sunday 7; a Sunday therefore reads recessList[6], the seventh
                        // entry.
                        int weekTag = ((int)CreateTime.DayOfWeek) == 0 ? 7 : (int)CreateTime.DayOfWeek;
                        // Guards a short week list: with only five entries configured, Saturday
                        // (6) and Sunday (7) keep the black brush.
                        if (recessList.Count >= weekTag)
                        {
                            // An entry with Use set counts as a working day and gets the shift's
                            // tag brush; an entry with Use cleared gets the holiday brush. The
                            // entry is picked by position here, not by its Tag.
                            brush = recessList[weekTag - 1].Use ? ClassesObj.TagBrush:ClassesObj.HolidayBrush ;
                        }
                    }
                    else
                    {
                        // In date mode the same IsRecessDay test that drives the statistics
                        // decides the colour.
                        if (IsHoliday)
                            return ClassesObj.HolidayBrush;
                        else
                            return ClassesObj.TagBrush;
                    }
                }
                return brush;
            }
        }

        /// <summary>
        /// 当日是否休息
        /// </summary>
        public bool IsHoliday
        {
            // Recomputed from RuleObj and CreateTime on every read; nothing is cached.
            get { return IsRecessDay(); }
        }

        /// <summary>
        /// 日期
        /// </summary>
        private DateTime m_CreateTime;
        /// <summary>
        /// The calendar day this record covers. IsRecessDay, DayBrush and the weekday lookups read
        /// it, and CreateRecord uses it as the key into the person's shift arrangement.
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                // CreateTimeDes is derived from this value, so its change is raised as well.
                OnPropertyChanged("CreateTimeDes");
            }
        }

        /// <summary>
        /// 日期--显示
        /// </summary>
        public string CreateTimeDes
        {
            // Four-digit year, two-digit month and two-digit day joined by hyphens; any
            // time-of-day part is dropped.
            get { return CreateTime.ToString("yyyy-MM-dd"); }
        }

        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get
            {
                // Resolves the person lazily when only PersonnelID was set, and stores the result
                // in CurrentPersonnel, so reading Department can change that property; once found,
                // later reads skip this lookup.
                if (CurrentPersonnel == null && PersonnelID > 0)
                {
                    BaseViewNode node = PersonnelTreeHelper.Single.GetNode(PersonnelID);
                    if (node != null)
                        CurrentPersonnel = node.ObjectInfo as Personnel;
                }

                if (CurrentPersonnel != null)
                {
                    // The node is looked up again by the person's own ID, also when
                    // CurrentPersonnel was assigned directly.
                    BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetNode(CurrentPersonnel.ID);
                    if (personnelNode != null)
                    {
                        // Walks up the personnel tree to the nearest ancestor of type Group; that
                        // group's node name is what is shown as the department.
                        BaseViewNode groupNode = personnelNode.FindParent(ObjectType.Group, true);
                        if (groupNode == null)
                            return string.Empty;
                        return groupNode.NodeName;
                    }
                }
                // Empty text covers every failure: no person, person not in the tree, or no group
                // above it.
                return string.Empty;
            }
        }
        /// <summary>
        /// 星期
        /// </summary>
        private string m_WeekDes;
        /// <summary>
        /// Weekday text set once by CreateRecord via CommHelper.WeekToChinese; it is not recomputed
        /// when CreateTime changes later.
        /// </summary>
        public string WeekDes
        {
            get { return m_WeekDes; }
            set
            {
                m_WeekDes = value;
                OnPropertyChanged("WeekDes");
            }
        }

        /// <summary>
        /// 上班一
        /// </summary>
        private DateTime m_OnDuty1 = DateTime.MinValue;
        /// <summary>
        /// DateTime.MinValue marks a slot with no punch. The Des properties show "-" for it, and
        /// TotalDuration rebuilds a missing end from the date of the opposite punch.
        /// </summary>
        public DateTime OnDuty1
        {
            get { return m_OnDuty1; }
            set
            {
                m_OnDuty1 = value;
                OnPropertyChanged("OnDuty1");
                OnPropertyChanged("OnDutyDes1");
            }
        }

        /// <summary>
        /// 上班一--显示
        /// </summary>
        public string OnDutyDes1
        {
            get
            {
                // Only hours and minutes are shown, so seconds and the date of a punch that
                // crosses midnight are not visible in the grid.
                if (OnDuty1 != DateTime.MinValue)
                    return OnDuty1.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 上班一 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OnDutyException1;
        /// <summary>
        /// Setting this first on-duty flag raises change notifications for a long list of derived
        /// values, such as the late, early, overtime and absence counts and durations,
        /// TotalDuration and WorkingDays; the other seven exception setters raise only their own
        /// brush and the AttendanceType names.
        /// </summary>
        public AttendanceExceptionType OnDutyException1
        {
            get { return m_OnDutyException1; }
            set
            {
                m_OnDutyException1 = value;
                OnPropertyChanged("OnDutyException1");
                OnPropertyChanged("OnDutyBrush1");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
                OnPropertyChanged("BeLateNum");
                OnPropertyChanged("BeLateTime");
                OnPropertyChanged("BeLateDes");
                OnPropertyChanged("LeaveEarlyNum");
                OnPropertyChanged("LeaveEarlyTime");
                OnPropertyChanged("LeaveEarlyDes");
                OnPropertyChanged("WorkOvertimeNum");
                OnPropertyChanged("WorkOvertimeTime");
                OnPropertyChanged("WorkOvertimeDes");
                OnPropertyChanged("NeglectWorkNum");
                OnPropertyChanged("NeglectWorkDay");
                OnPropertyChanged("NeglectWorkDes");
                OnPropertyChanged("SignCardNum");
                OnPropertyChanged("TotalDuration");
                OnPropertyChanged("UnBrushCardNum");
                OnPropertyChanged("UnBrushCardNumDes");
                OnPropertyChanged("WorkingDays");
            }
        }

        /// <summary>
        /// 上班一 颜色
        /// </summary>
        public SolidColorBrush OnDutyBrush1
        {
            get
            {
                // Colour is looked up in AttendanceColorConfig by the flag's integer value; a
                // value with no configured entry, such as a combination of flags, falls back to
                // transparent.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OnDutyException1))
                    return AttendanceColorConfig.Single.ColorDic[(int)OnDutyException1].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 下班一
        /// </summary>
        private DateTime m_OffDuty1 = DateTime.MinValue;
        /// <summary>
        /// Scheduled partner of OffDuty1 is ClassesObj.TimeList[0].OffDutyTime;
        /// StatisticsNumberAndTime compares the two for early-leave and stay-late minutes.
        /// </summary>
        public DateTime OffDuty1
        {
            get { return m_OffDuty1; }
            set
            {
                m_OffDuty1 = value;
                OnPropertyChanged("OffDuty1");
                OnPropertyChanged("OffDutyDes1");
            }
        }

        /// <summary>
        /// 下班一
        /// </summary>
        public string OffDutyDes1
        {
            get
            {
                // Same "-" rule as the on-duty text: MinValue means no off punch was recorded.
                if (OffDuty1 != DateTime.MinValue)
                    return OffDuty1.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 下班一 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OffDutyException1;
        /// <summary>
        /// Raises only its own brush and the AttendanceType group; bound statistics such as
        /// LeaveEarlyNum are not notified from here.
        /// </summary>
        public AttendanceExceptionType OffDutyException1
        {
            get { return m_OffDutyException1; }
            set
            {
                m_OffDutyException1 = value;
                OnPropertyChanged("OffDutyException1");
                OnPropertyChanged("OffDutyBrush1");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 下班一 颜色
        /// </summary>
        public SolidColorBrush OffDutyBrush1
        {
            get
            {
                // Same lookup as the other punch brushes: exact integer key of the flag,
                // transparent otherwise.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OffDutyException1))
                    return AttendanceColorConfig.Single.ColorDic[(int)OffDutyException1].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 上班二
        /// </summary>
        private DateTime m_OnDuty2 = DateTime.MinValue;
        /// <summary>
        /// Slot 2 pairs with ClassesObj.TimeList[1] in TotalDuration and StatisticsNumberAndTime;
        /// it stays MinValue for shifts with a single section.
        /// </summary>
        public DateTime OnDuty2
        {
            get { return m_OnDuty2; }
            set
            {
                m_OnDuty2 = value;
                OnPropertyChanged("OnDuty2");
                OnPropertyChanged("OnDutyDes2");
            }
        }

        /// <summary>
        /// 上班二
        /// </summary>
        public string OnDutyDes2
        {
            get
            {
                if (OnDuty2 != DateTime.MinValue)
                    return OnDuty2.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 上班二 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OnDutyException2;
        /// <summary>
        /// Flag for the second on punch; AttendanceType ORs it in together with the other seven
        /// flags.
        /// </summary>
        public AttendanceExceptionType OnDutyException2
        {
            get { return m_OnDutyException2; }
            set
            {
                m_OnDutyException2 = value;
                OnPropertyChanged("OnDutyException2");
                OnPropertyChanged("OnDutyBrush2");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 上班二 颜色
        /// </summary>
        public SolidColorBrush OnDutyBrush2
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OnDutyException2))
                    return AttendanceColorConfig.Single.ColorDic[(int)OnDutyException2].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 下班二
        /// </summary>
        private DateTime m_OffDuty2 = DateTime.MinValue;
        /// <summary>
        /// Off punch of section two; TotalDuration takes its date when the matching on punch is
        /// missing.
        /// </summary>
        public DateTime OffDuty2
        {
            get { return m_OffDuty2; }
            set
            {
                m_OffDuty2 = value;
                OnPropertyChanged("OffDuty2");
                OnPropertyChanged("OffDutyDes2");
            }
        }

        /// <summary>
        /// 下班二
        /// </summary>
        public string OffDutyDes2
        {
            get
            {
                if (OffDuty2 != DateTime.MinValue)
                    return OffDuty2.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 下班二 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OffDutyException2;
        /// <summary>
        /// Flag for the second off punch; any absence flag here still feeds the day-wide zeroing in
        /// TotalDuration.
        /// </summary>
        public AttendanceExceptionType OffDutyException2
        {
            get { return m_OffDutyException2; }
            set
            {
                m_OffDutyException2 = value;
                OnPropertyChanged("OffDutyException2");
                OnPropertyChanged("OffDutyBrush2");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 下班二 颜色
        /// </summary>
        public SolidColorBrush OffDutyBrush2
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OffDutyException2))
                    return AttendanceColorConfig.Single.ColorDic[(int)OffDutyException2].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 上班三
        /// </summary>
        private DateTime m_OnDuty3 = DateTime.MinValue;
        /// <summary>
        /// Slot 3 pairs with ClassesObj.TimeList[2]; for shifts with fewer sections TotalDuration
        /// never reaches this slot in its loop.
        /// </summary>
        public DateTime OnDuty3
        {
            get { return m_OnDuty3; }
            set
            {
                m_OnDuty3 = value;
                OnPropertyChanged("OnDuty3");
                OnPropertyChanged("OnDutyDes3");
            }
        }

        /// <summary>
        /// 上班三
        /// </summary>
        public string OnDutyDes3
        {
            get
            {
                if (OnDuty3 != DateTime.MinValue)
                    return OnDuty3.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 上班三刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OnDutyException3;
        /// <summary>
        /// Flag for the third on punch, used by AttendanceType, the counts and
        /// StatisticsNumberAndTime.
        /// </summary>
        public AttendanceExceptionType OnDutyException3
        {
            get { return m_OnDutyException3; }
            set
            {
                m_OnDutyException3 = value;
                OnPropertyChanged("OnDutyException3");
                OnPropertyChanged("OnDutyBrush3");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 上班三 颜色
        /// </summary>
        public SolidColorBrush OnDutyBrush3
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OnDutyException3))
                    return AttendanceColorConfig.Single.ColorDic[(int)OnDutyException3].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 下班三
        /// </summary>
        private DateTime m_OffDuty3 = DateTime.MinValue;
        /// <summary>
        /// Off punch of section three, compared against TimeList[2].OffDutyTime.
        /// </summary>
        public DateTime OffDuty3
        {
            get { return m_OffDuty3; }
            set
            {
                m_OffDuty3 = value;
                OnPropertyChanged("OffDuty3");
                OnPropertyChanged("OffDutyDes3");
            }
        }

        /// <summary>
        /// 下班三
        /// </summary>
        public string OffDutyDes3
        {
            get
            {
                if (OffDuty3 != DateTime.MinValue)
                    return OffDuty3.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 下班三 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OffDutyException3;
        /// <summary>
        /// Flag for the third off punch; raises only its brush and AttendanceType names.
        /// </summary>
        public AttendanceExceptionType OffDutyException3
        {
            get { return m_OffDutyException3; }
            set
            {
                m_OffDutyException3 = value;
                OnPropertyChanged("OffDutyException3");
                OnPropertyChanged("OffDutyBrush3");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 下班三 颜色
        /// </summary>
        public SolidColorBrush OffDutyBrush3
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OffDutyException3))
                    return AttendanceColorConfig.Single.ColorDic[(int)OffDutyException3].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 上班四
        /// </summary>
        private DateTime m_OnDuty4 = DateTime.MinValue;
        /// <summary>
        /// Slot 4 is the last punch pair; TotalDuration's switch maps only indexes 0 to 3, so a
        /// shift with more sections gets MinValue punches and None flags for the extra ones.
        /// </summary>
        public DateTime OnDuty4
        {
            get { return m_OnDuty4; }
            set
            {
                m_OnDuty4 = value;
                OnPropertyChanged("OnDuty4");
                OnPropertyChanged("OnDutyDes4");
            }
        }

        /// <summary>
        /// 上班四
        /// </summary>
        public string OnDutyDes4
        {
            get
            {
                if (OnDuty4 != DateTime.MinValue)
                    return OnDuty4.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 上班四 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OnDutyException4;
        /// <summary>
        /// Flag for the fourth on punch; the late-minute buckets check it against TimeList[3].
        /// </summary>
        public AttendanceExceptionType OnDutyException4
        {
            get { return m_OnDutyException4; }
            set
            {
                m_OnDutyException4 = value;
                OnPropertyChanged("OnDutyException4");
                OnPropertyChanged("OnDutyBrush4");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 上班四 颜色
        /// </summary>
        public SolidColorBrush OnDutyBrush4
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OnDutyException4))
                    return AttendanceColorConfig.Single.ColorDic[(int)OnDutyException4].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 下班四
        /// </summary>
        private DateTime m_OffDuty4 = DateTime.MinValue;
        /// <summary>
        /// Off punch of section four, compared against TimeList[3].OffDutyTime.
        /// </summary>
        public DateTime OffDuty4
        {
            get { return m_OffDuty4; }
            set
            {
                m_OffDuty4 = value;
                OnPropertyChanged("OffDuty4");
                OnPropertyChanged("OffDutyDes4");
            }
        }

        /// <summary>
        /// 下班四
        /// </summary>
        public string OffDutyDes4
        {
            get
            {
                if (OffDuty4 != DateTime.MinValue)
                    return OffDuty4.ToString("HH:mm");
                else
                    return "-";
            }
        }

        /// <summary>
        /// 下班四 刷卡状态
        /// </summary>
        private AttendanceExceptionType m_OffDutyException4;
        /// <summary>
        /// Flag for the fourth off punch, last of the eight flags ORed into AttendanceType.
        /// </summary>
        public AttendanceExceptionType OffDutyException4
        {
            get { return m_OffDutyException4; }
            set
            {
                m_OffDutyException4 = value;
                OnPropertyChanged("OffDutyException4");
                OnPropertyChanged("OffDutyBrush4");
                OnPropertyChanged("AttendanceType");
                OnPropertyChanged("AttendanceTypeDes");
                OnPropertyChanged("AttendanceTypeBrush");
            }
        }

        /// <summary>
        /// 下班四 颜色
        /// </summary>
        public SolidColorBrush OffDutyBrush4
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)OffDutyException4))
                    return AttendanceColorConfig.Single.ColorDic[(int)OffDutyException4].Color;
                else
                    return Brushes.Transparent;
            }
        }

        /// <summary>
        /// 值班计算 1 3 时间
        /// </summary>
        public bool UseRuleClasses = true;

        /// <summary>
        /// 一
        /// </summary>
        private AttendanceBrushCardMode m_Duty1;
        /// <summary>
        /// Stored punch mode per section; TotalDuration chooses its calculation from each TimeList
        /// item's own Mode, not from these properties.
        /// </summary>
        public AttendanceBrushCardMode Duty1
        {
            get { return m_Duty1; }
            set 
            { 
                m_Duty1 = value;
                OnPropertyChanged("Duty1");
            }
        }


        /// <summary>
        /// 二
        /// </summary>
        private AttendanceBrushCardMode m_Duty2;
        public AttendanceBrushCardMode Duty2
        {
            get { return m_Duty2; }
            set 
            { 
                m_Duty2 = value;
                OnPropertyChanged("Duty2");
            }
        }

        /// <summary>
        /// 三
        /// </summary>
        private AttendanceBrushCardMode m_Duty3;
        public AttendanceBrushCardMode Duty3
        {
            get { return m_Duty3; }
            set 
            { 
                m_Duty3 = value;
                OnPropertyChanged("Duty3");
            }
        }

        /// <summary>
        /// 四
        /// </summary>
        private AttendanceBrushCardMode m_Duty4;
        public AttendanceBrushCardMode Duty4
        {
            get { return m_Duty4; }
            set 
            { 
                m_Duty4 = value;
                OnPropertyChanged("Duty4");
            }
        }
        /// <summary>
        /// 时长
        /// </summary>
        public double TotalDuration
        {
            // Worked hours for the day, rounded to one decimal. With UseRuleClasses, set by
            // CreateRecord, it walks each shift section, skips sections marked absent, unpunched
            // or rest, takes minutes according to the section's Mode and subtracts leave. It then
            // applies absence zeroing and the rest-day rule. Otherwise it is simply the first
            // punch pair's span.
            get 
            {
                if (UseRuleClasses)
                {
                    double total = 0;
                    bool isHoliday = IsRecessDay();
                    // No shift means no sections to sum, so the result is 0.
                    if (ClassesObj == null)
                        return total;

                    // Each index is one section of the shift; the switch below picks the punch
                    // slot with the same number.
                    for (int index = 0; index < ClassesObj.TimeList.Count; index++)
                    {
                        var item = ClassesObj.TimeList[index];
                        DateTime tmpOnDuty = DateTime.MinValue;
                        DateTime tmpOffDuty = DateTime.MinValue;
                        // The scheduled times are used only for their time of day; they are
                        // re-dated onto the punch dates further down.
                        DateTime tmpOnDutyTime = item.OnDutyTime;
                        DateTime tmpOffDutyTime = item.OffDutyTime;

                        AttendanceExceptionType tmpOnDutyException = AttendanceExceptionType.None;
                        AttendanceExceptionType tmpOffDutyException = AttendanceExceptionType.None;

                        switch (index)
                        {
                            case 0:
                                tmpOnDuty = OnDuty1;
                                tmpOffDuty = OffDuty1;
                                tmpOnDutyException = OnDutyException1;
                                tmpOffDutyException = OffDutyException1;
                                break;
                            case 1:
                                tmpOnDuty = OnDuty2;
                                tmpOffDuty = OffDuty2;
                                tmpOnDutyException = OnDutyException2;
                                tmpOffDutyException = OffDutyException2;
                                break;
                            case 2:
                                tmpOnDuty = OnDuty3;
                                tmpOffDuty = OffDuty3;
                                tmpOnDutyException = OnDutyException3;
                                tmpOffDutyException = OffDutyException3;
                                break;
                            case 3:
                                tmpOnDuty = OnDuty4;
                                tmpOffDuty = OffDuty4;
                                tmpOnDutyException = OnDutyException4;
                                tmpOffDutyException = OffDutyException4;
                                break;
                        }

                        // A section whose on or off flag is absence, no punch or rest adds
                        // nothing; an absence flag can still zero the whole day after the loop.
                        if (tmpOnDutyException == AttendanceExceptionType.NeglectWork
                            || tmpOffDutyException == AttendanceExceptionType.NeglectWork
                            || tmpOnDutyException == AttendanceExceptionType.NoBrushCard
                            || tmpOffDutyException == AttendanceExceptionType.NoBrushCard
                            || tmpOnDutyException == AttendanceExceptionType.Recess
                            || tmpOffDutyException == AttendanceExceptionType.Recess)
                            continue;

                        // 修复数据
                        if (tmpOnDuty == DateTime.MinValue)
                        {
                            // With no on punch, the on date is taken from the off punch. If both
                            // punches are missing both stay at MinValue, so the scheduled times
                            // land on that earliest date.
                            tmpOnDuty = new DateTime(tmpOffDuty.Year, tmpOffDuty.Month, tmpOffDuty.Day, 0, 0, 0);
                        }

                        if (tmpOffDuty == DateTime.MinValue)
                        {
                            // The off date comes from the on punch and moves to the next day when
                            // the section's off time is flagged as crossing midnight, for example
                            // on 22:00 with off 06:00 the next morning.
                            tmpOffDuty = new DateTime(tmpOnDuty.Year, tmpOnDuty.Month, tmpOnDuty.Day, 0, 0, 0);
                            if (item.OffDutyInterDay)
                            {
                                tmpOffDuty = tmpOffDuty.AddDays(1);
                            }
                        }

                        // Scheduled on and off times are placed on the punch dates so they can be
                        // subtracted from real punches.
                        tmpOnDutyTime = new DateTime(tmpOnDuty.Year, tmpOnDuty.Month, tmpOnDuty.Day, tmpOnDutyTime.Hour, tmpOnDutyTime.Minute, tmpOnDutyTime.Second);
                        tmpOffDutyTime = new DateTime(tmpOffDuty.Year, tmpOffDuty.Month, tmpOffDuty.Day, tmpOffDutyTime.Hour, tmpOffDutyTime.Minute, tmpOffDutyTime.Second);

                        // When the scheduled on time lands after the scheduled off time, for
                        // example 22:00 and 06:00 on the same date, the on time moves back one day
                        // and the span becomes 8 hours.
                        if (tmpOnDutyTime > tmpOffDutyTime)
                        {
                            tmpOnDutyTime = tmpOnDutyTime.AddDays(-1);
                        }

                        switch (item.Mode)
                        {
                            // Mode All judges both punches. The actual on time is kept only when
                            // flagged late or overtime, and the actual off time only when flagged
                            // early or overtime; every other case falls back to the schedule.
                            case AttendanceBrushCardMode.All:
                                // 消除异常时间节的影响
                                switch (tmpOnDutyException)
                                {
                                    case AttendanceExceptionType.WorkOvertime:
                                    case AttendanceExceptionType.BeLate:
                                        break;
                                    default:
                                        tmpOnDuty = tmpOnDutyTime;
                                        break;
                                }
                                switch (tmpOffDutyException)
                                {
                                    case AttendanceExceptionType.WorkOvertime:
                                    case AttendanceExceptionType.LeaveEarly:
                                        break;
                                    default:
                                        tmpOffDuty = tmpOffDutyTime;
                                        break;
                                }

                                // Actual times count only when the rule deducts late or early time
                                // and that flag is set. Example: schedule 09:00 to 18:00, on punch
                                // 09:20 flagged late with deduction on, off normal: off reverts to
                                // 18:00 and 520 minutes are added instead of 540.
                                if ((tmpOnDutyException == AttendanceExceptionType.BeLate && RuleObj.UseComeLateDeductTime)
                                    || (tmpOffDutyException == AttendanceExceptionType.LeaveEarly && RuleObj.UseLeaveEarlyDeductTime))
                                {
                                    // Keeps the span positive when substitution leaves the on time
                                    // after the off time across midnight.
                                    if (tmpOnDuty > tmpOffDuty)
                                    {
                                        tmpOnDuty = tmpOnDuty.AddDays(-1);
                                    }

                                    total += (tmpOffDuty - tmpOnDuty).TotalMinutes;
                                }
                                else
                                {
                                    // Without a deduction the full scheduled span is counted, so
                                    // overtime punches alone do not lengthen a section in this
                                    // mode.
                                    total += (tmpOffDutyTime - tmpOnDutyTime).TotalMinutes;
                                }
                                break;
                            // Mode OffDuty judges only the off punch. With the stay-late overtime
                            // rule on and the off punch flagged overtime, the span runs from the
                            // scheduled start to the actual off time, for example 09:00 to 19:30
                            // gives 630 minutes instead of 540.
                            case AttendanceBrushCardMode.OffDuty:
                                if (RuleObj.UseStayLateWorkOvertime && tmpOffDutyException == AttendanceExceptionType.WorkOvertime)
                                {
                                    total += (tmpOffDuty - tmpOnDutyTime).TotalMinutes;
                                }
                                else
                                {
                                    total += (tmpOffDutyTime - tmpOnDutyTime).TotalMinutes;
                                }
                                break;
                            case AttendanceBrushCardMode.OnDuty:
                                // Only the on punch is judged here. The early-arrival flag gates
                                // use of the actual on time when it is marked overtime.
                                if (RuleObj.UseEarlyArrivalWorkOvertime && tmpOnDutyException == AttendanceExceptionType.WorkOvertime)
                                {
                                    // An early on punch that lands after the scheduled off time,
                                    // as with a night section, moves back one day so the span
                                    // stays positive.
                                    if (tmpOnDuty > tmpOffDutyTime)
                                    {
                                        tmpOnDuty = tmpOnDuty.AddDays(-1);
                                    }
                                    // Example: schedule 09:00 to 18:00 with an on punch at 08:30
                                    // flagged overtime adds 570 minutes.
                                    total += (tmpOffDutyTime - tmpOnDuty).TotalMinutes;
                                }
                                else
                                {
                                    total += (tmpOffDutyTime - tmpOnDutyTime).TotalMinutes;
                                }
                                break;
                            // Mode NoBrushCard needs no punches: the scheduled span is always
                            // counted for a section that passed the skip test.
                            case AttendanceBrushCardMode.NoBrushCard:
                                total += (tmpOffDutyTime - tmpOnDutyTime).TotalMinutes;
                                break;
                        }

                        // Leave on either punch of the section subtracts that section's leave
                        // entry, matched by Index. Its Time is treated as hours and turned into
                        // minutes, so 2.5 removes 150; only the first entry with that Index is
                        // used.
                        if (tmpOnDutyException == AttendanceExceptionType.AskForLeave
                            || tmpOffDutyException == AttendanceExceptionType.AskForLeave)
                        {
                            if (RuleObj.UseAskForLeaveDeductTime && AskForLeaveDetailedList != null)
                            {
                                var ask = AskForLeaveDetailedList.Find(c => c.Index == index);
                                if (ask != null)
                                {
                                    total -= (ask.Time * 60);
                                }
                            }
                        }
                    }

                    // Checked across all eight flags, including slots beyond the shift's section
                    // count, not just the sections summed above.
                    if (OnDutyException1 == AttendanceExceptionType.NeglectWork
                        || OffDutyException1 == AttendanceExceptionType.NeglectWork
                        || OnDutyException2 == AttendanceExceptionType.NeglectWork
                        || OffDutyException2 == AttendanceExceptionType.NeglectWork
                        || OnDutyException3 == AttendanceExceptionType.NeglectWork
                        || OffDutyException3 == AttendanceExceptionType.NeglectWork
                        || OnDutyException4 == AttendanceExceptionType.NeglectWork
                        || OffDutyException4 == AttendanceExceptionType.NeglectWork)
                    {
                        // The day total drops to 0 when either the late or the early absence mode
                        // is None or Diy; with any other mode the minutes of the remaining
                        // sections are kept.
                        if (RuleObj.ComeLateNeglectWorkMode == NeglectWorkType.None
                            || RuleObj.LeaveEarlyNeglectWorkMode == NeglectWorkType.None
                            || RuleObj.ComeLateNeglectWorkMode == NeglectWorkType.Diy
                            || RuleObj.LeaveEarlyNeglectWorkMode == NeglectWorkType.Diy)
                        {
                            total = 0;
                        }
                    }

                    // Rest days report 0 unless the rule counts rest-day work as overtime; this is
                    // decided after summing, so the result is 0 whatever was added.
                    if (isHoliday && !RuleObj.UseRecessDayWorkOvertime)
                    {
                        return 0;
                    }

                    // Minutes become hours rounded to one decimal with Math.Round's default
                    // to-even rule: 520 minutes is 8.67 hours and shows 8.7.
                    TimeSpan totalTime = TimeSpan.FromMinutes(total);
                    return Math.Round(totalTime.TotalHours, 1);
                }
                else
                {
                    // Without rule classes only the first punch pair counts, and a zero or
                    // negative span gives 0.
                    TimeSpan totalTime = OffDuty1 - OnDuty1;
                    if (totalTime.TotalMinutes > 0)
                    {
                        TimeSpan tmpTotalTime = TimeSpan.FromMinutes(totalTime.TotalMinutes);
                        return Math.Round(tmpTotalTime.TotalHours, 1); 
                    }
                    else
                        return 0;
                }                
            }
        }

        /// <summary>
        /// 时长异常
        /// </summary>
        public SolidColorBrush TotalDurationBrush
        {
            // Delegates to CheckTotalDuration, which returns transparent for any value;
            // TotalDuration is still computed on every read.
            get { return CheckTotalDuration(TotalDuration); }
        }

        /// <summary>
        /// 标准工作日内应有的工作小时数
        /// </summary>
        public double WorkingDays
        {
            // Days worked. Rest days without overtime give 0; an absence flag under a Diy mode
            // gives the configured day count as a negative number; otherwise TotalDuration divided
            // by the rule's daily hours, so 8.7 hours over 8 gives 1.0875, shown as 1.1.
            get
            {
                if (RuleObj != null)
                {
                    if (IsRecessDay() && !RuleObj.UseRecessDayWorkOvertime)
                    {
                        return 0;
                    }
                    
                    if (OnDutyException1 == AttendanceExceptionType.NeglectWork
                        || OnDutyException2 == AttendanceExceptionType.NeglectWork
                        || OnDutyException3 == AttendanceExceptionType.NeglectWork
                        || OnDutyException4 == AttendanceExceptionType.NeglectWork)
                    {
                        // The late-side test runs first, so when both on and off punches carry
                        // absence flags and both modes are Diy, the late-side day count wins.
                        if (RuleObj.ComeLateNeglectWorkMode == NeglectWorkType.Diy)
                        {
                            return -RuleObj.ComeLateNeglectWorkDays;
                        } 
                    }

                    if (OffDutyException1 == AttendanceExceptionType.NeglectWork
                        || OffDutyException2 == AttendanceExceptionType.NeglectWork
                        || OffDutyException3 == AttendanceExceptionType.NeglectWork
                        || OffDutyException4 == AttendanceExceptionType.NeglectWork)
                    {
                        if (RuleObj.LeaveEarlyNeglectWorkMode == NeglectWorkType.Diy)
                        {
                            return -RuleObj.LeaveEarlyNeglectWorkDays;
                        }
                    }
                    // The divisor comes from the rule, so WorkingDays is only meaningful when
                    // RuleObj is present.
                    return Math.Round(TotalDuration / RuleObj.TurnOutForWork, 1);
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// 标准工作日内应有的工作小时数--显示
        /// </summary>
        public string WorkingDes
        {
            get
            {
                // Zero and negative values, including the Diy deduction, both show "-";
                // WorkingDays is read twice here and TotalDuration recomputed each time.
                if (WorkingDays > 0)
                    return WorkingDays.ToString();
                else
                    return "-";
            }
        }

        /// <summary>
        /// 当天是否正常考勤
        /// </summary>
        public AttendanceExceptionType AttendanceType
        {
            // Combines the day's eight exception flags with bitwise OR into one value. Without a
            // rule the result is None; on a rest day it is Recess unless the rule counts rest-day
            // work as overtime.
            get
            {
                AttendanceExceptionType attendanceType = AttendanceExceptionType.None;
                if (RuleObj != null)
                {
                    if (RuleObj.UseRecessDayWorkOvertime || !IsHoliday)
                    {
                        attendanceType |= OnDutyException1;
                        attendanceType |= OffDutyException1;
                        attendanceType |= OnDutyException2;
                        attendanceType |= OffDutyException2;
                        attendanceType |= OnDutyException3;
                        attendanceType |= OffDutyException3;
                        attendanceType |= OnDutyException4;
                        attendanceType |= OffDutyException4;

                        // Normal is dropped once any other flag is present, so a day with one late
                        // punch and seven normal ones reports only BeLate, while an all-normal day
                        // keeps Normal.
                        if (attendanceType != AttendanceExceptionType.Normal && ((attendanceType & AttendanceExceptionType.Normal) == AttendanceExceptionType.Normal))
                            attendanceType &= ~AttendanceExceptionType.Normal;
                    }
                    else
                        attendanceType = AttendanceExceptionType.Recess;

                }
                return attendanceType;
            }
        }

        /// <summary>
        /// 当天是否正常考勤--显示
        /// </summary>
        public string AttendanceTypeDes
        {
            get
            {
                string des = string.Empty;
                // Every defined enum value whose bits are all contained in AttendanceType is
                // listed, in the enum's own order.
                foreach (AttendanceExceptionType item in Enum.GetValues(typeof(AttendanceExceptionType)))
                {
                    if (item == AttendanceExceptionType.None)
                        continue;

                    // AttendanceType is recomputed on each pass of this loop.
                    if ((AttendanceType & item) == item)
                    {
                        des += string.Format("{0}/", LanguageManager.GetString(item));
                    }
                }
                // Removes the trailing separator, so "A/B/" becomes "A/B"; an empty result stays
                // empty.
                if (!string.IsNullOrWhiteSpace(des))
                    return des.Substring(0, des.Length - 1);
                else
                    return des;
            }
        }

        /// <summary>
        /// 当天是否正常考勤--颜色
        /// </summary>
        public SolidColorBrush AttendanceTypeBrush
        {
            get
            {
                // Looked up by the combined value, so a mix of flags has a colour only when that
                // exact sum is configured; otherwise orange.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey((int)AttendanceType))
                    return AttendanceColorConfig.Single.ColorDic[(int)AttendanceType].Color;
                else
                    return Brushes.Orange;
            }
        }

        /// <summary>
        /// 迟到次数
        /// </summary>
        public int BeLateNum
        {
            get
            {
                int num = 0;
                double time = 0;

                // Each count or duration getter runs StatisticsNumberAndTime from scratch; for
                // BeLate every run also resets and refills BelateTime10 and BelateTime30.
                StatisticsNumberAndTime(AttendanceExceptionType.BeLate, out num, out time);

                return num;
            }
        }

        /// <summary>
        /// 迟到时长
        /// </summary>
        public int BeLateTime
        {
            get
            {
                int num = 0;
                double time = 0;

                StatisticsNumberAndTime(AttendanceExceptionType.BeLate, out num, out time);

                // Minutes are truncated to a whole number; BeLateDes turns them into hours.
                return (int)time;
            }
        }

        /// <summary>
        /// 迟到10次数
        /// </summary>
        private int m_BelateTime10;
        /// <summary>
        /// Filled as a side effect of StatisticsNumberAndTime for BeLate: the number of late on
        /// punches of at most 10 minutes.
        /// </summary>
        public int BelateTime10
        {
            get { return m_BelateTime10; }
            set
            {
                m_BelateTime10 = value;
                OnPropertyChanged("BelateTime10");
            }
        }

        /// <summary>
        /// 迟到30次数
        /// </summary>
        private int m_BelateTime30;
        /// <summary>
        /// Same side effect: late on punches of more than 10 and at most 30 minutes; longer delays
        /// land in neither counter.
        /// </summary>
        public int BelateTime30
        {
            get { return m_BelateTime30; }
            set
            {
                m_BelateTime30 = value;
                OnPropertyChanged("BelateTime30");
            }
        }

        /// <summary>
        /// 迟到次数--显示
        /// </summary>
        public string BeLateDes
        {
            get
            {
                // Count and hours: two late punches totalling 45 minutes show "2/0.8".
                if (BeLateNum > 0)
                    return string.Format("{0}/{1}", BeLateNum, Math.Round(TimeSpan.FromMinutes(BeLateTime).TotalHours, 1));
                else
                    return "-";
            }
        }

        /// <summary>
        /// 迟到背景色
        /// </summary>
        public SolidColorBrush BeLateBrush
        {
            get
            {
                // Colour comes from a fixed configuration key, with orange when that key is not
                // configured.
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(8))
                {
                    return AttendanceColorConfig.Single.ColorDic[8].Color;
                }
                else
                    return Brushes.Orange;
            }
        }
        /// <summary>
        /// 早退次数
        /// </summary>
        public int LeaveEarlyNum
        {
            get
            {
                int num = 0;
                double time = 0;

                // Early minutes are scheduled off time minus actual off time, taken per matching
                // punch.
                StatisticsNumberAndTime(AttendanceExceptionType.LeaveEarly, out num, out time);

                return num;
            }
        }

        /// <summary>
        /// 早退时长
        /// </summary>
        public int LeaveEarlyTime
        {
            get
            {
                int num = 0;
                double time = 0;

                StatisticsNumberAndTime(AttendanceExceptionType.LeaveEarly, out num, out time);

                // Truncated to whole minutes like the late duration.
                return (int)time;
            }
        }

        /// <summary>
        /// 早退次数--显示
        /// </summary>
        public string LeaveEarlyDes
        {
            get
            {
                // Same "count/hours" format as the late column.
                if (LeaveEarlyNum > 0)
                    return string.Format("{0}/{1}", LeaveEarlyNum, Math.Round(TimeSpan.FromMinutes(LeaveEarlyTime).TotalHours, 1));
                else
                    return "-";
            }
        }

        /// <summary>
        /// 早退背景色
        /// </summary>
        public SolidColorBrush LeaveEarlyBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(16))
                {
                    return AttendanceColorConfig.Single.ColorDic[16].Color;
                }
                else
                    return Brushes.Orange;
            }
        }

        /// <summary>
        /// 加班次数
        /// </summary>
        public int WorkOvertimeNum
        {
            get
            {
                int num = 0;
                double time = 0;

                // Counts every on or off punch containing the overtime flag, with minutes capped
                // per punch by the rule.
                StatisticsNumberAndTime(AttendanceExceptionType.WorkOvertime, out num, out time);

                return num;
            }
        }

        /// <summary>
        /// 加班时长
        /// </summary>
        public int WorkOvertimeTime
        {
            get
            {
                int num = 0;
                double time = 0;

                StatisticsNumberAndTime(AttendanceExceptionType.WorkOvertime, out num, out time);

                return (int)time;
            }
        }

        /// <summary>
        /// 加班次数--显示
        /// </summary>
        public string WorkOvertimeDes
        {
            get
            {
                // Example: one overtime punch of 90 minutes shows "1/1.5".
                if (WorkOvertimeNum > 0)
                    return string.Format("{0}/{1}", WorkOvertimeNum, Math.Round(TimeSpan.FromMinutes(WorkOvertimeTime).TotalHours,1));
                else
                    return "-";
            }
        }

        /// <summary>
        /// 加班背景色
        /// </summary>
        public SolidColorBrush WorkOvertimeBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(4))
                {
                    return AttendanceColorConfig.Single.ColorDic[4].Color;
                }
                else
                    return Brushes.Orange;
            }
        }

        /// <summary>
        /// 旷工次数
        /// </summary>
        public int NeglectWorkNum
        {
            get
            {                
                int tmpNum = 0;
                // Counts sections, not punches: a section with absence on either end counts once,
                // so the result is between 0 and 4. Rest days and days without a shift give 0.
                if (AttendanceType != AttendanceExceptionType.Recess && ClassesObj != null)
                {
                    if (OnDutyException1 == AttendanceExceptionType.NeglectWork
                        || OffDutyException1 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum ++;
                    }
                    if (OnDutyException2 == AttendanceExceptionType.NeglectWork
                        || OffDutyException2 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum ++;
                    }
                    if (OnDutyException3 == AttendanceExceptionType.NeglectWork
                        || OffDutyException3 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum ++;
                    }
                    if (OnDutyException4 == AttendanceExceptionType.NeglectWork
                        || OffDutyException4 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum ++;
                    }
                }
                return tmpNum;
            }
        }

        /// <summary>
        /// 旷工天数
        /// </summary>
        public double NeglectWorkDay
        {
            get
            {
                double tmpNum = 0;
                if (AttendanceType != AttendanceExceptionType.Recess && ClassesObj!=null)
                {
                    if (OnDutyException1 == AttendanceExceptionType.NeglectWork
                        || OffDutyException1 == AttendanceExceptionType.NeglectWork)
                    {
                        // Each absent section adds RuleObj.DayCount divided by the shift's section
                        // count, so absences are weighted by how many sections the day has.
                        tmpNum += RuleObj.DayCount / ClassesObj.TimeList.Count;
                    }
                    if (OnDutyException2 == AttendanceExceptionType.NeglectWork
                        || OffDutyException2 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum += RuleObj.DayCount / ClassesObj.TimeList.Count;
                    }
                    if (OnDutyException3 == AttendanceExceptionType.NeglectWork
                        || OffDutyException3 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum += RuleObj.DayCount / ClassesObj.TimeList.Count;
                    }
                    if (OnDutyException4 == AttendanceExceptionType.NeglectWork
                        || OffDutyException4 == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum += RuleObj.DayCount / ClassesObj.TimeList.Count;
                    }
                }
                return Math.Round(tmpNum,1);
            }
        }

        /// <summary>
        /// 旷工次数--显示
        /// </summary>
        public string NeglectWorkDes
        {
            get
            {
                // Shown only when both the count and the day value are positive.
                if (NeglectWorkNum > 0 && NeglectWorkDay > 0)
                    return string.Format("{0}/{1}", NeglectWorkNum.ToString(), NeglectWorkDay.ToString());
                else
                    return "-";
            }
        }

        /// <summary>
        /// 旷工背景色
        /// </summary>
        public SolidColorBrush NeglectWorkBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(2))
                {
                    return AttendanceColorConfig.Single.ColorDic[2].Color;
                }
                else
                    return Brushes.Orange;
            }
        }

        /// <summary>
        /// 事假次数
        /// </summary>
        private int m_AskForLeaveNum;
        /// <summary>
        /// Stored total read from the AskForLeaveNum column; it is not derived from
        /// AskForLeaveDetailedList.
        /// </summary>
        public int AskForLeaveNum
        {
            get { return m_AskForLeaveNum; }
            set
            {
                m_AskForLeaveNum = value;
                OnPropertyChanged("AskForLeaveNum");
            }
        }

        /// <summary>
        /// 事假时长 
        /// </summary>
        private double m_AskForLeaveTime;
        /// <summary>
        /// Stored leave duration read from its column; its setter also refreshes AskForLeaveDes.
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
        /// 事假次数--显示
        /// </summary>
        public string AskForLeaveDes
        {
            get
            {
                // Both values are printed as stored, without rounding.
                if (AskForLeaveNum > 0 && AskForLeaveTime > 0)
                    return string.Format("{0}/{1}", AskForLeaveNum, AskForLeaveTime);
                else
                    return "-";
            }
        }

        /// <summary>
        /// 事假背景色
        /// </summary>
        public SolidColorBrush AskForLeaveBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(32))
                {
                    return AttendanceColorConfig.Single.ColorDic[32].Color;
                }
                else
                    return Brushes.White;
            }
        }

        /// <summary>
        /// 事假集合
        /// </summary>
        public Dictionary<int, double> AskForLeaveDic { get; set; }

        /// <summary>
        /// 出差次数
        /// </summary>
        private int m_TripNum;
        /// <summary>
        /// Trip count read from the TripNum column; nothing in the record derives it.
        /// </summary>
        public int TripNum
        {
            get { return m_TripNum; }
            set 
            { 
                m_TripNum = value;
                OnPropertyChanged("TripNum");
            }
        }

        /// <summary>
        /// 出差时长
        /// </summary>
        private double m_TripTime;
        /// <summary>
        /// Trip duration read from the TripTime column; the setter also refreshes TripDes.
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
        /// 出差次数--显示
        /// </summary>
        public string TripDes
        {
            get
            {
                // Shown only when both count and duration are positive.
                if (TripNum > 0 && TripTime > 0)
                    return string.Format("{0}/{1}", TripNum, TripTime);
                else
                    return "-";
            }
        }

        /// <summary>
        /// 出差背景色
        /// </summary>
        public SolidColorBrush TripBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(64))
                {
                    return AttendanceColorConfig.Single.ColorDic[64].Color;
                }
                else
                    return Brushes.White;
            }
        }

        /// <summary>
        /// 带卡次数
        /// </summary>
        public int SignCardNum
        {
            get
            {
                int tmpNum = 0;
                // Counts punches, not sections: each of the eight flags equal to SignCard adds
                // one. Equality is used, so a flag combining SignCard with other bits is not
                // counted.
                Action<AttendanceExceptionType> action = (exception) =>
                {
                    if (exception == AttendanceExceptionType.SignCard)
                    {
                        tmpNum++;
                    }
                };
                // On a rest day AttendanceType is Recess, so nothing is counted.
                if (AttendanceType != AttendanceExceptionType.Recess)
                {
                        action.Invoke(OnDutyException1);
                        action.Invoke(OffDutyException1);
                        action.Invoke(OnDutyException2);
                        action.Invoke(OffDutyException2);
                        action.Invoke(OnDutyException3);
                        action.Invoke(OffDutyException3);
                        action.Invoke(OnDutyException4);
                        action.Invoke(OffDutyException4);
                }
                return tmpNum;
            }
        }

        /// <summary>
        /// 带卡次数--显示
        /// </summary>
        public string SignCardNumDes
        {
            get
            {
                if (SignCardNum > 0)
                    return SignCardNum.ToString();
                else
                    return "-";
            }
        }

        /// <summary>
        /// 带卡背景色
        /// </summary>
        public SolidColorBrush SignCardBrush
        {
            get
            {
                if (AttendanceColorConfig.Single.ColorDic.ContainsKey(128))
                {
                    return AttendanceColorConfig.Single.ColorDic[128].Color;
                }
                else
                    return Brushes.White;
            }
        }

        /// <summary>
        /// 未刷卡次数
        /// </summary>
        public int UnBrushCardNum
        {
            get
            {
                int tmpNum = 0;
                // Same per-punch equality count as SignCardNum, here for the NeglectWork flag,
                // giving 0 to 8; NeglectWorkNum counts the same flags per section instead.
                Action<AttendanceExceptionType> action = (exception) =>
                {
                    if (exception == AttendanceExceptionType.NeglectWork)
                    {
                        tmpNum++;
                    }
                };
                if (AttendanceType != AttendanceExceptionType.Recess)
                {
                    action.Invoke(OnDutyException1);
                    action.Invoke(OffDutyException1);
                    action.Invoke(OnDutyException2);
                    action.Invoke(OffDutyException2);
                    action.Invoke(OnDutyException3);
                    action.Invoke(OffDutyException3);
                    action.Invoke(OnDutyException4);
                    action.Invoke(OffDutyException4);
                }
                return tmpNum;
            }
        }

        /// <summary>
        /// 未刷卡次数--显示
        /// </summary>
        public string UnBrushCardNumDes
        {
            get
            {
                if (UnBrushCardNum > 0)
                    return UnBrushCardNum.ToString();
                else
                    return "-";
            }
        }

        /// <summary>
        /// 事假详情
        /// </summary>
        public List<AskForLeaveDetailed> AskForLeaveDetailedList { get; set; }

        /// <summary>
        /// 事假详情--byte[]
        /// </summary>
        public byte[] AskForLeaveDetailedDes
        {
            get 
            {
                // Serializes the leave details with BaseParseUtility; CreateRecord reads the same
                // layout back from the Data column with ReadClassList.
                MemoryStream stream = new MemoryStream();
                if (AskForLeaveDetailedList != null && AskForLeaveDetailedList.Count > 0)
                {
                    BaseParseUtility.WriteClassList<List<AskForLeaveDetailed>, AskForLeaveDetailed>(stream, AskForLeaveDetailedList);                    
                    return stream.ToArray();
                }
                else
                {
                    // For a null or empty list only a count of 0 is written, so the blob still
                    // holds a count.
                    BaseParseUtility.WriteObject(stream, AskForLeaveDetailedList == null ? 0 : AskForLeaveDetailedList.Count);
                }

                return stream.ToArray();
            }
        }
        /// <summary>
        /// 考勤时长背景颜色修改
        /// </summary>
        /// <param name="timeDuration"></param>
        /// <returns></returns>
        public SolidColorBrush CheckTotalDuration(double timeDuration)
        {            
            return Brushes.Transparent;
        }

        /// <summary>
        ///  统计次数 和时间
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="num"></param>
        /// <param name="time"></param>
        private void StatisticsNumberAndTime(AttendanceExceptionType exception, out int num, out double time)
        {
            // Counts punches whose flags contain the requested exception and sums their minutes
            // against the schedule. Only slots that have a matching TimeList item are checked, and
            // nothing is counted on rest days or when the day's combined flags lack the exception.
            int tmpNum = 0;
            double tmpTime = 0;

            // Compares only TimeOfDay values, so the dates of the punch and the scheduled time
            // play no part in the minutes.
            Action<AttendanceExceptionType, DateTime, DateTime> action = (tmpException, dutyTime, classDutyTime) =>
                {
                    if ((tmpException & exception) == exception)
                    {
                        tmpNum++;
                        switch (exception)
                        {
                            case AttendanceExceptionType.BeLate:
                                // Late minutes are actual on time minus scheduled on time: 09:12
                                // against 09:00 adds 12.
                                double belateTime = (dutyTime.TimeOfDay - classDutyTime.TimeOfDay).TotalMinutes;
                                tmpTime += belateTime;

                                // Both counters are reset and recounted over all four on-duty
                                // slots each time a late punch matches, so their final values do
                                // not depend on which punch triggered the pass.
                                BelateTime10 = 0;
                                BelateTime30 = 0;

                                Action<DateTime, DateTime> tmpAction = (dutyTime2,classDutyTime2) =>
                                    {
                                        double tmpBelateTime = (dutyTime2.TimeOfDay - classDutyTime2.TimeOfDay).TotalMinutes;
                                        if (tmpBelateTime <= 10)
                                        {
                                            // A 12-minute delay goes to BelateTime30 and a
                                            // 45-minute one to neither counter.
                                            BelateTime10 += 1;
                                        }
                                        else if (tmpBelateTime > 10 && tmpBelateTime <= 30)
                                        {
                                            BelateTime30 += 1;
                                        }
                                    }; 

                                if ((OnDutyException1 & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate)
                                {
                                    tmpAction(OnDuty1, ClassesObj.TimeList[0].OnDutyTime);
                                }
                                if ((OnDutyException2 & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate)
                                {
                                    tmpAction(OnDuty2, ClassesObj.TimeList[1].OnDutyTime);
                                }
                                if ((OnDutyException3 & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate)
                                {
                                    tmpAction(OnDuty3, ClassesObj.TimeList[2].OnDutyTime);
                                }
                                if ((OnDutyException4 & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate)
                                {
                                    tmpAction(OnDuty4, ClassesObj.TimeList[3].OnDutyTime);
                                }

                                break;
                            case AttendanceExceptionType.LeaveEarly:
                                // Early minutes are scheduled off time minus actual off time:
                                // leaving at 17:40 against 18:00 adds 20.
                                double earlyTime = (classDutyTime.TimeOfDay - dutyTime.TimeOfDay).TotalMinutes;
                                tmpTime += earlyTime;
                                break;
                            case AttendanceExceptionType.WorkOvertime:
                                // A punch after its scheduled time counts as stay-late overtime
                                // capped by MaxWorkOvertimeDurationByStayLate, and one before as
                                // early arrival capped by MaxWorkOvertimeDurationByEarlyArrival.
                                // Example: 19:30 against 18:00 is 90 minutes and adds 60 under a
                                // 60-minute cap. On and off punches use the same split.
                                if (dutyTime.TimeOfDay > classDutyTime.TimeOfDay)
                                {
                                    double workOvertimeTime = (dutyTime.TimeOfDay - classDutyTime.TimeOfDay).TotalMinutes;
                                    workOvertimeTime = workOvertimeTime > RuleObj.MaxWorkOvertimeDurationByStayLate ? RuleObj.MaxWorkOvertimeDurationByStayLate : workOvertimeTime;
                                    tmpTime += workOvertimeTime;
                                }
                                else
                                {
                                    double earlyArrivalWorkOvertimeTime = (classDutyTime.TimeOfDay - dutyTime.TimeOfDay).TotalMinutes;
                                    earlyArrivalWorkOvertimeTime = earlyArrivalWorkOvertimeTime > RuleObj.MaxWorkOvertimeDurationByEarlyArrival ? RuleObj.MaxWorkOvertimeDurationByEarlyArrival : earlyArrivalWorkOvertimeTime;
                                    tmpTime += earlyArrivalWorkOvertimeTime;
                                }
                                break;
                        }
                    }
                };

            // Uses the combined day flags as a quick filter before the per-punch checks.
            if (AttendanceType != AttendanceExceptionType.Recess && (AttendanceType & exception) == exception)
            {
                if (ClassesObj != null && ClassesObj.TimeList.Count > 0)
                {
                    // Each section checks its on punch against the scheduled on time and its off
                    // punch against the scheduled off time.
                    action(OnDutyException1, OnDuty1, ClassesObj.TimeList[0].OnDutyTime);
                    action(OffDutyException1, OffDuty1, ClassesObj.TimeList[0].OffDutyTime);
                }
                if (ClassesObj != null && ClassesObj.TimeList.Count > 1)
                {
                    action(OnDutyException2, OnDuty2, ClassesObj.TimeList[1].OnDutyTime);
                    action(OffDutyException2, OffDuty2, ClassesObj.TimeList[1].OffDutyTime);
                }
                if (ClassesObj != null && ClassesObj.TimeList.Count > 2)
                {
                    action(OnDutyException3, OnDuty3, ClassesObj.TimeList[2].OnDutyTime);
                    action(OffDutyException3, OffDuty3, ClassesObj.TimeList[2].OffDutyTime);
                }
                if (ClassesObj != null && ClassesObj.TimeList.Count > 3)
                {
                    action(OnDutyException4, OnDuty4, ClassesObj.TimeList[3].OnDutyTime);
                    action(OffDutyException4, OffDuty4, ClassesObj.TimeList[3].OffDutyTime);
                }
            }

            // Both out values are always set, to 0 when the filter above skips everything.
            num = tmpNum;
            time = tmpTime;
        }

        /// <summary>
        /// 某天是否休息
        /// </summary>
        /// <returns></returns>
        public bool IsRecessDay()
        {
            // Without a rule no day is a rest day.
            if (RuleObj != null)
            {
                if (RuleObj.RecessMode == RecessDayMode.DayOfWeek)
                {
                    // Same Monday 1 to Sunday 7 mapping as DayBrush.
                    int weekTag = ((int)CreateTime.DayOfWeek) == 0 ? 7 : (int)CreateTime.DayOfWeek;
                    // Week mode: a rest day is one whose weekday has an entry with that Tag and
                    // Use cleared; a weekday with no entry counts as a working day.
                    if (RuleObj.RecessDayToWeek.ToList().Find(c => c.Tag == weekTag && !c.Use) != null)
                    {
                        return true;
                    }
                }
                else
                {
                    // Date mode: a rest day is one whose day of the month equals some entry's Tag,
                    // so Tag 15 marks the 15th of every month; the month is not compared.
                    if (RuleObj.RecessDayToDate.ToList().Find(c => c.Tag == CreateTime.Day) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 通过行记录创建一条刷卡记录
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="useRuleClasses"></param>
        /// <returns></returns>
        public static AttendanceStatisticsDayRecord CreateRecord(DataRow dataRow,bool useRuleClasses)
        {
            // Builds a record from one result row; any exception, such as a missing column or
            // unparsable time, is logged and null is returned, so callers must handle a null
            // record.
            try
            {
                AttendanceStatisticsDayRecord record = new AttendanceStatisticsDayRecord();
                record.ID = DBHelper.GetData<int>(dataRow["ID"]);
                record.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                record.CreateTime = DBHelper.GetData<DateTime>(dataRow["Date"]);
                // Set before any punch or flag is assigned, and read later by TotalDuration to
                // choose its calculation.
                record.UseRuleClasses = useRuleClasses;
                BaseViewNode node = PersonnelTreeHelper.Single.GetNode(record.PersonnelID);
                if (node != null)
                    record.CurrentPersonnel = node.ObjectInfo as Personnel;

                // Weekday text is taken from the date here and is not recomputed later.
                record.WeekDes = CommHelper.WeekToChinese(record.CreateTime.DayOfWeek);

                #region 找班次规则
                
                // Shift selection: a date-specific entry in the person's arrangement wins,
                // otherwise the person's default ClassesID is used.
                AttendanceArrange arrange = AttendanceArrangeHelper.Single.GetArrange(record.PersonnelID);
                if (arrange != null)
                {
                    // Dictionary lookup uses DateTime equality, so the stored key must match
                    // CreateTime exactly, including any time part.
                    if (arrange.ArrangeClassesDic.ContainsKey(record.CreateTime))
                    {
                        record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(arrange.ArrangeClassesDic[record.CreateTime]);
                    }
                    else
                    {
                        record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(record.CurrentPersonnel.ClassesID);
                    }
                } 
                else
                {
                    record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(record.CurrentPersonnel.ClassesID);
                }

                // The rule is loaded only when a shift was found; otherwise RuleObj stays null and
                // the getters that test RuleObj return their fallback values.
                if (record.ClassesObj != null)
                {
                    record.RuleObj = AttendanceRuleHelper.Single.GetRule(record.ClassesObj.BindRuleID);
                }
                #endregion

                // A "-" in a time column becomes MinValue, the no-punch marker; other text goes to
                // DateTime.Parse, which throws on unreadable text and sends the whole row to the
                // catch block.
                Func<string, DateTime> func = (dateStr) =>
                    {
                        string tmpTime = DBHelper.GetData<string>(dataRow[dateStr]);
                        if (tmpTime != "-")
                            return DateTime.Parse(tmpTime);
                        else
                            return DateTime.MinValue;
                    };
                // Punch times are set before the exception flags, so the notifications raised by
                // the flag setters see the final times.
                record.OnDuty1 = func("OnDuty1");
                record.OffDuty1 = func("OffDuty1");
                record.OnDuty2 = func("OnDuty2");
                record.OffDuty2 = func("OffDuty2");
                record.OnDuty3 = func("OnDuty3");
                record.OffDuty3 = func("OffDuty3");
                record.OnDuty4 = func("OnDuty4");
                record.OffDuty4 = func("OffDuty4");

                // Flags are converted straight from the row by DBHelper and ORed later by
                // AttendanceType.
                record.OnDutyException1 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OnDutyException1"]);
                record.OffDutyException1 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OffDutyException1"]);
                record.OnDutyException2 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OnDutyException2"]);
                record.OffDutyException2 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OffDutyException2"]);
                record.OnDutyException3 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OnDutyException3"]);
                record.OffDutyException3 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OffDutyException3"]);
                record.OnDutyException4 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OnDutyException4"]);
                record.OffDutyException4 = DBHelper.GetData<AttendanceExceptionType>(dataRow["OffDutyException4"]);

                // Leave and trip totals are copied as stored; only the leave details below are
                // deserialized.
                record.AskForLeaveNum = DBHelper.GetData<int>(dataRow["AskForLeaveNum"]);
                record.AskForLeaveTime = DBHelper.GetData<double>(dataRow["AskForLeaveTime"]);
                record.TripNum = DBHelper.GetData<int>(dataRow["TripNum"]);
                record.TripTime = DBHelper.GetData<double>(dataRow["TripTime"]);

                // Read offset into the Data blob, passed by reference so ReadClassList can advance
                // it.
                int startIndex = 0;
                byte[] array = DBHelper.GetData<byte[]>(dataRow["Data"]);
                record.AskForLeaveDetailedList = BaseParseUtility.ReadClassList<List<AskForLeaveDetailed>,AskForLeaveDetailed>(array,ref startIndex);

                return record;
            }
            catch (Exception ex)
            {
                // The failure reason is written to the log at Info level before null is returned.
                Log.WriteLog(string.Format("通过行记录创建刷卡记录异常 原因：{0}", ex.Message), LogLevel.Info);
                return null;
            }
        }   
    }
}
