/*
 * Builds the 0x38 request body: ToBytes writes paramDatas[0] as a byte array through
 * WriteByteArrayV2. ToBody parses nothing.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x38
namespace Selnetix.U20C.Command
{
    class Request_0x00000038 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x38; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The cast requires a byte[], and an empty list throws ArgumentOutOfRangeException.
            byte[] sn = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, sn);
        }
    }
}
