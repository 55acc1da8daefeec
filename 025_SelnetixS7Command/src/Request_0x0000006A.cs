using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x6A (Msg0x0000006AHandler): S7CommInfo.Content as the 32 bytes Response_0x0000006A
    /// reads (ReadASCIIV2), written as 0x20 writes a name.
    /// </summary>
    class Request_0x0000006A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x6A; }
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
            Request_0x00000020.WriteASCIIV2(stream, (string)paramDatas[0], 32);
        }
        #endregion
    }
}
