/*
 * Decodes a count followed by that many HolidayInfo records, and appends the count and the list of
 * records to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000006B : IMsgAnalyze
    {
        public int MsgID { get { return 4203; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<HolidayInfo> holidayInfos = new List<HolidayInfo>();
            UInt32 tatalCount = 0;
            // A count of 0 skips the loop and still adds an empty list. A count of 2 reads two
            // records back to back, each starting where the previous ReadClassV2 call left offSet.
            tatalCount = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            
            for (int i = 0; i < tatalCount; i++)
            {
                HolidayInfo holidayInfo = BaseParseUtility.ReadClassV2<HolidayInfo>(bodyByteArray, ref offSet);
                holidayInfos.Add(holidayInfo);
            }
            // paramDatas gets the count first and then the list, so index 0 is a UInt32 and index
            // 1 is a List<HolidayInfo>.
            paramDatas.Add(tatalCount);
            paramDatas.Add(holidayInfos);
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
