/*
 * Converts a record-handle response in both directions. ToBody reads exactly six RecordHandleInfo
 * structures in sequence, and ToBytes writes a list of them back to a stream with WriteClassV2.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000083 : IMsgAnalyze
    {
        public int MsgID { get { return 4227; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<RecordHandleInfo> recordHandleInfos = new List<RecordHandleInfo>();

            // The count is fixed at 6; no value in the body gives the number of structures.
            for (int i = 0; i < 6; i++)
            {
                RecordHandleInfo recordHandleInfo = BaseParseUtility.ReadClassV2<RecordHandleInfo>(bodyByteArray, ref offSet);
                recordHandleInfos.Add(recordHandleInfo);
            }

            paramDatas.Add(recordHandleInfos);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
            // ToBytes expects paramDatas[0] to be a List<RecordHandleInfo>; with any other type
            // the as cast gives null and the ForEach call throws NullReferenceException. Elements
            // are written in list order, so the list from ToBody writes the six structures in the
            // order they were read.
            List<RecordHandleInfo> recordHandleInfos = paramDatas[0] as List<RecordHandleInfo>;
            recordHandleInfos.ForEach(recordHandleInfo => BaseParseUtility.WriteClassV2<RecordHandleInfo>(stream, recordHandleInfo));
        }
    }
}
