/*
 * Base record for one time interval, with begin and end spans, an order and a weekday number.
 * Setters signal begin and end changes, and two reset methods restore different default ranges.
 */
using System;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 时间段记录
    /// </summary>
    public class BaseTimeIntervalRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public int DayOfWeek { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        private TimeSpan m_BeginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan BeginTime
        {
            get
            {
                return this.m_BeginTime;
            }
            set
            {
                this.m_BeginTime = value;
                this.OnPropertyChanged("BeginTime");
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        private TimeSpan m_EndTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public TimeSpan EndTime
        {
            get
            {
                return this.m_EndTime;
            }
            set
            {
                this.m_EndTime = value;
                this.OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName
        {
            get
            {
                // Order is shown one higher, so Order 0 is formatted into the localized pattern as
                // group 1.
                return string.Format(LanguageManager.GetString(CommKey.Comm_Key3269), (this.Order + 1));
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clears the range to zero length, with both ends at midnight.
            this.BeginTime = TimeSpan.Zero;
            this.EndTime = TimeSpan.Zero;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void ResetV2()
        {
            // Sets the range to cover the whole day, from 00:00:00 to 23:59:59.
            this.BeginTime = TimeSpan.Zero;
            this.EndTime = new TimeSpan(23, 59, 59);
        }
    }
}
