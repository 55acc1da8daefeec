using Selnetix.Comm;
using System.Windows.Media;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 天记录
    /// </summary>
    public class DayRecordV2 : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 节假日ID
        /// </summary>
        public int HolidayID { get; set; }
        /// <summary>
        /// 日期主键
        /// </summary>
        public int Key { get; set; }
        /// <summary>
        /// 显示的画刷
        /// </summary>
        public SolidColorBrush DayBrush
        {
            get { return m_DayBrush; }
            set { m_DayBrush = value; OnPropertyChanged("DayBrush"); }
        }
        /// <summary>
        /// 日期
        /// </summary>
        public HolidayTime DTime { get; set; }

        /// <summary>
        /// 显示的画刷
        /// </summary>
        private SolidColorBrush m_DayBrush = Brushes.Black;
        /// <summary>
        /// 天记录
        /// </summary>
        /// <param name="key">主键</param>
        public DayRecordV2(int key)
        {
            // Key is the day of the month, from 1 to 31, as set by MonthRecord; DTime stays unset
            // here.
            Key = key;
        }
    }
}
