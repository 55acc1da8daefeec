/*
 * Parses response 0x23: an SDID byte, a six-character ASCII card number, a serial number, a
 * holiday function byte and a result byte. All five are then appended to paramDatas in that order.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000023 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x23; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte sdid = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            // Here the serial number is read with ReadUInt32ASCII, while response 0x24 reads the
            // same position with ReadUInt32. The two bodies otherwise match field for field.
            uint serialNo = BaseParseUtility.ReadUInt32ASCII(bodyByteArray, ref offSet);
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
