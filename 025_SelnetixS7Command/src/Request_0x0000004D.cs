using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x4D (Msg0x0000004DHandler): the holiday date to delete, as the ASCII "MMdd" the
    /// holiday replies (0x4C, 0x4E) read.
    /// </summary>
    class Request_0x0000004D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x4D; }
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
