/*
 * Request 0x47 (MsgID 71) serializes a list of OpenDoorTimeoutInfo64 entries one after another
 * with WriteClassV2, in list order and with no count in front.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 设置开门超时报警
    /// </summary>
    class Request_0x00000047 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 71; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // An empty list produces an empty payload. A parameter of another type yields null
            // from as, and ForEach then throws NullReferenceException.
            var list = paramDatas[0] as List<OpenDoorTimeoutInfo64>;
            list.ForEach(x => stream.WriteClassV2(x));
        }

        #endregion
    }
}
