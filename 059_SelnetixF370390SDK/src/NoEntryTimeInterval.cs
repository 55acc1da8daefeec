/*
 * Describes no-entry time windows in two layouts that convert into each other. NoEntryTimeInterval
 * is a plain list of seven windows, each serialized by TimeInterval as four bytes: start hour,
 * start minute, end hour, end minute. NoEntryTimeIntervalV2 puts a size and a time zone ID in
 * front of six such windows. Both Read methods fill as many entries as the Items list already
 * holds, so the list length must be set before reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.F370_390.SDK
{
    public class NoEntryTimeIntervalV2 : IStructSerializable
    {
        public const int COUNT = 6;
        public NoEntryTimeIntervalV2()
        {
            Items = new List<TimeInterval>();
            for (int i = 0; i < COUNT; i++)
            {
                // Each default window spans the whole day, 00:00 to 23:59.
                Items.Add(new TimeInterval(new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 0)));
            }
        }
        /// <summary>
        /// 数据长度
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 时间段ID
        /// 取值范围：0-2
        /// </summary>
        public int TimeZoneID { get; set; }

        /// <summary>
        /// 时间区间
        /// </summary>
        public List<TimeInterval> Items { get; set; }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, Size);
            BaseParseUtility.WriteObject(stream, TimeZoneID);
            // Windows are written only when at least six exist, and only the first six; a shorter
            // list produces just the two header integers.
            if (Items.Count >= COUNT)
            {
                for (int i = 0; i < COUNT; i++)
                {
                    stream.WriteByte((byte)Items[i].StartTime.Hours);
                    stream.WriteByte((byte)Items[i].StartTime.Minutes);
                    stream.WriteByte((byte)Items[i].EndTime.Hours);
                    stream.WriteByte((byte)Items[i].EndTime.Minutes);
                }
            }

            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            this.Size = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.TimeZoneID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Reads one window per existing item; after the constructor that is six, but a list
            // assigned from elsewhere may have another length.
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i] = BaseParseUtility.ReadClassV2<TimeInterval>(buffer, ref offSet);
            }
        }

        public NoEntryTimeInterval Convert()
        {
            NoEntryTimeInterval recordNoEntryTimeInterval = new NoEntryTimeInterval();
            // The list is shared, not copied, so edits through either object affect both, and the
            // result holds six windows rather than the seven its own constructor creates.
            recordNoEntryTimeInterval.Items = this.Items;
            return recordNoEntryTimeInterval;
        }
    }

    /// <summary>
    /// 禁刷卡时段
    /// </summary>
    public class NoEntryTimeInterval : IStructSerializable
    {
        public const int COUNT = 7;
        public NoEntryTimeInterval()
        {
            Items = new List<TimeInterval>();
            for (int i = 0; i < COUNT; i++)
            {
                Items.Add(new TimeInterval(new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 0)));
            }
        }

        /// <summary>
        /// 时间区间
        /// </summary>
        public List<TimeInterval> Items { get; set; }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Writes every item at four bytes each, so the default seven windows give 28 bytes.
            for (int i = 0; i < Items.Count; i++)
            {
                stream.WriteByte((byte)Items[i].StartTime.Hours);
                stream.WriteByte((byte)Items[i].StartTime.Minutes);
                stream.WriteByte((byte)Items[i].EndTime.Hours);
                stream.WriteByte((byte)Items[i].EndTime.Minutes);
            }
            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i] = BaseParseUtility.ReadClassV2<TimeInterval>(buffer, ref offSet);
            }
        }

        public NoEntryTimeIntervalV2 Convert(int index)
        {
            NoEntryTimeIntervalV2 recordNoEntryTimeInterval = new NoEntryTimeIntervalV2();
            // Items is shared by reference; Write on the result emits only the first six of the
            // seven windows.
            recordNoEntryTimeInterval.Size = 32;
            recordNoEntryTimeInterval.TimeZoneID = index;
            recordNoEntryTimeInterval.Items = this.Items;
            return recordNoEntryTimeInterval;
        }
    }

    /// <summary>
    /// 时间区段
    /// </summary>
    public class TimeInterval : IStructSerializable
    {
        public TimeInterval()
        {
        }

        public TimeInterval(TimeSpan startTime, TimeSpan endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Each window is four consecutive bytes; for example 8, 30, 17, 45 reads as 08:30 to
            // 17:45.
            byte[] timeSpanBytes = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            StartTime = new TimeSpan(timeSpanBytes[0], timeSpanBytes[1], 0);
            EndTime = new TimeSpan(timeSpanBytes[2], timeSpanBytes[3], 0);
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Only the hour and minute components are kept, so seconds and whole days are lost.
            stream.WriteByte((byte)StartTime.Hours);
            stream.WriteByte((byte)StartTime.Minutes);
            stream.WriteByte((byte)EndTime.Hours);
            stream.WriteByte((byte)EndTime.Minutes);
            return stream.ToArray();
        }
    }
}
