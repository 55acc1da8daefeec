/*
 * Describes one open-door time window (an order number, start and end time of day, and a week
 * value) and its byte encoding. Write and Read walk the four fields in the same order, so both
 * must change together to keep older and newer data aligned.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BLOpenDoorTimeInterval : IStructSerializable
    {
        /// <summary>
        /// 顺序(1,2)
        /// </summary>
        public int Order
        {
            get;
            set;
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public TimeSpan EndTime
        {
            get;
            set;
        }

        /// <summary>
        /// 星期
        /// </summary>
        public int Week
        {
            get;
            set;
        }

        /// <summary>
        /// Writes Order, StartTime, EndTime and Week; the two times go through the generic TimeSpan
        /// overload rather than a dedicated one.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();
            BaseParseUtility.WriteObject(memory, Order);
            // StartTime and EndTime are plain TimeSpan values; nothing here checks that start
            // comes before end.
            BaseParseUtility.WriteObject<TimeSpan>(memory, StartTime);
            BaseParseUtility.WriteObject<TimeSpan>(memory, EndTime);
            BaseParseUtility.WriteObject(memory, Week);
            return memory.ToArray();
        }

        /// <summary>
        /// Reads the four fields back in write order, so on return offSet points at whatever
        /// follows this window in the buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Order = BaseParseUtility.ReadInt32(buffer, ref offSet);
            StartTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            Week = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }
    }
}
