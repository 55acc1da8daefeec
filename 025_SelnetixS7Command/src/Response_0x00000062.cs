/*
 * Reads one StateInfo from the 0x62 response with ReadClassV2, starting at the shared offSet, and
 * appends it to paramDatas as the sole item. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7, 校验设备运行状态
    /// </summary>
    class Response_0x00000062 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x62; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The layout of StateInfo on the wire is decided by ReadClassV2 and the type itself,
            // not by this method.
            StateInfo result = BaseParseUtility.ReadClassV2<StateInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
