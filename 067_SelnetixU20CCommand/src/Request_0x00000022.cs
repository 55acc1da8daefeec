/*
 * Builds the 0x22 request body by writing the byte array from paramDatas[0] with WriteByteArrayV2.
 * Response_0x00000022 shares this MsgID and decodes the reply side.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x22
namespace Selnetix.U20C.Command
{
    class Request_0x00000022 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x22; }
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
            byte[] seed = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, seed);
        }
    }
}
