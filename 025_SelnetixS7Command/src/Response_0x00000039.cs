/*
 * Parses the 0x39 response by decoding the entire body as ASCII from index 0, ignoring offSet, and
 * appends one int to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    class Response_0x00000039 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x39; }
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
                // Numeric text such as "120" adds 120. Blank or non-numeric text, for example
                // "12a", adds 0, and so does any exception caught below.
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
