/*
 * Turns the response body into one GoOutDoorSwitchInfo read by ReadClassV2 and appends it to
 * paramDatas. ToBytes writes nothing, so the class only decodes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000056 : IMsgAnalyze
    {
        public int MsgID { get { return 4182; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 moves offSet past the structure, leaving it at the first unread byte for
            // any later reader, as the offSet note above describes.
            GoOutDoorSwitchInfo openSwitchInfo = BaseParseUtility.ReadClassV2<GoOutDoorSwitchInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(openSwitchInfo);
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
