/*
 * Reads two bytes from the body of response 0x1031: a TimeCheckMode and a raw timeout byte. It
 * appends them to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000031 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1031; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The mode byte comes first. Swapping the two reads would swap the fields, because
            // both consume the shared offSet in turn.
            TimeCheckMode timeCheckMode = (TimeCheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The timeout stays a raw byte from 0 to 255, with no scaling applied.
            byte timeout = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(timeCheckMode);
            paramDatas.Add(timeout);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
