/*
 * Reads a 16-bit total and then a fixed grid of TimeIntervalInfoV2 records, and appends the total
 * and the flat record list to paramDatas.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000075 : IMsgAnalyze
    {
        public int MsgID { get { return 4213; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<TimeIntervalInfoV2> timeIntervalInfos = new List<TimeIntervalInfoV2>();

            // totalCount is only passed on to paramDatas; it does not control how many records are
            // read.
            ushort totalCount = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);

            // The nested loops always read 7 × 8 = 56 records. Record k of the flat list (counting
            // from 0) belongs to num = k / 8 + 1 and group = k % 8 + 1; for example, k = 10 is num
            // 2, group 3.
            for (int num = 1; num <= 7; ++num)
            {
                for (int group = 1; group <= 8; ++group)
                {
                    TimeIntervalInfoV2 timeIntervalInfo = BaseParseUtility.ReadClassV2<TimeIntervalInfoV2>(bodyByteArray, ref offSet);

                    timeIntervalInfos.Add(timeIntervalInfo);
                }
            }
            paramDatas.Add(totalCount);
            paramDatas.Add(timeIntervalInfos);
            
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
