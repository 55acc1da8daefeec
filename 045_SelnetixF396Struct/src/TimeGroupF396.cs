/*
 * Holds a weekly time-group setting as seven string lists, one per weekday, and moves it between a
 * byte buffer and a TimeGroups object. Read and Write walk the days in the fixed order Sunday
 * through Saturday. Each day is stored as a count followed by that many strings, so both methods
 * must keep the same day order for a written buffer to read back correctly. The two Create
 * overloads convert to and from TimeGroups by handing over the same list objects rather than
 * copies.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.F396.Struct
{
    public class TimeGroupF396 : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// Every list starts empty and non-null, so Read can append at once and Write can take
        /// Count without a null check.
        /// </summary>
        public TimeGroupF396()
        {
            // 星期天
            this.Sun = new List<string>();
            // 星期一
            this.Mon = new List<string>();
            // 星期二
            this.Tue = new List<string>();
            // 星期三
            this.Wed = new List<string>();
            // 星期四
            this.Thu = new List<string>();
            // 星期五
            this.Fri = new List<string>();
            // 星期六
            this.Sat = new List<string>();
        }
        // 星期天

        public List<string> Sun { get; set; }
        // 星期一

        public List<string> Mon { get; set; }
        // 星期二

        public List<string> Tue { get; set; }
        // 星期三

        public List<string> Wed { get; set; }
        // 星期四

        public List<string> Thu { get; set; }
        // 星期五

        public List<string> Fri { get; set; }
        // 星期六

        public List<string> Sat { get; set; }

        /// <summary>
        /// Appends to the existing lists and never clears them, so calling Read twice on one
        /// instance, or after Create, adds the decoded strings after whatever is already there.
        /// offSet advances past everything consumed, leaving it at the first byte after Saturday's
        /// strings for the caller's next field.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // A count of zero or below skips the loop and leaves that day unchanged; for example a
            // buffer holding 2, "a", "b", 0 fills Sun with two entries and Mon with none.
            int Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Sun.Add(str);
            }

            // The offset now sits right after Sunday's last string, so Monday's count is read from
            // there, and each following day repeats the same step.
            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Mon.Add(str);
            }

            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Tue.Add(str);
            }

            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Wed.Add(str);
            }

            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Thu.Add(str);
            }

            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Fri.Add(str);
            }

            Count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < Count; i++)
            {
                string str = BaseParseUtility.ReadString(buffer, ref offSet);
                this.Sat.Add(str);
            }
        }

        /// <summary>
        /// Builds the bytes in a MemoryStream and returns its contents via ToArray. A null day
        /// list, which Create can bring in, makes the Count access throw.
        /// </summary>
        public byte[] Write()
        {
            var ms = new System.IO.MemoryStream();

            // Writing the element count before the items lets Read know how many strings follow;
            // an empty Sun writes only the count 0 for that day.
            BaseParseUtility.WriteObject(ms, this.Sun.Count);
            for (int i = 0; i < this.Sun.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Sun[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Mon.Count);
            for (int i = 0; i < this.Mon.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Mon[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Tue.Count);
            for (int i = 0; i < this.Tue.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Tue[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Wed.Count);
            for (int i = 0; i < this.Wed.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Wed[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Thu.Count);
            for (int i = 0; i < this.Thu.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Thu[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Fri.Count);
            for (int i = 0; i < this.Fri.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Fri[i]);
            }
            //----------------------
            BaseParseUtility.WriteObject(ms, this.Sat.Count);
            for (int i = 0; i < this.Sat.Count; i++)
            {
                BaseParseUtility.WriteObject(ms, this.Sat[i]);
            }
            //----------------------
            return ms.ToArray();
        }


        // 转换类数据
        public static TimeGroupF396 Create(TimeGroups timeGroups)
        {
            // Assigns the source's list references directly, so the empty lists made by the
            // constructor are dropped, and later edits through either object show up in the other.
            var m_TimeGroupF396 = new TimeGroupF396();
            m_TimeGroupF396.Sun = timeGroups.sun;
            m_TimeGroupF396.Mon = timeGroups.mon;
            m_TimeGroupF396.Tue = timeGroups.tue;
            m_TimeGroupF396.Wed = timeGroups.wed;
            m_TimeGroupF396.Thu = timeGroups.thu;
            m_TimeGroupF396.Fri = timeGroups.fri;
            m_TimeGroupF396.Sat = timeGroups.sat;
            return m_TimeGroupF396;
        }
        /// <summary>
        /// The same sharing applies in reverse: the returned TimeGroups points at this object's
        /// lists, so the mapping is by reference in both directions.
        /// </summary>
        public static TimeGroups Create(TimeGroupF396 m_TimeGroupF396)
        {
            var timeGroups = new TimeGroups();
            timeGroups.sun = m_TimeGroupF396.Sun;
            timeGroups.mon = m_TimeGroupF396.Mon;
            timeGroups.tue = m_TimeGroupF396.Tue;
            timeGroups.wed = m_TimeGroupF396.Wed;
            timeGroups.thu = m_TimeGroupF396.Thu;
            timeGroups.fri = m_TimeGroupF396.Fri;
            timeGroups.sat = m_TimeGroupF396.Sat;
            return timeGroups;
        }
    }
}
