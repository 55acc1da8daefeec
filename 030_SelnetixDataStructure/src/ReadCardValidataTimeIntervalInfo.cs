/*
 * Describes one card-reader verification window with an order number, start and end time, a week
 * value and a mode, and its byte encoding. Write appends the five fields in order and Read
 * consumes them in that same order from a shared buffer while advancing the caller's offset, so
 * the two must stay in step.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 读卡器验证时间段
    /// </summary>
    [Serializable]
    public class ReadCardValidataTimeIntervalInfo : IStructSerializable
    {
        /// <summary>
        /// Order, StartTime, EndTime and Week are the same four fields as the other time-window
        /// records, and the bytes are laid out the same way up to Week.
        /// </summary>
        public int Order { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public int Week { get; set; }

        /// <summary>
        /// 时间段模式（0：关闭 1：打卡 2：验证卡）
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// Mode comes last, after Week, so this layout is the four-field window layout plus one
        /// trailing integer.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();
            BaseParseUtility.WriteObject(memory, Order);
            BaseParseUtility.WriteObject<TimeSpan>(memory, StartTime);
            BaseParseUtility.WriteObject<TimeSpan>(memory, EndTime);
            BaseParseUtility.WriteObject(memory, Week);
            BaseParseUtility.WriteObject(memory, Mode);
            return memory.ToArray();
        }

        /// <summary>
        /// Consumes all five fields, including the trailing Mode, and leaves offSet past them.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Order = BaseParseUtility.ReadInt32(buffer, ref offSet);
            StartTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            Week = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Mode = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }
    }
}
