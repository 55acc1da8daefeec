/*
 * Parses response 0x24: an SDID byte, a six-character card number, a 32-bit serial number, a
 * holiday function and a result byte. It appends the five values to paramDatas for callers that
 * read them by index.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000024 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x24; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte sdid = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            uint serialNo = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            // The holiday byte is cast to HolidayFuncType without a range check, so an unknown
            // value arrives as an undefined enum member rather than an error.
            HolidayFuncType holidayFunc = (HolidayFuncType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(sdid);
            paramDatas.Add(cardNo);
            paramDatas.Add(serialNo);
            paramDatas.Add(holidayFunc);
            paramDatas.Add(result);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
