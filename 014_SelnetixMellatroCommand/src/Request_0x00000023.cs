/*
 * Writes request 0x23's two-byte body: the SDID from paramDatas[0], then the card user type from
 * paramDatas[1], each enum narrowed to a byte.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000023 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x23; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            CardUserType cardType = (CardUserType)paramDatas[1];
            // The casts to byte keep only the low eight bits, so both enum values must fit in
            // 0–255 to reach the stream intact.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)cardType);
        }
        #endregion
    }
}
