/*
 * Request 0x28 has the same one-byte body as 0x27, 0x31 and 0x42: the SDID from paramDatas[0],
 * narrowed to a byte and written to the stream.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000028 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x28; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            // The cast happens before the write, so if it throws the stream gets nothing.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
        }
        #endregion
    }
}
