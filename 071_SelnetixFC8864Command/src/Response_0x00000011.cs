/*
 * Decodes three fields from the body of response 0x1011: a flag byte, a 16-bit count and a
 * CheckMode byte. It appends them to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000011 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1011; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Any non-zero byte counts as true, so both 1 and 255 give true.
            bool result = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) != 0;

            // The reads run in sequence on the shared offSet, so this value begins right after the
            // flag byte. Swapping any two reads would shift every field.
            ushort accountNum = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet); // 高低字节
            CheckMode accessMode = (CheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Callers pick values by position: index 0 is the flag, 1 the ushort and 2 the
            // CheckMode.
            paramDatas.Add(result);
            paramDatas.Add(accountNum);
            paramDatas.Add(accessMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
