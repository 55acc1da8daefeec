using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x1C (Msg0x0000001CHandler): the time to set, a DateTimeInfo, written as
    /// Response_0x0000001D reads the device's time (no length before it).
    /// </summary>
    class Request_0x0000001C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1C; }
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
            DateTimeInfo time = paramDatas[0] as DateTimeInfo;
            BaseParseUtility.WriteClass<DateTimeInfo>(stream, time, false);
        }
        #endregion
    }
}
