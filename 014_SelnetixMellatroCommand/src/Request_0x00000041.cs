/*
 * Writes request 0x41's two-byte body: the SDID followed by a group index. Both are taken from
 * paramDatas as enums and narrowed to bytes.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000041 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x41; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex grpNo = (GroupIndex)paramDatas[1];
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // The SDID byte always precedes the group byte, the same order as the leading fields
            // of request 0x44.
            BaseParseUtility.WriteObject(stream, (byte)grpNo);
        }
        #endregion
    }
}
