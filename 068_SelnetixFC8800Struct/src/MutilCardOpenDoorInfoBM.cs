/*
 * Converts a multi-card open-door group to and from bytes: group number, count, mode, then exactly
 * eight 9-byte card numbers. Write works out the count from the nonzero cards. Read uses the
 * stored count to zero every card slot past it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 多卡开门组
    /// </summary>
    public class MutilCardOpenDoorInfoBM : IStructSerializable
    {
        public MutilCardOpenDoorInfoBM()
        {
            // Eight zero slots are created because Read always expects eight cards, and Write
            // writes every list entry, zeros included.
            CardNoList = new List<ulong>();
            for(int index = 0;index < 8; index++)
            {
                CardNoList.Add(0);
            }
        }

        /// <summary>
        /// 组号
        /// </summary>
        public byte GroupNum { get; set; }

        /// <summary>
        /// 用卡数量
        /// </summary>
        public byte CardCount { get; set; }

        /// <summary>
        /// 模式
        /// </summary>
        public MutilCardMode Mode { get; set; }

        /// <summary>
        /// 卡号(9Byte)
        /// </summary>
        public List<ulong> CardNoList{ get; set; }

        /// <summary>
        /// 将结构转换为字节
        /// </summary>
        /// <returns>字节</returns>
        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteByte(GroupNum);
            // The count byte is the number of nonzero cards, so zeros anywhere in the list are not
            // counted, and the CardCount property is not used here.
            ms.WriteByte((byte)CardNoList.Count(cc => cc != 0));
            ms.WriteByte((byte)Mode);
            // Each card goes out as its decimal string through CardNoToByteArrayBM; a zero entry
            // still takes one full slot.
            CardNoList.ForEach(cc => {
                FormatConvertHelper.CardNoToByteArrayBM(ms, cc.ToString());
            });
            return ms.ToArray();
        }

        /// <summary>
        /// 读取字节转成此结构
        /// </summary>
        /// <param name="buffer">字节</param>
        /// <param name="offSet">偏移量</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            CardNoList = new List<ulong>();
            GroupNum = BaseParseUtility.ReadByte(buffer, ref offSet);
            CardCount = BaseParseUtility.ReadByte(buffer, ref offSet);
            Mode = (MutilCardMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            // Eight 9-byte cards are always read, whatever the count byte says.
            for (int i = 0; i < 8; i++)
            {
                string card = FormatConvertHelper.ByteArrayToCardNoBM(buffer, ref offSet, 9);
                CardNoList.Add(ulong.Parse(card));
            }

            //随机码处理
            for (int i = CardCount; i < 8; i++)
            {
                // Slots from CardCount up to 7 are set to 0. Example: CardCount 3 keeps cards 0–2
                // and clears 3–7; a count of 8 or more clears none.
                CardNoList[i] = 0;
            }
        }
    }
}
