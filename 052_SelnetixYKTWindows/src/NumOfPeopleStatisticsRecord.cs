/*
 * Holds one row of a headcount statistic: a personnel type label and its count, each setter
 * notifying the bound view.
 */
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 人数统计记录
    /// </summary>
    public class NumOfPeopleStatisticsRecord : BaseNotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// 人员类型
        /// </summary>
        public string PersonnelType
        {
            get { return m_PersonnelType; }
            set { m_PersonnelType = value; OnPropertyChanged("PersonnelType"); }
        }
        /// <summary>
        /// 数量统计
        /// </summary>
        public int Count
        {
            get { return m_Count; }
            // The count is stored as given; no range check is made, so a negative value is kept.
            set { m_Count = value; OnPropertyChanged("Count"); }
        }
        #endregion

        #region fields
        /// <summary>
        /// 人员类型
        /// </summary>
        private string m_PersonnelType;
        /// <summary>
        /// 数量统计
        /// </summary>
        private int m_Count;
        #endregion
    }
}
