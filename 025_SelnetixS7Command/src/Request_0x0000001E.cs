using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x1E (Msg0x0000001EHandler): the speed mode (a TimeCheckMode value) and the seconds,
    /// one byte each, as Response_0x0000001E reads them.
    /// </summary>
    class Request_0x0000001E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1E; }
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
