/*
 * Holds one route line of a patrol plan: its ID, start and end times as TimeSpan values, duration,
 * cycle and repetition counts, plus display strings and a selection flag for binding. Read and
 * Write share a fixed field order in which EndTime comes last and is optional on read. Name and
 * IsChecked are not part of that layout. PatrolPlan stores lists of these objects through its own
 * list encoding.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class PatrolRouteLinePlan:BaseNotifyPropertyChanged,IStructSerializable
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int RouteLineID { get; set; }
        private string m_Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private TimeSpan m_StartTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                OnPropertyChanged("StartTime");
                // StartTimeDes is computed from StartTime, so its change is raised here as well
                // for bound views.
                OnPropertyChanged("StartTimeDes");
            }
        }

        /// <summary>
        /// 开始时间显示用
        /// </summary>
        public string StartTimeDes
        {
            // Uses TimeSpan's default text form: 8 h 30 min gives 08:30:00, and 1 day 2 h gives
            // 1.02:00:00.
            get { return StartTime.ToString(); }
        }

        private TimeSpan m_EndTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public TimeSpan EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                OnPropertyChanged("EndTime");
                OnPropertyChanged("EndTimeDes");
            }
        }

        /// <summary>
        /// 结束时间显示用
        /// </summary>
        public string EndTimeDes
        {
            get { return EndTime.ToString(); }
        }

        private int m_TimeConsuming;
        /// <summary>
        /// 整条巡视路线时间
        /// </summary>
        public int TimeConsuming
        {
            get { return m_TimeConsuming; }
            set
            {
                m_TimeConsuming = value;
                OnPropertyChanged("TimeConsuming");
                // Also raises EndTimeDes, so a bound end-time display is refreshed whenever the
                // duration changes.
                OnPropertyChanged("EndTimeDes");
            }
        }

        private int m_LoopTime;
        /// <summary>
        /// 巡视周期
        /// </summary>
        public int LoopTime
        {
            get { return m_LoopTime; }
            set
            {
                m_LoopTime = value;
                OnPropertyChanged("LoopTime");
                OnPropertyChanged("EndTimeDes");
            }
        }

        private int m_LoopNum;
        /// <summary>
        /// 例行次数
        /// </summary>
        public int LoopNum
        {
            get { return m_LoopNum; }
            set
            {
                m_LoopNum = value;
                OnPropertyChanged("LoopNum");
            }
        }


        private bool m_IsChecked;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        #region IStructSerializable 成员
        /// <summary>
        /// Consumes RouteLineID, StartTime, TimeConsuming, LoopTime and LoopNum in Write's order,
        /// advancing offSet past each.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            RouteLineID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            StartTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            TimeConsuming = BaseParseUtility.ReadInt32(buffer, ref offSet);
            LoopTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            LoopNum = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // EndTime is read only if bytes remain in the buffer; a buffer ending after LoopNum
            // loads with EndTime left at TimeSpan.Zero.
            if (buffer.Length > offSet)
            {
                EndTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            }
        }

        /// <summary>
        /// Writes EndTime last, in the position Read treats as optional; Name and IsChecked are not
        /// written.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, RouteLineID);
            BaseParseUtility.WriteObject(ms, StartTime);
            BaseParseUtility.WriteObject(ms, TimeConsuming);
            BaseParseUtility.WriteObject(ms, LoopTime);
            BaseParseUtility.WriteObject(ms, LoopNum);
            BaseParseUtility.WriteObject(ms, EndTime);
            return ms.ToArray();
        }
        #endregion
    }
}
