/*
 * Turns the body of response 0x38 into one integer device count and adds it to paramDatas. ToBytes
 * writes nothing, so this class only reads.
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
            int deviceCount = 0;            
            // Takes five ASCII characters through the ref offset. If TryParse cannot read a
            // number, deviceCount becomes 0; for example, "00012" gives 12.
            string str = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 5);
            int.TryParse(str, out deviceCount);

            paramDatas.Add(deviceCount);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
