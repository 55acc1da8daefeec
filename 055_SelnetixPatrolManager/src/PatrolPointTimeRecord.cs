/*
 * Holds one graded checkpoint for display: who swiped, which checkpoint, when, and the result. The
 * constructor sets the raw values, while DTimeDes and ResultBrush are derived on each read. For
 * that reason the DTime and ResultType setters also raise notifications for those derived
 * properties.
 */
using System;
using System.Text;
using Selnetix.DataStructure;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 巡更 巡更点刷卡实体
    /// </summary>
    public class PatrolPointTimeRecord : Selnetix.Comm.BaseNotifyPropertyChanged
    {
        /// <summary>
        /// "-" stays when the constructor receives no usable name, as for a missed checkpoint.
        /// </summary>
        private string m_PatrolPersonnelName = "-";
        private string m_PatrolPointName;
        private DateTime m_DTime;
        private PatrolResultType m_ResultType;
        private string m_Result;

        public PatrolPointTimeRecord(string name, string pointName, DateTime dtime, PatrolResultType result, string signCardCause)
        {
            this.DTime = dtime;
            // Null, empty or whitespace-only names keep the "-" default.
            if (string.IsNullOrWhiteSpace(name) == false)
            { 
                this.PatrolPersonnelName = name;
            }
            this.PatrolPointName = pointName;
            this.ResultType = result;
            // The result text is the localized name of the result followed directly, with no
            // separator, by the sign-in cause, which is empty for the other results.
            this.Result = Selnetix.Language.LanguageManager.GetString(result) + signCardCause;
        }

        /// <summary>
        /// 巡更人员名称
        /// </summary>
        public string PatrolPersonnelName
        {
            get { return m_PatrolPersonnelName; }
            set { m_PatrolPersonnelName = value; OnPropertyChanged("PatrolPersonnelName"); }
        }
        /// <summary>
        /// 巡更点名称
        /// </summary>
        public string PatrolPointName
        {
            get { return m_PatrolPointName; }
            set { m_PatrolPointName = value; OnPropertyChanged("PatrolPointName"); }
        }
        /// <summary>
        /// 巡更打卡时间
        /// </summary>
        public DateTime DTime
        {
            get { return m_DTime; }
            set
            {
                m_DTime = value;
                OnPropertyChanged("DTime");
                // DTimeDes is computed from DTime, so bindings on it must be told to refresh too.
                OnPropertyChanged("DTimeDes");
            }
        }

        public string DTimeDes
        {
            get
            {
                // MinValue marks a checkpoint with no matching record, which is shown as "-".
                if (DTime != DateTime.MinValue)
                {
                    return DTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    return "-";
                }
            }
        }

        /// <summary>
        /// 结果
        /// </summary>
        public PatrolResultType ResultType
        {
            get { return m_ResultType; }
            // ResultBrush is derived from ResultType, so its listeners are notified together with
            // it.
            set { m_ResultType = value; OnPropertyChanged("ResultType"); OnPropertyChanged("ResultBrush"); }
        }
        public string Result
        {
            get { return m_Result; }
            set { m_Result = value; OnPropertyChanged("Result"); }
        }
 
        public System.Windows.Media.SolidColorBrush ResultBrush
        {
            get
            {
                // OK returns a shared stock brush, while the custom colours build a new brush on
                // each read; LeaveOut and any result not listed fall to the last branch.
                if (ResultType == PatrolResultType.OK)
                {
                    return System.Windows.Media.Brushes.Lime;
                }
                else if (ResultType == PatrolResultType.BeLate)
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 238, 28));//黄色
                }
                else if (ResultType == PatrolResultType.Advance)
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 122, 255));//蓝色
                }
                else if (ResultType == PatrolResultType.SignCard)
                {
                    return System.Windows.Media.Brushes.Pink;//粉色
                }
                else
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 76, 64));//红色
                }
            }
        }
    }
}
