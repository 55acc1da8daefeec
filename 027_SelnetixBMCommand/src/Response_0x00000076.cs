/*
 * Reads one 32-bit unsigned time-interval number and appends it to paramDatas as the only entry;
 * ToBytes writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000076 : IMsgAnalyze
    {
        public int MsgID { get { return 4214; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The value is boxed as UInt32, so callers reading paramDatas[0] must unbox it as
            // UInt32 before converting it to any other numeric type.
            UInt32 timeIntervalNumber = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);

            paramDatas.Add(timeIntervalNumber);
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
