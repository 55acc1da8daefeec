/*
 * Builds the 0x37 request body as three fields in order: the byte array from paramDatas[0], the
 * uint from paramDatas[1] via WriteObjectRev, and a new 41-byte array.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x37
namespace Selnetix.U20C.Command
{
    class Request_0x00000037 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x37; }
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
            byte[] seed = (byte[])paramDatas[0];
            // The unboxing cast needs a boxed uint; a boxed int throws InvalidCastException.
            uint keyid = (uint)paramDatas[1];
            BaseParseUtility.WriteByteArrayV2(stream, seed);//Seed
            BaseParseUtility.WriteObjectRev(stream, keyid);//KeyID
            // C# fills a new byte[41] with zeros, so this field is always 41 zero bytes.
            BaseParseUtility.WriteByteArrayV2(stream, new byte[41]);
        }
    }
}
