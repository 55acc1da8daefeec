/*
 * Describes one numbered time window with start and end times and a week value, and its byte
 * encoding. Write appends Order, StartTime, EndTime and Week, and Read consumes them from a shared
 * buffer in the same order while advancing the caller's offset, so the two methods define one
 * layout together.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BLTimeIntervalInfo :IStructSerializable
    {
        /// <summary>
        /// 顺序(1,2,3,4)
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
        /// Same four-field layout as the open-door window record; the two types can only read each
        /// other's bytes while both keep that order.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();
            BaseParseUtility.WriteObject(memory, Order);
            BaseParseUtility.WriteObject<TimeSpan>(memory, StartTime);
            BaseParseUtility.WriteObject<TimeSpan>(memory ,EndTime);
            BaseParseUtility.WriteObject(memory, Week);
            return memory.ToArray();
        }

        /// <summary>
        /// Leaves offSet past Week, so callers can chain reads of several windows from one buffer.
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
