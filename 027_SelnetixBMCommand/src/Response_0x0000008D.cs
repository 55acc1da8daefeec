/*
 * Decodes the response body as one MutilCardOpenDoorInfoByABBM through ReadClassV2 and appends it
 * as the only entry in paramDatas. ToBytes writes nothing, so the class only parses.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000008D : IMsgAnalyze
    {
        public int MsgID { get { return 4237; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 leaves offSet just past the structure, so any data after it in the body
            // can still be read from that position.
            MutilCardOpenDoorInfoByABBM mutilCardOpenDoorInfoByABBM = BaseParseUtility.ReadClassV2<MutilCardOpenDoorInfoByABBM>(bodyByteArray, ref offSet);

            paramDatas.Add(mutilCardOpenDoorInfoByABBM);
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
