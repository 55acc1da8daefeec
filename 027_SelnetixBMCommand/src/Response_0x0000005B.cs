/*
 * Decodes the response body into one AllCardOpenDoorInfo and appends it to paramDatas. ToBytes
 * writes nothing, so the class only decodes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000005B : IMsgAnalyze
    {
        public int MsgID { get { return 4187; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The structure is read starting at offSet, and offSet is moved past it, so the caller
            // sees the position after the whole structure.
            AllCardOpenDoorInfo allCardOpenDoorInfo = BaseParseUtility.ReadClassV2<AllCardOpenDoorInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(allCardOpenDoorInfo);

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
