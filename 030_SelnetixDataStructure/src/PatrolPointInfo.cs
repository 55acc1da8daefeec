/*
 * Describes one patrol point, made up of a door identity, a place name and four timing values, as
 * a bindable object that can be written to and read back from a byte buffer. Write emits the
 * fields in a fixed order and Read consumes them in that same order, treating the last two as
 * optional.
 */
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class PatrolPointInfo:BaseNotifyPropertyChanged,IStructSerializable
    {
        /// <summary>
        /// 巡视点门GUID
        /// </summary>
        public IdentityGUID DoorGUID { get; set; }

        private string m_Name;
        /// <summary>
        /// 地点名称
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

        private int m_IntervalTime;
        /// <summary>
        /// 间隔时间
        /// </summary>
        public int IntervalTime
        {
            get { return m_IntervalTime; }
            set
            {
                m_IntervalTime = value;
                OnPropertyChanged("IntervalTime");
            }
        }


        private int m_ErrorTime;
        /// <summary>
        /// 误差时间
        /// </summary>
        public int ErrorTime
        {
            get { return m_ErrorTime; }
            set
            {
                m_ErrorTime = value;
                OnPropertyChanged("ErrorTime");
            }
        }

        private int m_LeaveTime;
        /// <summary>
        /// 离开误差时间
        /// </summary>
        public int LeaveTime
        {
            get { return m_LeaveTime; }
            set
            {
                m_LeaveTime = value;
                OnPropertyChanged("LeaveTime");
            }
        }

        private int m_BelateTime;
        /// <summary>
        /// 迟到误差时间
        /// </summary>
        public int BelateTime
        {
            get { return m_BelateTime; }
            set
            {
                m_BelateTime = value;
                OnPropertyChanged("BelateTime");
            }
        }


        #region IStructSerializable 成员
        /// <summary>
        /// Reads DoorGUID, Name, IntervalTime and ErrorTime unconditionally, moving offSet past
        /// each one.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            DoorGUID = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            IntervalTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ErrorTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // LeaveTime and BelateTime are read only when the buffer has bytes beyond ErrorTime. A
            // buffer that ends right after ErrorTime still loads, leaving both at 0.
            if (buffer.Length > offSet)
            {
                LeaveTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
                BelateTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            }
        }

        /// <summary>
        /// Always writes all six fields, including the two Read treats as optional, so output from
        /// here always carries LeaveTime and BelateTime.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteClass(ms, DoorGUID, true);
            BaseParseUtility.WriteObject(ms, Name);
            BaseParseUtility.WriteObject(ms, IntervalTime);
            BaseParseUtility.WriteObject(ms, ErrorTime);
            BaseParseUtility.WriteObject(ms, LeaveTime);
            BaseParseUtility.WriteObject(ms, BelateTime);
            return ms.ToArray();
        }
        #endregion
    }
}
