using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x53 (Msg0x00000053Handler, and Msg0x00000054Handler for the LCD and language): the
    /// parameter tag (an int or a ParamTag) and its value, one byte each, as Response_0x00000053
    /// reads them.
    /// </summary>
    class Request_0x00000053 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x53; }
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
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[0]));
            BaseParseUtility.WriteObject(stream, (byte)paramDatas[1]);
        }
        #endregion
    }
}
