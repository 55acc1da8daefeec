/*
 * Reads one byte from the body of response 0x1013, casts it to ReadCardDataValidataMode, and
 * appends the value to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000013 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1013; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast does not check whether the byte names a defined member. An unknown byte is
            // kept as its numeric enum value.
            ReadCardDataValidataMode readCardDataValidataMode = (ReadCardDataValidataMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(readCardDataValidataMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
