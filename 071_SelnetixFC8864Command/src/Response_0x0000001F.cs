/*
 * Reads one byte from the body of response 0x101F and appends a bool to paramDatas. ToBytes writes
 * nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000001F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x101F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Only exactly 1 gives true. Every other byte value, including 2 or 255, gives false.
            bool result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1;
            
            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
