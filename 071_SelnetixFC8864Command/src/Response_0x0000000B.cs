/*
 * Reads one byte from the body of response 0x100B and appends a bool to paramDatas. ToBytes is
 * empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000000B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x100B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte param1 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Only the exact value 1 counts as true. For example, 0 and 2 both become false.
            paramDatas.Add(param1==1);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
