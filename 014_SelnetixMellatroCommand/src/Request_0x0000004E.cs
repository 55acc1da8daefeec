/*
 * Serializes request 78 (0x4E), which carries only the SDID: paramDatas[0] is cast to SDIDType and
 * written after narrowing to byte.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x4E 清除节假日设置
    /// </summary>
    class Request_0x0000004E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 78; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Later list entries are ignored, and an empty list throws.
            SDIDType sdid = (SDIDType)paramDatas[0];

            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
    }
}
