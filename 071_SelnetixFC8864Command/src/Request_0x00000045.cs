/*
 * Request 0x45 (MsgID 69) copies the bytes of a List<byte> parameter into an array and writes them
 * through WriteByteArrayV2.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000045 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 69; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // ToArray copies the list, so later changes to the caller's list do not affect what
            // was written. A value that is not a List<byte> gives null and throws at ToArray.
            var datas = paramDatas[0] as List<byte>;
            stream.WriteByteArrayV2(datas.ToArray());
        }

        #endregion
    }
}
