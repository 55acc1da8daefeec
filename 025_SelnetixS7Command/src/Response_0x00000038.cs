/*
 * Handles the 0x38 response by decoding the whole body array as ASCII, without consulting offSet,
 * and appending the parsed int to paramDatas as its only item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 删除个人信息
    /// </summary>
    class Response_0x00000038 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x38; }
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
                // The body must be an integer and nothing else. For example, "7" adds 7, but "7 8"
                // or an empty body adds 0, and an exception also ends with 0 being added.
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
