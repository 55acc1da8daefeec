/*
 * Holds one holiday entry (name, start and end moments, remark, yearly-loop flag, no-open-door
 * flag and a mode number) and turns it into a byte array and back. Write appends the seven fields
 * to a memory stream in a fixed order, and Read consumes them from a shared buffer in that same
 * order, moving the caller's offset forward. Any field added to one method must be added to the
 * other at the same position, or every later field and any record read after it will be
 * misaligned.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 节假日
    /// </summary>
    [Serializable]
    public class BLHoliday : IStructSerializable
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 是否按年循环
        /// </summary>
        public bool UseLoop { get; set; }
        /// <summary>
        /// 是否要禁止开门
        /// </summary>
        public bool IsProhibitOpenDoor { get; set; }

        /// <summary>
        /// Carried through serialization as a 32-bit integer, the last field both written and read;
        /// no range is checked here.
        /// </summary>
        public int HolidayMode { set; get; }

        /// <summary>
        /// Field order here is the wire layout: Name, StartTime, EndTime, Remark, UseLoop,
        /// IsProhibitOpenDoor, HolidayMode.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();
            BaseParseUtility.WriteObject(memory, Name);
            BaseParseUtility.WriteObject(memory, StartTime);
            BaseParseUtility.WriteObject(memory, EndTime);
            BaseParseUtility.WriteObject(memory, Remark);
            BaseParseUtility.WriteObject(memory, UseLoop);
            BaseParseUtility.WriteObject(memory, IsProhibitOpenDoor);
            BaseParseUtility.WriteObject(memory, HolidayMode);
            return memory.ToArray();
        }

        /// <summary>
        /// Starts at offSet and leaves it just past this record, so a caller can read several
        /// records back to back from one buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            StartTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);
            UseLoop = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            IsProhibitOpenDoor = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            HolidayMode = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }
    }
}
