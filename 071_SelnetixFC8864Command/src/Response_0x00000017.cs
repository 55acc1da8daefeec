/*
 * Reads one byte from the body of response 0x1017, casts it to ReadCardType, and appends the value
 * to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000017 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1017; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // An enum cast in C# never throws on unknown values. A byte outside the named
            // ReadCardType members passes through as a number.
            ReadCardType readCardType = (ReadCardType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(readCardType);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
