/*
 * Converts an A/B group card record to and from bytes: group type, group number, a card count
 * byte, then that many 4-byte card numbers in reversed byte order. Mode is neither written nor
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// AB组卡结构
    /// </summary>
    public class MutilCardOpenDoorInfoByAB:IStructSerializable
    {
        public MutilCardOpenDoorInfoByAB()
        {
            CardNoList = new List<uint>();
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
        /// 卡号
        /// </summary>
        public List<uint> CardNoList { get; set; }

        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteByte((byte)this.GroupType);
            ms.WriteByte(GroupNum);
            // The count is cast to byte, so only its low 8 bits are kept; 256 cards would be
            // recorded as 0.
            ms.WriteByte((byte)CardNoList.Count);
            // Each uint card takes four bytes in reversed order, which matches ReadUInt32Rev in
            // Read.
            CardNoList.ForEach(cc => ms.WriteObjectRev(cc));
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            CardNoList = new List<uint>();
            this.GroupType = (GroupType)BaseParseUtility.ReadByte(buffer, ref offSet);
            GroupNum = BaseParseUtility.ReadByte(buffer, ref offSet);
            byte cardCount = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Exactly cardCount cards are read, so offSet ends right after the last card.
            for (int i = 0; i < cardCount; i++)
            {
                uint card = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
                CardNoList.Add(card);
            }
        }
    }
}
