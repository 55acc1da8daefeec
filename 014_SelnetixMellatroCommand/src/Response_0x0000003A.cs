/*
 * Reads the body of response 0x3A as a single integer device count and appends it to paramDatas.
 * Its ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询部级设备数.
    /// </summary>
    class Response_0x0000003A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x3A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int deviceCount = 0;
            // Five ASCII characters are read through the ref offset. Text that is not a number
            // leaves deviceCount at 0 instead of throwing; for example, "00007" gives 7.
            string str = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 5);
            int.TryParse(str, out deviceCount);

            paramDatas.Add(deviceCount);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
