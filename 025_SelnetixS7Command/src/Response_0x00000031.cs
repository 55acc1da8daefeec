/*
 * Parses the 0x31 response by decoding its entire body as ASCII from index 0, ignoring offSet, and
 * appends exactly one int to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    class Response_0x00000031 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x31; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            try
            {
                int num = 0;
                string str = System.Text.Encoding.ASCII.GetString(bodyByteArray);
                // Whitespace-only or non-numeric text adds 0, and so does any exception in the
                // try. For example, a body of "42" adds 42, while "4.2" adds 0.
                if (!string.IsNullOrWhiteSpace(str) && int.TryParse(str, out num))
                {
                    paramDatas.Add(num);
                }
                else
                {
                    paramDatas.Add(0);
                }
            }
            catch (Exception ex)
            {
                paramDatas.Add(0);
            }
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
