/*
 * Reads the 0x32 response by decoding the full body as ASCII, starting at index 0 rather than at
 * offSet, and appends a single int to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    ///  OS-S7 删除个人信息卡
    /// </summary>
    class Response_0x00000032 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x32; }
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
                // int.TryParse accepts a leading sign, so "-5" adds -5. Blank text, text it
                // rejects such as "5x", and any caught exception all add 0.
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
