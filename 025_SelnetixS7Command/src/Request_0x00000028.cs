using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x28 (Msg0x00000028Handler): the number of the card to delete, written as 0x20 writes a
    /// card number (the 10 ASCII characters Response_0x00000028 reads after its result byte).
    /// </summary>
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

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            string cardNo = (string)paramDatas[0];
            BaseParseUtility.WriteObjectASCII(stream, cardNo.PadLeft(10, '0'));
        }
        #endregion
    }
}
