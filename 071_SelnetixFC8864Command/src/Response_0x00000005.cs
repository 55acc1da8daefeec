/*
 * Builds a "major.minor" string from the body of response 0x1005 and appends it to paramDatas.
 * Only a body of exactly four bytes produces digits, and any other length appends an empty string.
 * ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000005 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1005; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int int1, int2;
            string softVersion = string.Empty;
            // Indexes the array from 0 and never reads or moves offSet.
            if (bodyByteArray.Length == 4)
            {
                // Only the last decimal digit of each byte is kept. Bytes 1, 2, 0, 5 give "12" and
                // "05", which parse to 12 and 5, so the version is "12.5".
                int1 = int.Parse(string.Format("{0}{1}", bodyByteArray[0]%10, bodyByteArray[1]%10));
                int2 = int.Parse(string.Format("{0}{1}", bodyByteArray[2]%10, bodyByteArray[3]%10));
                softVersion = string.Format("{0}.{1}", int1, int2);
            }

            paramDatas.Add(softVersion);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
