/*
 * Reads one byte from the body of response 0x1009, casts it to SaveRecordMode, and appends that
 * value to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000009 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // A C# cast to an enum does not check the value. A byte with no named SaveRecordMode
            // member is still stored as a number.
            SaveRecordMode saveRecordMode = (SaveRecordMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(saveRecordMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
