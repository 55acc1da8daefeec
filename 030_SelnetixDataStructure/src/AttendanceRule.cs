/*
 * Holds attendance settings: hours and days worked, card interval, limits for lateness and early
 * leaving, overtime from early arrival or staying late, rest days by weekday or by date, automatic
 * scheduling and the allowed leave types. The constructor builds seven weekday entries and then
 * calls InitParams, which sets the defaults and fills the leave type list. WriteRestData and
 * ReadRestData carry these settings after the base object data in one fixed order. The reader
 * treats the last two groups as optional, so shorter buffers still load. HolidaySet derives
 * rest-day tags from the mode and the two rest-day lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Language;
using Newtonsoft.Json;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class AttendanceRule:BaseObject, IStructSerializable
    {
        /// <summary>
        /// All three collections must exist before InitParams runs, because it clears
        /// RecessDayToDate, rewrites the weekday entries and appends to AskForLeaveTypeList.
        /// </summary>
        public AttendanceRule()
        {
            RecessDayToWeek = new ObservableCollection<RuleRecessDay>();
            RecessDayToDate = new ObservableCollection<RuleRecessDay>();
            AskForLeaveTypeList = new ObservableCollection<AskForLeaveStateRecord>();
            // DayOfWeek.Monday is 1, so the loop makes seven entries tagged 1 to 7. Saturday is 6,
            // so tags 1 to 5 start with Use true and tags 6 and 7 with Use false. The 00:00:00 to
            // 23:59:59 times set here are overwritten by InitParams right after.
            for (int d = (int)DayOfWeek.Monday; d <= 7; d++)
            {
                RuleRecessDay day = new RuleRecessDay();
                day.Tag = d;
                day.BeginTime = new DateTime(1910, 1, 1, 0, 0, 0);
                day.EndTime = new DateTime(1910, 1, 1, 23, 59, 59);
                day.Use = d < (int)DayOfWeek.Saturday;
                
                RecessDayToWeek.Add(day);
            }
            InitParams();
        }

        #region implement BaseSetting

        /// <summary>
        /// Reports this object's kind to BaseObject as ObjectType.AttendanceRule.
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.AttendanceRule;
            }
        }

        #endregion

        #region prop

        //</时间设置>//

        //出勤时间
        private double m_TurnOutForWork;
        /// <summary>
        /// Stored as a double and read back with ReadObject&lt;double&gt;. InitParams sets 8.00,
        /// and DayCount below is set to 1.00.
        /// </summary>
        public double TurnOutForWork
        {
            get { return m_TurnOutForWork; }
            set { m_TurnOutForWork = value; OnPropertyChanged("TurnOutForWork"); }
        }

        //出勤日
        private double m_DayCount;
        public double DayCount
        {
            get { return m_DayCount; }
            set { m_DayCount = value; OnPropertyChanged("DayCount"); }
        }

        //卡钟间隔
        private int m_BrushCardInterval;
        public int BrushCardInterval
        {
            get { return m_BrushCardInterval; }
            set { m_BrushCardInterval = value; OnPropertyChanged("BrushCardInterval"); }
        }

        //通道标识有效
        private bool m_UseAccessSign;
        public bool UseAccessSign
        {
            get { return m_UseAccessSign; }
            set { m_UseAccessSign = value; OnPropertyChanged("UseAccessSign"); }
        }

        /// <summary>
        /// Starts at 30 even before InitParams runs. The comment above gives the unit as minutes,
        /// and InitParams sets the same 30.
        /// </summary>
        private int m_ElasticityTime = 30;

        //弹性时间 分钟
        public int ElasticityTime
        {
            get { return m_ElasticityTime; }
            set { m_ElasticityTime = value; OnPropertyChanged("ElasticityTime"); }
        }

        //</考勤计算方式>//

        //迟到
        private int m_ComeLateIgnore;
        /// <summary>
        /// Paired with UseComeLateDeductTime. InitParams sets 10 and turns deduction on.
        /// LeaveEarlyIgnore and UseLeaveEarlyDeductTime get the same values.
        /// </summary>
        public int ComeLateIgnore
        {
            get { return m_ComeLateIgnore; }
            set { m_ComeLateIgnore = value; OnPropertyChanged("ComeLateIgnore"); }
        }

        private bool m_UseComeLateDeductTime;

        public bool UseComeLateDeductTime
        {
            get { return m_UseComeLateDeductTime; }
            set { m_UseComeLateDeductTime = value; OnPropertyChanged("UseComeLateDeductTime"); }
        }
        
        //早退
        private int m_LeaveEarlyIgnore;
        public int LeaveEarlyIgnore
        {
            get { return m_LeaveEarlyIgnore; }
            set { m_LeaveEarlyIgnore = value; OnPropertyChanged("LeaveEarlyIgnore"); }
        }

        private bool m_UseLeaveEarlyDeductTime;

        public bool UseLeaveEarlyDeductTime
        {
            get { return m_UseLeaveEarlyDeductTime; }
            set { m_UseLeaveEarlyDeductTime = value; OnPropertyChanged("UseLeaveEarlyDeductTime"); }
        }

        /// <summary>
        /// Initialized to true here as well as in InitParams. A buffer without the optional leave
        /// group leaves it at its current value.
        /// </summary>
        private bool m_UseAskForLeaveDeductTime = true;

        public bool UseAskForLeaveDeductTime
        {
            get { return m_UseAskForLeaveDeductTime; }
            set { m_UseAskForLeaveDeductTime = value; OnPropertyChanged("UseAskForLeaveDeductTime"); }
        }

        //迟到是否旷工
        private bool m_UseComeLateNeglectWork;
        public bool UseComeLateNeglectWork
        {
            get { return m_UseComeLateNeglectWork; }
            set { m_UseComeLateNeglectWork = value; OnPropertyChanged("UseComeLateNeglectWork"); }
        }

        //迟到
        private int m_ComeLateNeglectWork;
        /// <summary>
        /// Used together with UseComeLateNeglectWork, ComeLateNeglectWorkMode and
        /// ComeLateNeglectWorkDays. InitParams sets 180, with mode CurrentNeglect and 0 days.
        /// </summary>
        public int ComeLateNeglectWork
        {
            get { return m_ComeLateNeglectWork; }
            set { m_ComeLateNeglectWork = value; OnPropertyChanged("ComeLateNeglectWork"); }
        }

        private NeglectWorkType m_ComeLateNeglectWorkMode;
        public NeglectWorkType ComeLateNeglectWorkMode
        {
            get { return m_ComeLateNeglectWorkMode; }
            set { m_ComeLateNeglectWorkMode = value; OnPropertyChanged("ComeLateNeglectWorkMode"); }
        }

        private int m_ComeLateNeglectWorkDays;

        public int ComeLateNeglectWorkDays
        {
            get { return m_ComeLateNeglectWorkDays; }
            set { m_ComeLateNeglectWorkDays = value; OnPropertyChanged("ComeLateNeglectWorkDays"); }
        }
        
        //早退是否旷工
        private bool m_UseLeaveEarlyNeglectWork;
        public bool UseLeaveEarlyNeglectWork
        {
            get { return m_UseLeaveEarlyNeglectWork; }
            set { m_UseLeaveEarlyNeglectWork = value; OnPropertyChanged("UseLeaveEarlyNeglectWork"); }
        }


        //早退
        private int m_LeaveEarlyNeglectWork;
        /// <summary>
        /// InitParams sets 120, with mode CurrentNeglect and 0 days. That is lower than the 180 it
        /// uses for ComeLateNeglectWork.
        /// </summary>
        public int LeaveEarlyNeglectWork
        {
            get { return m_LeaveEarlyNeglectWork; }
            set { m_LeaveEarlyNeglectWork = value; OnPropertyChanged("LeaveEarlyNeglectWork"); }
        }

        private NeglectWorkType m_LeaveEarlyNeglectWorkMode;
        public NeglectWorkType LeaveEarlyNeglectWorkMode
        {
            get { return m_LeaveEarlyNeglectWorkMode; }
            set { m_LeaveEarlyNeglectWorkMode = value; OnPropertyChanged("LeaveEarlyNeglectWorkMode"); }
        }

        private int m_LeaveEarlyNeglectWorkDays;

        public int LeaveEarlyNeglectWorkDays
        {
            get { return m_LeaveEarlyNeglectWorkDays; }
            set { m_LeaveEarlyNeglectWorkDays = value; OnPropertyChanged("LeaveEarlyNeglectWorkDays"); }
        }



        //提前上班超过加班
        private bool m_UseEarlyArrivalWorkOvertime;
        public bool UseEarlyArrivalWorkOvertime
        {
            get { return m_UseEarlyArrivalWorkOvertime; }
            set { m_UseEarlyArrivalWorkOvertime = value; OnPropertyChanged("UseEarlyArrivalWorkOvertime"); }
        }

        private int m_EarlyArrivalWorkOvertime;
        /// <summary>
        /// InitParams sets 30 with a cap of 180 in MaxWorkOvertimeDurationByEarlyArrival. The
        /// stay-late pair below gets the same 30 and 180.
        /// </summary>
        public int EarlyArrivalWorkOvertime
        {
            get { return m_EarlyArrivalWorkOvertime; }
            set { m_EarlyArrivalWorkOvertime = value; OnPropertyChanged("EarlyArrivalWorkOvertime"); }
        }

        private int m_MaxWorkOvertimeDurationByEarlyArrival;
        public int MaxWorkOvertimeDurationByEarlyArrival
        {
            get { return m_MaxWorkOvertimeDurationByEarlyArrival; }
            set { m_MaxWorkOvertimeDurationByEarlyArrival = value; OnPropertyChanged("MaxWorkOvertimeDurationByEarlyArrival"); }
        }

        //下班超过加班
        private bool m_UseStayLateWorkOvertime;
        public bool UseStayLateWorkOvertime
        {
            get { return m_UseStayLateWorkOvertime; }
            set { m_UseStayLateWorkOvertime = value; OnPropertyChanged("UseStayLateWorkOvertime"); }
        }

        private int m_StayLateWorkOvertime;
        public int StayLateWorkOvertime
        {
            get { return m_StayLateWorkOvertime; }
            set { m_StayLateWorkOvertime = value; OnPropertyChanged("StayLateWorkOvertime"); }
        }

        private int m_MaxWorkOvertimeDurationByStayLate;
        public int MaxWorkOvertimeDurationByStayLate
        {
            get { return m_MaxWorkOvertimeDurationByStayLate; }
            set { m_MaxWorkOvertimeDurationByStayLate = value; OnPropertyChanged("MaxWorkOvertimeDurationByStayLate"); }
        }

        /// <summary>
        /// Read only in the first optional group of ReadRestData, so a buffer that ends earlier
        /// leaves it unchanged.
        /// </summary>
        private bool m_UseRecessDayWorkOvertime;//增加是否启用其他节假日


        public bool UseRecessDayWorkOvertime
        {
            get { return m_UseRecessDayWorkOvertime; }
            set { m_UseRecessDayWorkOvertime = value; OnPropertyChanged("UseRecessDayWorkOvertime"); }
        }



        //</公休设置>//
        private RecessDayMode m_RecessMode;

        /// <summary>
        /// Setting the mode also raises RecessModeDes so bound text refreshes. The mode also
        /// decides which list HolidaySet reads.
        /// </summary>
        public RecessDayMode RecessMode
        {
            get { return m_RecessMode; }
            set { m_RecessMode = value; OnPropertyChanged("RecessMode"); OnPropertyChanged("RecessModeDes"); }
        }

        //</公休显示>//
        public string RecessModeDes
        {
            // Looked up through LanguageManager on every get. It has no field and is not
            // serialized.
            get { return LanguageManager.GetString(RecessMode); }
        }

        //按星期公休授权
        private ObservableCollection<RuleRecessDay> m_RecessDayToWeek;
        /// <summary>
        /// Filled with seven entries by the constructor. ReadRestData replaces the whole collection
        /// object and raises RecessDayToWeek, so bindings switch to the new instance.
        /// </summary>
        public ObservableCollection<RuleRecessDay> RecessDayToWeek
        {
            get { return m_RecessDayToWeek; }
            set { m_RecessDayToWeek = value; OnPropertyChanged("RecessDayToWeek"); }
        }

        private bool m_UseEndMonthRecess;
        public bool UseEndMonthRecess
        {
            get { return m_UseEndMonthRecess; }
            set { m_UseEndMonthRecess = value; OnPropertyChanged("UseEndMonthRecess"); }
        }

        private int m_RecessDay;
        public int RecessDay
        {
            get { return m_RecessDay; }
            set { m_RecessDay = value; OnPropertyChanged("RecessDay"); }
        }

        //按日期公休设置
        private ObservableCollection<RuleRecessDay> m_RecessDayToDate;
        /// <summary>
        /// InitParams clears it. ReadRestData replaces it with the list stored in the buffer.
        /// </summary>
        public ObservableCollection<RuleRecessDay> RecessDayToDate
        {
            get { return m_RecessDayToDate; }
            set { m_RecessDayToDate = value; OnPropertyChanged("RecessDayToDate"); }
        }
        /// <summary>
        /// Builds a new set on every get. In Date mode it holds the tags of all RecessDayToDate
        /// entries. In DayOfWeek mode it holds the tags of weekday entries whose Use is false. Any
        /// other mode gives an empty set. With the InitParams defaults the DayOfWeek branch gives
        /// {6, 7], and duplicate tags collapse into one element.
        /// </summary>
        public HashSet<int> HolidaySet
        {
            get
            {
                HashSet<int> HolidayMod = new HashSet<int>();
                switch (RecessMode)
                {
                    case RecessDayMode.Date:
                        // The Count checks only skip the build for an empty list. The result is an
                        // empty set either way.
                        if (RecessDayToDate.Count > 0)
                        {
                            HolidayMod = new HashSet<int>(RecessDayToDate.ToList().Select(c => c.Tag).ToList());
                        }
                        break;
                    case RecessDayMode.DayOfWeek:
                        if (RecessDayToWeek.Count > 0)
                        {

                            // Use false marks a weekday as a rest day, so weekdays with Use true
                            // are left out.
                            HolidayMod = new HashSet<int>(RecessDayToWeek.ToList().FindAll(c => !c.Use).Select(c => c.Tag).ToList());
                        }
                        break;
                }

                return HolidayMod;
            }
        }

        //</自动排班>//
        private bool m_UseAutoSchedual;
        public bool UseAutoSchedual
        {
            get { return m_UseAutoSchedual; }
            // Also raises AutoSchedualDes, since that text is derived from this flag.
            set { m_UseAutoSchedual = value; OnPropertyChanged("UseAutoSchedual"); OnPropertyChanged("AutoSchedualDes"); }
        }

        //无排班的拟卡规则
        public string AutoSchedualDes
        {
            get
            {
                // The Yes or No text is looked up on every get, so it follows the current
                // language.
                return UseAutoSchedual
                    ? LanguageManager.GetString(CommKey.Comm_Yes)
                    : LanguageManager.GetString(CommKey.Comm_No);
            }
        }

        //排班错误沿用系统设置
        private bool m_SchedualErrorReuseAuto;
        public bool SchedualErrorReuseAuto
        {
            get { return m_SchedualErrorReuseAuto; }
            set { m_SchedualErrorReuseAuto = value; OnPropertyChanged("SchedualErrorReuseAuto"); }
        }

        //调假，请假方式设置
        private ObservableCollection<AskForLeaveStateRecord> m_AskForLeaveTypeList;
        /// <summary>
        /// After construction it holds one AskForLeaveStateRecord per AskForLeaveType value. It is
        /// serialized in the first optional group.
        /// </summary>
        public ObservableCollection<AskForLeaveStateRecord> AskForLeaveTypeList
        {
            get { return m_AskForLeaveTypeList; }
            set { m_AskForLeaveTypeList = value; OnPropertyChanged("AskForLeaveTypeList"); }
        }

        #endregion

        #region method




        #region 参数读写

        /// <summary>
        /// The order here must match ReadRestData value for value. Values after ElasticityTime are
        /// read only when bytes remain, so they must stay at the end in this order. Collections are
        /// copied to lists before being written as class lists.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            stream.WriteObject(TurnOutForWork);
            stream.WriteObject(DayCount);
            stream.WriteObject(BrushCardInterval);
            stream.WriteObject(ComeLateIgnore);
            stream.WriteObject(UseComeLateDeductTime);
            stream.WriteObject(LeaveEarlyIgnore);
            stream.WriteObject(UseLeaveEarlyDeductTime);
            stream.WriteObject(UseComeLateNeglectWork);
            stream.WriteObject(ComeLateNeglectWork);
            stream.WriteObject(ComeLateNeglectWorkMode);
            stream.WriteObject(ComeLateNeglectWorkDays);
            stream.WriteObject(UseLeaveEarlyNeglectWork);
            stream.WriteObject(LeaveEarlyNeglectWork);
            stream.WriteObject(LeaveEarlyNeglectWorkMode);
            stream.WriteObject(LeaveEarlyNeglectWorkDays);
            stream.WriteObject(UseEarlyArrivalWorkOvertime);
            stream.WriteObject(EarlyArrivalWorkOvertime);
            stream.WriteObject(MaxWorkOvertimeDurationByEarlyArrival);
            stream.WriteObject(UseStayLateWorkOvertime);
            stream.WriteObject(StayLateWorkOvertime);
            stream.WriteObject(MaxWorkOvertimeDurationByStayLate);
            stream.WriteObject(RecessMode);
            stream.WriteClassList<List<RuleRecessDay>, RuleRecessDay>(RecessDayToWeek.ToList());
            stream.WriteObject(UseEndMonthRecess);
            stream.WriteObject(RecessDay);
            stream.WriteClassList<List<RuleRecessDay>, RuleRecessDay>(RecessDayToDate.ToList());
            stream.WriteObject(UseAutoSchedual);
            stream.WriteObject(SchedualErrorReuseAuto);
            stream.WriteObject(ElasticityTime);
            stream.WriteObject(UseAskForLeaveDeductTime);
            stream.WriteClassList<List<AskForLeaveStateRecord>, AskForLeaveStateRecord>(AskForLeaveTypeList.ToList());
            stream.WriteObject(UseRecessDayWorkOvertime);
            stream.WriteObject(UseAccessSign);
        }

        /// <summary>
        /// Reads each value at offSet and advances it, in the order WriteRestData wrote them. Enums
        /// come back as Int32 and are cast. Each setter raises its change notification as the value
        /// is assigned.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            TurnOutForWork = fullData.ReadObject<double>(ref offSet);
            DayCount = fullData.ReadObject<double>(ref offSet);
            BrushCardInterval = fullData.ReadInt32(ref offSet);
            ComeLateIgnore = fullData.ReadInt32(ref offSet);
            UseComeLateDeductTime = fullData.ReadBoolean(ref offSet);
            LeaveEarlyIgnore = fullData.ReadInt32(ref offSet);
            UseLeaveEarlyDeductTime = fullData.ReadBoolean(ref offSet);
            UseComeLateNeglectWork = fullData.ReadBoolean(ref offSet);
            ComeLateNeglectWork = fullData.ReadInt32(ref offSet);
            ComeLateNeglectWorkMode = (NeglectWorkType)fullData.ReadInt32(ref offSet);
            ComeLateNeglectWorkDays = fullData.ReadInt32(ref offSet);
            UseLeaveEarlyNeglectWork = fullData.ReadBoolean(ref offSet);
            LeaveEarlyNeglectWork = fullData.ReadInt32(ref offSet);
            LeaveEarlyNeglectWorkMode = (NeglectWorkType)fullData.ReadInt32(ref offSet);
            LeaveEarlyNeglectWorkDays = fullData.ReadInt32(ref offSet);
            UseEarlyArrivalWorkOvertime = fullData.ReadBoolean(ref offSet);
            EarlyArrivalWorkOvertime = fullData.ReadInt32(ref offSet);
            MaxWorkOvertimeDurationByEarlyArrival = fullData.ReadInt32(ref offSet);
            UseStayLateWorkOvertime = fullData.ReadBoolean(ref offSet);
            StayLateWorkOvertime = fullData.ReadInt32(ref offSet);
            MaxWorkOvertimeDurationByStayLate = fullData.ReadInt32(ref offSet);
            RecessMode = (RecessDayMode)fullData.ReadInt32(ref offSet);
            // The stored list replaces the collection built by the constructor, so the seven
            // default weekday entries give way to whatever the buffer holds.
            RecessDayToWeek = new ObservableCollection<RuleRecessDay>(fullData.ReadClassList<List<RuleRecessDay>, RuleRecessDay>(ref offSet));
            UseEndMonthRecess = fullData.ReadBoolean(ref offSet);
            RecessDay = fullData.ReadInt32(ref offSet);
            RecessDayToDate = new ObservableCollection<RuleRecessDay>(fullData.ReadClassList<List<RuleRecessDay>, RuleRecessDay>(ref offSet));
            UseAutoSchedual = fullData.ReadBoolean(ref offSet);
            SchedualErrorReuseAuto = fullData.ReadBoolean(ref offSet);
            ElasticityTime = fullData.ReadInt32(ref offSet);

            // A buffer that ends right after ElasticityTime is still accepted, because this group
            // is read only when bytes remain past offSet. Its three values are read together, so a
            // buffer must hold all of them or none. Otherwise the properties keep their current
            // values, which are the InitParams defaults for a new instance.
            if (fullData.Length > offSet)
            {
                UseAskForLeaveDeductTime = fullData.ReadBoolean(ref offSet);
                AskForLeaveTypeList = new ObservableCollection<AskForLeaveStateRecord>(fullData.ReadClassList<List<AskForLeaveStateRecord>, AskForLeaveStateRecord>(ref offSet));
                UseRecessDayWorkOvertime = fullData.ReadBoolean(ref offSet);
            }

            // UseAccessSign is the last value written and is likewise optional. A buffer ending
            // after the leave group leaves it at its current value, which is false after
            // InitParams.
            if (fullData.Length > offSet)
            {
                UseAccessSign = fullData.ReadBoolean(ref offSet);
            }
        }


        #endregion

        /// <summary>
        /// Resets the settings to their defaults. The weekday entries are updated in place rather
        /// than recreated, so their Tags and count stay as they are.
        /// </summary>
        public void InitParams()
        {
            this.TurnOutForWork = 8.00;
            this.DayCount = 1.00;
            this.BrushCardInterval = 15;
            this.ComeLateIgnore = 10;
            this.UseAccessSign = false;
            this.UseComeLateDeductTime = true;
            this.LeaveEarlyIgnore = 10;
            this.UseLeaveEarlyDeductTime = true;
            this.UseComeLateNeglectWork = true;
            this.ComeLateNeglectWork = 180;
            this.ComeLateNeglectWorkMode = NeglectWorkType.CurrentNeglect;
            this.ComeLateNeglectWorkDays = 0;
            this.UseLeaveEarlyNeglectWork = true;
            this.LeaveEarlyNeglectWork = 120;
            this.LeaveEarlyNeglectWorkMode = NeglectWorkType.CurrentNeglect;
            this.LeaveEarlyNeglectWorkDays = 0;
            this.UseEarlyArrivalWorkOvertime = true;
            this.EarlyArrivalWorkOvertime = 30;
            this.MaxWorkOvertimeDurationByEarlyArrival = 180;
            this.UseStayLateWorkOvertime = true;
            this.StayLateWorkOvertime = 30;
            this.MaxWorkOvertimeDurationByStayLate = 180;
            this.RecessMode = RecessDayMode.DayOfWeek;
            this.UseEndMonthRecess = false;
            this.RecessDay = 1;
            // Date-based rest days are removed. The weekday list keeps its entries, and only their
            // flags and times change below.
            this.RecessDayToDate.Clear();
            this.UseAutoSchedual = true;
            this.SchedualErrorReuseAuto = true;
            this.ElasticityTime = 30;
            this.UseAskForLeaveDeductTime = true;
            this.UseRecessDayWorkOvertime = true;

            foreach (var week in this.RecessDayToWeek)
            {
                // Tags below 6 (Saturday's value) become days with Use true and a 00:00 to 00:00
                // window. The rest get Use false and span 00:00 to 23:59:59. With the
                // constructor's tags 1 to 7, this makes 6 and 7 the rest days.
                if (week.Tag < (int)DayOfWeek.Saturday)
                {
                    week.Use = true;
                    week.BeginTime = new DateTime(2000, 1, 1, 0, 0, 0);
                    week.EndTime = new DateTime(2000, 1, 1, 0, 0, 0);
                }
                else
                {
                    week.Use = false;
                    week.BeginTime = new DateTime(2000, 1, 1, 0, 0, 0);
                    week.EndTime = new DateTime(2000, 1, 1, 23, 59, 59);
                }
            }

            // Appends one record per AskForLeaveType value without clearing the list first. The
            // list therefore holds exactly one record per value only when it starts empty, as it
            // does in the constructor. Only CasualLeave and SickLeave start enabled.
            foreach (var type in System.Enum.GetValues(typeof(AskForLeaveType)))
            {
                var temp = new AskForLeaveStateRecord();
                // The name is looked up from the enum value in the current language, the same way
                // AskForLeaveStateRecord.Read rebuilds it.
                temp.Name = LanguageManager.GetString((Enum)type);
                temp.Type = (AskForLeaveType)type;
                temp.IsChecked = ((AskForLeaveType)type == AskForLeaveType.CasualLeave ||
                    (AskForLeaveType)type == AskForLeaveType.SickLeave);
                this.AskForLeaveTypeList.Add(temp);
            }
        }

        #endregion




    }
}
