/*
 * Reads one byte from the body of response 0x101B and appends a bool to paramDatas. ToBytes is
 * empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000001B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x101B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Unlike the responses that test for exactly 1, this one treats every non-zero byte as
            // true, so 2 gives true here.
            bool result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) != 0;

            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
