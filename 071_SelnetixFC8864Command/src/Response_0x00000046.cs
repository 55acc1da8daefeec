/*
 * Expands eight bytes from the body of response 0x1046 into a list of 64 bits. Each bit becomes a
 * byte of 0 or 1, and the list is appended to paramDatas as one element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000046 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1046; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<byte> weeks = new List<byte>();
            // Exactly eight bytes are read, so the list always ends up with 64 entries, eight per
            // byte.
            byte[] weekByte = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 8);
            foreach (var week in weekByte)
            {
                // Convert.ToString with base 2 drops leading zeros. For example, 5 gives "101",
                // three characters, not eight, so it is padded to eight.
                string binaryStr = Convert.ToString(week, 2).PadLeft(8, '0');
                // The bits come out most significant first. Byte 0x80 adds 1 then seven 0s, and
                // byte 0x01 adds seven 0s then 1.
                for (int i = 0; i < binaryStr.Length; i++)
                {
                    // Subtracting '0' turns the characters '0' and '1' into the numbers 0 and 1.
                    weeks.Add((byte) (binaryStr[i] - '0'));
                }
            }
            paramDatas.Add(weeks);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
