/*
 * Builds request 0x21's body from seven positional parameters: an SDID byte, the card number as
 * ASCII, four ushort date-time parts written through the ASCII writer, and a holiday-function
 * byte.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x21; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Each paramDatas slot is unboxed by a direct cast. The caller must box exactly these
            // types, for example ushort and not int, or the cast throws InvalidCastException.
            SDIDType sdid = (SDIDType)paramDatas[0];
            string cardNo = (string)paramDatas[1];
            ushort nYear = (ushort)paramDatas[2];
            ushort nMonth = (ushort)paramDatas[3];
            ushort nDay = (ushort)paramDatas[4];
            ushort nHourMin = (ushort)paramDatas[5];
            HolidayFuncType holidayFunc = (HolidayFuncType)paramDatas[6];
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // Unlike requests 0x20 and 0x29, no zero padding is applied here; the card number is
            // written as passed.
            BaseParseUtility.WriteObjectASCII(stream,cardNo);
            BaseParseUtility.WriteObjectASCII(stream,nYear);
            BaseParseUtility.WriteObjectASCII(stream,nMonth);
            BaseParseUtility.WriteObjectASCII(stream, nDay);
            BaseParseUtility.WriteObjectASCII(stream, nHourMin);
            BaseParseUtility.WriteObject(stream,(byte)holidayFunc);
        }
        #endregion
    }
}
