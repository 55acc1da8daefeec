/*
 * Reads one 32-bit unsigned value from the body of response 0x104D with ReadUInt32Rev and appends
 * it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000004D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x104D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // This is the whole payload. Nothing is read after it, so whatever offSet holds
            // afterwards is all the caller gets.
            uint onCardNum = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(onCardNum);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
