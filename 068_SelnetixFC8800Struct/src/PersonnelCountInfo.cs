/*
 * Converts nine unsigned 32-bit counters to and from bytes: the overall upper limit, four per-door
 * upper limits, then four per-door counts. Write appends each value with the Rev writer, and Read
 * takes them back with ReadUInt32Rev in the same sequence, so offSet moves past 36 bytes. No field
 * carries a tag or length, so the two methods must list the fields in identical order. A change to
 * one list without the other makes every later value read from the wrong bytes.
 */
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 人数统计库存信息
    /// </summary>
    public class PersonnelCountInfo : IStructSerializable
    {
        /// <summary>
        /// 总数量上限
        /// </summary>
        public uint TotalCountUpperLimit { get; set; }

        /// <summary>
        /// 1门数量上限
        /// </summary>
        public uint DoorUpperLimit1 { get; set; }

        /// <summary>
        /// 2门数量上限
        /// </summary>
        public uint DoorUpperLimit2 { get; set; }

        /// <summary>
        /// 3门数量上限
        /// </summary>
        public uint DoorUpperLimit3 { get; set; }

        /// <summary>
        /// 4门数量上限
        /// </summary>
        public uint DoorUpperLimit4 { get; set; }

        /// <summary>
        /// 1门人数
        /// </summary>
        public uint DoorCount1 { get; set; }

        /// <summary>
        /// 2门人数
        /// </summary>
        public uint DoorCount2 { get; set; }

        /// <summary>
        /// 3门人数
        /// </summary>
        public uint DoorCount3 { get; set; }

        /// <summary>
        /// 4门人数
        /// </summary>
        public uint DoorCount4 { get; set; }

        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // All four limits come before any of the counts, so DoorCount1 starts 20 bytes in.
            BaseParseUtility.WriteObjectRev(ms, TotalCountUpperLimit);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit1);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit2);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit3);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit4);
            // There is no total count here, unlike the V2 layout, where an extra value sits
            // between the limits and the door counts.
            BaseParseUtility.WriteObjectRev(ms, DoorCount1);
            BaseParseUtility.WriteObjectRev(ms, DoorCount2);
            BaseParseUtility.WriteObjectRev(ms, DoorCount3);
            BaseParseUtility.WriteObjectRev(ms, DoorCount4);
            return ms.ToArray();
        }

        /// <summary>
        /// 把字节数组反序列化为对应的结构体对象，不足的字节数据要报错
        /// </summary>
        /// <param name="buffer">需要反序列化的数据</param><param name="offSet">开始进行反序列化的偏移量</param>
        /// <returns>
        /// 反序列化后对应的对象
        /// </returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Each read advances offSet by the width of a UInt32. A buffer shorter than the 36
            // bytes needed fails partway, with the earlier properties already overwritten.
            TotalCountUpperLimit = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit1 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit2 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit3 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit4 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount1 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount2 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount3 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount4 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
        }
    }
}
