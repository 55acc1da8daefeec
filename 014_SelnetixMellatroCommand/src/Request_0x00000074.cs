/*
 * Serializes request 116 (0x74), whose body is just the SDID from paramDatas[0] narrowed to byte;
 * ToBody leaves bodyByteArray and offSet untouched.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x74  得到重刷数据
    /// </summary>
    class Request_0x00000074 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 116; }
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
            // This is the only required entry; a list that is empty, or whose first value cannot
            // be unboxed to SDIDType, throws.
            SDIDType sdid = (SDIDType)paramDatas[0];
            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
    }
}
