/*
 * Represents a time period as a Begin and an End TimeSpan with change notification, and serializes
 * itself through IStructSerializable. Write puts Begin then End into a fresh MemoryStream and
 * returns its bytes. Read consumes them in the same order from a shared buffer and advances
 * offSet, so the caller can continue with the next value. F398CommDevice uses it for its
 * fill-light periods and for LowPowerTime.
 */
using Selnetix.Comm;
using System;
using System.IO;
using System.Linq;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F398表示的时间段类
    /// </summary>
    public class F398TimeInterval : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region MemberVariable

        /// <summary>
        /// 开始时间
        /// </summary>
        private TimeSpan m_Begin;

        /// <summary>
        /// 结束时间
        /// </summary>
        private TimeSpan m_End;

        #endregion

        public F398TimeInterval()
        {
        }

        /// <summary>
        /// Assigns through the properties, so each assignment raises its notification; End is not
        /// checked against Begin.
        /// </summary>
        public F398TimeInterval(TimeSpan begin, TimeSpan end)
        {
            this.Begin = begin;
            this.End = end;
        }

        #region Properties

        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan Begin
        {
            get
            {
                return m_Begin;
            }

            set
            {
                m_Begin = value;
                this.OnPropertyChanged("Begin");
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public TimeSpan End
        {
            get
            {
                return m_End;
            }

            set
            {
                m_End = value;
                this.OnPropertyChanged("End");
            }
        }

        #endregion

        #region IStructSerializable 成员

        /// <summary>
        /// 从byte数组中读取数据
        /// </summary>
        /// <param name="buffer">byte数组</param>
        /// <param name="offSet">起始位置</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Must stay in the same order as Write: Begin first, then End.
            this.Begin = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            this.End = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
        }

        /// <summary>
        /// 将数据序列化
        /// </summary>
        /// <returns>序列化的数据</returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.Begin);
            BaseParseUtility.WriteObject(stream, this.End);
            return stream.ToArray();
        }

        #endregion
    }
}
