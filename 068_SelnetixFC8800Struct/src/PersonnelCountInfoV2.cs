/*
 * Converts ten unsigned 32-bit counters to and from bytes: the overall limit, four door limits, a
 * total count, then four door counts. Write emits them with the Rev writer, and Read takes them
 * back with ReadUInt32Rev in the same order, so 40 bytes are consumed. The layout matches
 * PersonnelCountInfo for its first 20 bytes only. The inserted TotalCount pushes every door count
 * 4 bytes later, so the two classes cannot parse each other's data.
 */
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 人数统计库存信息V2
    /// </summary>
    public class PersonnelCountInfoV2 : IStructSerializable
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
        /// 总人数
        /// </summary>
        public uint TotalCount { get; set; }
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
            BaseParseUtility.WriteObjectRev(ms, TotalCountUpperLimit);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit1);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit2);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit3);
            BaseParseUtility.WriteObjectRev(ms, DoorUpperLimit4);
            // TotalCount goes between the limits and the door counts, at byte offset 20. Moving it
            // would shift DoorCount1..4 for any reader that expects this layout.
            BaseParseUtility.WriteObjectRev(ms, TotalCount);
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
            // The read order must mirror Write exactly, because the fields are positional with no
            // tags or lengths.
            TotalCountUpperLimit = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit1 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit2 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit3 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorUpperLimit4 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            // This fifth-to-sixth transition is where V2 differs from the first version.
            // DoorCount1 is read from byte offset 24, not 20.
            TotalCount = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount1 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount2 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount3 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            DoorCount4 = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
        }
    }
}
