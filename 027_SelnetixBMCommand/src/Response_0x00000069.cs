/*
 * Reads two 16-bit unsigned values with ReadUInt16Rev, timeIntervalBit and then tatalCount, and
 * appends them to paramDatas in the same order; ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000069 : IMsgAnalyze
    {
        public int MsgID { get { return 4201; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The fields are taken one after the other from offSet, so swapping these two reads
            // would swap which value a caller finds at paramDatas[0] and paramDatas[1].
            ushort timeIntervalBit = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            ushort tatalCount = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            paramDatas.Add(timeIntervalBit);
            paramDatas.Add(tatalCount);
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
