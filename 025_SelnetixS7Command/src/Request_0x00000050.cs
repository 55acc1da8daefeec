using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x50 (Msg0x00000050Handler): the serial number, written as StateInfo writes it, then
    /// the new password, the 6 ASCII characters Response_0x00000050 reads.
    /// </summary>
    class Request_0x00000050 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x50; }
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
            BaseParseUtility.WriteObjectASCII(stream, (string)paramDatas[0]);
            BaseParseUtility.WriteObjectASCII(stream, (string)paramDatas[1]);
        }
        #endregion
    }
}
