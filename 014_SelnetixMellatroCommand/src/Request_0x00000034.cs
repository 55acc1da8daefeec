/*
 * Writes request 0x34's body: an SDID byte followed by a start date and an end date. Each date is
 * converted by FormatConvertHelper into a byte array in the YMD layout.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000034 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x34; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            // Both dates are converted before anything is written, so a bad cast on paramDatas[1]
            // or [2] leaves the stream untouched.
            byte[] bStartDT = FormatConvertHelper.ConvertToByteArray((DateTime)paramDatas[1], DateTimeType.YMD);
            byte[] bEndDT = FormatConvertHelper.ConvertToByteArray((DateTime)paramDatas[2], DateTimeType.YMD);
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, bStartDT);
            BaseParseUtility.WriteObject(stream, bEndDT);
        }
        #endregion
    }
}
