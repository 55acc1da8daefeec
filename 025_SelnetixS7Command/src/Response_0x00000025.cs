/*
 * Turns the whole 0x25 response body into one int and appends it to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 允许常开时段
    /// </summary>
    class Response_0x00000025 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x25; }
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
                // The decode starts at index 0 of the array and ignores offSet, so the number must
                // make up the entire body on its own.
                string str = System.Text.Encoding.ASCII.GetString(bodyByteArray);
                // Blank text or text that int.TryParse rejects adds 0. For example, "15" adds 15,
                // while "1A" or a whitespace body adds 0. Any exception caught below also adds 0.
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
