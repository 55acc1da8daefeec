/*
 * Parses response 0x22's body: one SDID byte, a six-character ASCII card number and a 32-bit
 * serial number. It appends them to paramDatas as byte, string and uint, in that order.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000022 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x22; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The reads share offSet by reference, so their order fixes the field positions.
            // Values are added only after all three reads return.
            byte sdid = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            uint serialNo = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            paramDatas.Add(sdid);
            paramDatas.Add(cardNo);
            paramDatas.Add(serialNo);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
