/*
 * Builds the 0x32 request body from the byte array in paramDatas[0] alone. Its reply,
 * Response_0x00000032, comes back as a U20CParamInfo.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x32
namespace Selnetix.U20C.Command
{
    class Request_0x00000032 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x32; }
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
            // The cast needs a byte[]; any other element type throws InvalidCastException.
            byte[] Seed = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, Seed);//Seed
        }
    }
}
