/*
 * Builds the 0x30 request body: ToBytes writes paramDatas[0] as a byte array through
 * WriteByteArrayV2. ToBody does nothing for this request.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x30
namespace Selnetix.U20C.Command
{
    class Request_0x00000030 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x30; }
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
