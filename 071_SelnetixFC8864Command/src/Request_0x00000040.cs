/*
 * Writes request 0x40 (MsgID 64) as a run of ushort values from the first parameter, each passed
 * in list order to WriteObjectRev with no count in front.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000040 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 64; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A parameter that is not a List<ushort> makes the as cast return null, and ForEach
            // then throws NullReferenceException; an empty list writes nothing.
            var trehiches = paramDatas[0] as List<ushort>;
            trehiches.ForEach(x =>
            {
                stream.WriteObjectRev(x);
            });
        }

        #endregion
    }
}
