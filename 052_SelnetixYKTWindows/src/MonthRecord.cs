/*
 * Models one month of a holiday calendar as a bindable row holding the month, a checkbox state and
 * a fixed list of day records, which DayDic indexes by each day's holiday time.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 一个月的记录
    /// </summary>
    public class MonthRecord : BaseNotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime DTime
        {
            get { return m_DTime; }
            set { m_DTime = value; OnPropertyChanged("DTime"); OnPropertyChanged("DTimeDes"); }
        }
        /// <summary>
        /// 日期描述
        /// </summary>
        public string DTimeDes
        {
            get
            {
                // Only year and month are shown, so the day and time parts of DTime do not appear.
                return DTime.ToString("yyyy-MM");
            }
        }
        /// <summary>
        /// 天记录
        /// </summary>
        public List<DayRecordV2> Days
        {
            get { return m_Days; }
            set { m_Days = value; OnPropertyChanged("Days"); }
        }
        /// <summary>
        /// 天记录字典
        /// </summary>
        public Dictionary<HolidayTime, DayRecordV2> DayDic
        {
            get
            {
                if (Days != null && Days.Count > 0)
                {
                    // A new dictionary is built on every read, so edits to it do not reach Days;
                    // when two days share a DTime the first in the list is kept and later ones are
                    // skipped.
                    Dictionary<HolidayTime, DayRecordV2> m_DayDic = new Dictionary<HolidayTime, DayRecordV2>();
                    Days.ForEach(c =>
                    {
                        if (!m_DayDic.ContainsKey(c.DTime))
                        {
                            m_DayDic.Add(c.DTime, c);
                        }
                    });
                    return m_DayDic;
                }
                // Null, not an empty dictionary, when there are no days.
                return null;
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        /// <summary>
        /// 时间
        /// </summary>
        private DateTime m_DTime;
        /// <summary>
        /// 天记录
        /// </summary>
        private List<DayRecordV2> m_Days;
        #endregion

        #region ctor
        /// <summary>
        /// 月间表
        /// </summary>
        public MonthRecord()
        {
            m_Days = new List<DayRecordV2>();
            // There are always 31 day records keyed 1 to 31 whatever the length of the month, so
            // shorter months carry keys past their last day.
            for (int i = 1; i <= 31; i++)
            {
                m_Days.Add(new DayRecordV2(i));
            }
        }
        #endregion
    }
}
