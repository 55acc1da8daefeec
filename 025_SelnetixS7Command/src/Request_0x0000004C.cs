using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x4C (Msg0x0000004CHandler): the holiday date as the ASCII "MMdd" Response_0x0000004C
    /// reads; 0x4D deletes a date sent the same way.
    /// </summary>
    class Request_0x0000004C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public virtual int MsgID
        {
            get { return 0x4C; }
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
            DateTime date = (DateTime)paramDatas[0];
            BaseParseUtility.WriteObject(stream, FormatConvertHelper.ConvertToByteArray(date, DateTimeType.MD));
        }
        #endregion
    }
}
