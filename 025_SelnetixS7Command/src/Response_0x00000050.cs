/*
 * Reads one 6-wide ASCII field from the 0x50 response and appends the resulting string to
 * paramDatas as the only item. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    ///  OS-S7 校验系统密码
    /// </summary>
    class Response_0x00000050 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x50; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // No trimming or parsing is applied here; the string is added exactly as ReadASCII
            // returns it.
            string result =BaseParseUtility.ReadASCII(bodyByteArray,ref offSet,6);

            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
