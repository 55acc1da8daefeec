/*
 * Writes request 0x2E's body: the SDID byte from paramDatas[0], followed by a fixed six-byte
 * constant; no card number is taken from the caller.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x0000002E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x2E; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // The six bytes are the same on every call. Only paramDatas[0] is read, so any further
            // entries are ignored.
            BaseParseUtility.WriteObject(stream, new byte[6] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36 });  // 卡号大于4位; 
        }
        #endregion
    }
}
