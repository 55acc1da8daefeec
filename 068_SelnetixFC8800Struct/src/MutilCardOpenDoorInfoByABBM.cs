/*
 * Converts the three-byte header of an A/B group, made of group type, group number and card count,
 * to and from bytes. Mode is not part of the bytes.
 */
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// AB组卡结构
    /// </summary>
    public class MutilCardOpenDoorInfoByABBM:IStructSerializable
    {
        public MutilCardOpenDoorInfoByABBM()
        {
        }

        /// <summary>
        /// 组类型(A/B)
        /// </summary>
        public GroupType GroupType { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        public byte GroupNum { get; set; }

        /// <summary>
        /// 模式
        /// </summary>
        public MutilCardMode Mode { get; set; }

        /// <summary>
        /// 用卡数量
        /// </summary>
        public byte CardCount { get; set; }

        /// <summary>
        /// Writes the same three bytes, in the same order, that Read consumes.
        /// </summary>
        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteByte((byte)this.GroupType);
            ms.WriteByte(GroupNum);
            ms.WriteByte(CardCount);
            return ms.ToArray();
        }

        /// <summary>
        /// Each field takes one byte, so offSet advances by three.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.GroupType = (GroupType)BaseParseUtility.ReadByte(buffer, ref offSet);
            GroupNum = BaseParseUtility.ReadByte(buffer, ref offSet);
            CardCount = BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
