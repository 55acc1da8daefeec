/*
 * Describes a card group keyed by a group type and a group number, plus the card numbers in it,
 * with a byte encoding for each direction. Write emits type, number, card count and then each
 * card; Read takes them back in the same order, using the count to size the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BLMutilCardOpenDoorInfoByAB : IStructSerializable
    {
        /// <summary>
        /// The list is created up front because Read appends to it instead of building a new one.
        /// </summary>
        public BLMutilCardOpenDoorInfoByAB()
        {
            CardNoList = new List<uint>();
        }

        public int GroupType
        {
            get;
            set;
        }

        /// <summary>
        /// 组数(1-4)
        /// </summary>
        public int GroupNum
        {
            get;
            set;
        }

        public List<uint> CardNoList
        {
            get;
            set;
        }

        /// <summary>
        /// Layout: GroupType, GroupNum, card count, then one entry per card in list order; unlike
        /// the plain multi-card record there is no mode byte.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();

            BaseParseUtility.WriteObject(memory, GroupType);
            BaseParseUtility.WriteObject(memory, GroupNum);
            BaseParseUtility.WriteObject(memory, CardNoList.Count);
            for (int iLoop = 0; iLoop < CardNoList.Count; iLoop++)
            {
                BaseParseUtility.WriteObject(memory, CardNoList[iLoop]);
            }
            return memory.ToArray();
        }

        /// <summary>
        /// Consumes exactly what Write produced and leaves offSet just past the last card.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            GroupType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            GroupNum = BaseParseUtility.ReadInt32(buffer, ref offSet);

            int num = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Each card number is appended to the existing list, so a reused instance keeps
            // whatever it already held.
            for (int iLoop = 0; iLoop < num; iLoop++)
            {
                CardNoList.Add(BaseParseUtility.ReadUInt32(buffer, ref offSet));
            }
        }
    }
}
