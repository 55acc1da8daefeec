/*
 * Models a per-person month view of day entries for a registration list. Each month row pre-builds
 * 31 day records keyed 1 to 31, and DayDic indexes them by their DTime for lookup. The row's DTime
 * drives DTimeDes, the year-month text. Day records signal only brush changes; their date, key and
 * class id are plain properties set by the caller.
 */
using System;
using System.Windows.Media;

using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
	/// <summary>
    /// 登记页面记录列表
    /// </summary>
    public class PersonnelArrangeClassesByMonthRecord : BaseNotifyPropertyChanged
    {
        private bool m_IsChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 设备树结节
        /// </summary>
        public Selnetix.CustomControl.BaseViewNode Node { get; set; }
        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        private string m_PerName;
        /// <summary>
        /// 人员姓名
        /// </summary>
        public string PerName
        {
            get { return m_PerName; }
            set { m_PerName = value; this.OnPropertyChanged("PerName"); }
        }

        /// <summary>
        /// 部门
        /// </summary>
        private string m_Department;
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get { return m_Department; }
            set { m_Department = value; this.OnPropertyChanged("Department"); }
        }
        /// <summary>
        /// 时间
        /// </summary>
        private DateTime m_DTime;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime
        {
            get { return m_DTime; }
            set
            {
                m_DTime = value;
                this.OnPropertyChanged("DTime");
                this.OnPropertyChanged("DTimeDes");
            }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public string DTimeDes
        {
            get
            {
                // Shows year and month only, so every DTime within one month gives the same text.
                return this.DTime.ToString("yyyy-MM");
            }
        }

        private System.Collections.Generic.List<DayRecord> m_Days;
        public System.Collections.Generic.List<DayRecord> Days
        {
            get { return m_Days; }
            set { m_Days = value; this.OnPropertyChanged("Days"); }
        }

        public System.Collections.Generic.Dictionary<DateTime, DayRecord> DayDic
        {
            get
            {
                // Builds a fresh dictionary on each read, and returns null rather than an empty
                // dictionary when Days is null or empty.
                if (this.Days != null && this.Days.Count > 0)
                {
                    var m_DayDic = new System.Collections.Generic.Dictionary<DateTime, DayRecord>();
                    this.Days.ForEach(c =>
                    {
                        // When two days share a DTime, the first in list order is kept. Until
                        // callers set each day's DTime, all 31 days carry the same default value,
                        // so the dictionary then holds one entry: the day with Key 1.
                        if (!m_DayDic.ContainsKey(c.DTime))
                        {
                            m_DayDic.Add(c.DTime, c);
                        }
                    });
                    return m_DayDic;
                }
                return null;
            }
        }

        public PersonnelArrangeClassesByMonthRecord()
        {
            // Always 31 days, whatever month DTime names, so unused days of shorter months stay in
            // the list. The field is written directly, so no Days notification is raised during
            // construction.
            m_Days = new System.Collections.Generic.List<DayRecord>();
            for (int i = 1; i <= 31; i++)
            {
                this.m_Days.Add(new DayRecord(i));
            }
        }
    }

    /// <summary>
    /// 日期
    /// </summary>
    public class DayRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 班次ID
        /// </summary>
        public int ClassesID { get; set; }
        /// <summary>
        /// 自定义Key
        /// </summary>
        public int Key { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime { get; set; }
        /// <summary>
        /// 笔刷
        /// </summary>
        private SolidColorBrush m_DayBrush;
        /// <summary>
        /// 笔刷
        /// </summary>
        public SolidColorBrush DayBrush
        {
            get
            {
                return m_DayBrush;
            }
            set
            {
                this.m_DayBrush = value;
                this.OnPropertyChanged("DayBrush");
            }
        }

        public DayRecord(int key)
        {
            // Key is the 1-based day slot given by the month row; DTime and ClassesID stay at
            // their defaults until set.
            this.Key = key;
        }
    }
}
