/*
 * Describes a multi-card open-door group: a group number, a mode and a list of card numbers, with
 * a byte encoding for each direction. Write puts the group number and the card count ahead of a
 * one-byte mode, then each card; Read reads in that exact order and uses the count to know how
 * many cards follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BLMutilCardOpenDoorInfo : IStructSerializable
    {
        /// <summary>
        /// The list is created here because Read only appends to it and never allocates one.
        /// </summary>
        public BLMutilCardOpenDoorInfo()
        {
            CardNoList = new List<uint>();
        }

        /// <summary>
        /// 组数(1-4)
        /// </summary>
        public int GroupNum
        {
            get;
            set;
        }

        /// <summary>
        /// 模式
        /// </summary>
        public int Mode
        {
            get;
            set;
        }

        public List<uint> CardNoList
        {
            get;
            set;
        }

        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();

            BaseParseUtility.WriteObject(memory, GroupNum);
            // The count precedes the mode and the cards so Read knows how many card entries to
            // consume.
            BaseParseUtility.WriteObject(memory, CardNoList.Count);

            // Mode goes out as a single byte, so only values from 0 to 255 round-trip; Read widens
            // that byte back to int.
            BaseParseUtility.WriteObject(memory, (byte)Mode);

            for (int iLoop = 0; iLoop < CardNoList.Count; iLoop++)
            {
                BaseParseUtility.WriteObject(memory, CardNoList[iLoop]);
            }
            return memory.ToArray();
        }

        /// <summary>
        /// Reads GroupNum, card count, one-byte Mode, then that many unsigned card numbers,
        /// advancing offSet past all of them.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            GroupNum = BaseParseUtility.ReadInt32(buffer, ref offSet);
            int num = BaseParseUtility.ReadInt32(buffer, ref offSet);

            Mode = BaseParseUtility.ReadByte(buffer, ref offSet);
             
            // Cards are appended, so reading into an instance whose list already holds entries
            // keeps the old ones ahead of the new ones; a count of zero leaves the list untouched.
            for (int iLoop = 0; iLoop < num; iLoop++)
            {
                CardNoList.Add(BaseParseUtility.ReadUInt32(buffer, ref offSet));
            }
        }
    }
}
