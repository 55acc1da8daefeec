/*
 * Request 0x57 (MsgID 87) writes a byte from the first parameter, then each TimeIntervalInfoV2
 * from the second parameter through WriteClassV2, with no count in front.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    //开门组时段使用的最多上限个数 87发送
    class Request_0x00000057 : IMsgAnalyze
    {

        public int MsgID { get { return 0x57; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Both parameters are needed, in this order: a boxed byte, then a
            // List<TimeIntervalInfoV2>.
            byte doorCount = (byte)paramDatas[0];
            var infos = paramDatas[1] as List<TimeIntervalInfoV2>;
            // The byte is written before the entries, so with an empty list the payload is that
            // single byte.
            stream.WriteByte(doorCount);
            for (int i = 0; i < infos.Count; i++)
            {
                stream.WriteClassV2(infos[i]);
            }
        }
    }
}
