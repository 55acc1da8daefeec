/*
 * Describes one leave or early-leave entry within a day: its position, its type and an amount of
 * time. It serializes to binary in the fixed order Index, Type, Time, and Read and Write must keep
 * that same order.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 请假单早退类型
    /// </summary>
    public class AskForLeaveDetailed : IStructSerializable
    {
        /// <summary>
        /// 在某一天的请假类型的位置
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public AskForLeaveType Type { get; set; }

        /// <summary>
        /// 请假单请假或早退时间
        /// </summary>
        public double Time { get; set; }

        #region 系列化操作

        /// <summary>
        /// 反系列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Index = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // The type is read as a 32-bit integer and cast to AskForLeaveType, so it depends on
            // Write's encoding of the enum matching ReadInt32.
            this.Type = (AskForLeaveType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Time = BaseParseUtility.ReadObject<double>(buffer, ref offSet);
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // The write order Index, Type, Time mirrors Read; reordering either side would misread
            // every field that follows.
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.Index);
            BaseParseUtility.WriteObject(stream, this.Type);
            BaseParseUtility.WriteObject(stream, this.Time);
            return stream.ToArray();
        }

        #endregion
    }
}
