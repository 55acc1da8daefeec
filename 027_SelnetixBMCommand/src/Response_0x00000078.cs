/*
 * Decodes four consecutive 32-bit unsigned values into the properties of a new
 * AuthorizeCapacityInfo and appends that one object to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000078 : IMsgAnalyze
    {
        public int MsgID { get { return 4216; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            AuthorizeCapacityInfo authorizeCapacityInfo = new AuthorizeCapacityInfo();

            // The four reads must stay in this order, since each takes the next value at offSet:
            // first the sorted-area capacity, then its current count, then the non-sorted-area
            // capacity and its current count.
            UInt32 sortAreaCapacity = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            UInt32 sortAreaCurrentCount = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            UInt32 noSortAreaCapacity = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            UInt32 noSortAreaCurrentCount = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);

            // The values are copied unchanged and no check relates a count to its capacity, so a
            // capacity of 1000 with a count of 1200 is passed on exactly as read.
            authorizeCapacityInfo.SortAreaCapacity = sortAreaCapacity;
            authorizeCapacityInfo.SortAreaCurrentCount = sortAreaCurrentCount;
            authorizeCapacityInfo.NoSortAreaCapacity = noSortAreaCapacity;
            authorizeCapacityInfo.NoSortAreaCurrentCount = noSortAreaCurrentCount;

            paramDatas.Add(authorizeCapacityInfo);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {

        }
    }
}
