/*
 * Builds the 0x36 request body: ToBytes writes the byte array held in paramDatas[0] through
 * WriteByteArrayV2. ToBody is left empty.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x36
namespace Selnetix.U20C.Command
{
    class Request_0x00000036 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x36; }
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
            // An empty list throws ArgumentOutOfRangeException, and a non-byte[] element throws
            // InvalidCastException.
            byte[] seed = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, seed);//Seed
        }
    }
}
