/*
 * Reads three single bytes from the body of response 0x1044: a time value, a FirstCardMode1 and an
 * index. It appends them to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000044 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1044; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The three reads share offSet and must stay in this order. The mode is the second
            // byte and the index the third.
            byte frstInputTime = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            FirstCardMode1 firstCardMode1 = (FirstCardMode1) BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte index = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Callers pick values by position: 0 is the raw time byte, 1 the enum and 2 the raw
            // index byte.
            paramDatas.Add(frstInputTime);
            paramDatas.Add(firstCardMode1);
            paramDatas.Add(index);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
