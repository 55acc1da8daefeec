/*
 * Writes request 0x38's body, which is only the DateTime in paramDatas[0], converted to a YMD byte
 * array by FormatConvertHelper.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Request_0x00000038 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x38; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) { }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // The value is unboxed as DateTime, so a DateTimeOffset or a date string in
            // paramDatas[0] throws InvalidCastException.
            byte[] bDT = FormatConvertHelper.ConvertToByteArray((DateTime)paramDatas[0], DateTimeType.YMD);
            BaseParseUtility.WriteObject(stream, bDT);
        }
        #endregion
    }
}
