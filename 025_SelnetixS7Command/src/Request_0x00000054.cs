using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x54 (Msg0x00000054Handler): open-door seconds, open-door mode, alarm seconds, param,
    /// door state monitor, Wiegand type and language, one byte each, as Response_0x00000054 reads
    /// them; the door state monitor as the ASCII '1' (on) or '0' that reader tests for '1'.
    /// </summary>
    class Request_0x00000054 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x54; }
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
            bool doorStateMonitor = (bool)paramDatas[4];
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[0]));
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[1]));
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[2]));
            BaseParseUtility.WriteObject(stream, (byte)paramDatas[3]);
            BaseParseUtility.WriteObject(stream, Convert.ToByte(doorStateMonitor ? '1' : '0'));
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[5]));
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[6]));
        }
        #endregion
    }
}
