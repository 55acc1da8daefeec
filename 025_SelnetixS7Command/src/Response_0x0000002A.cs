/*
 * Converts the complete 0x2A response body into one int appended to paramDatas. The body is
 * decoded as ASCII from index 0, and offSet is not used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    ///  OS-S7 删除常开时段  
    /// </summary>
    class Response_0x0000002A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x2A; }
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
                // Text that is blank or fails int.TryParse adds 0, as does any caught exception.
                // For example, a body of "3" adds 3, while "x3" adds 0.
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
