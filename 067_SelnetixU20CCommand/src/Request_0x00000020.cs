/*
 * Builds the 0x20 request body: ToBytes passes the first parameter to WriteByteArrayV2. ToBody is
 * empty, so nothing is parsed here.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x20
namespace Selnetix.U20C.Command
{
    class Request_0x00000020 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x20; }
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
            // paramDatas[0] must hold a byte[]; any other type throws InvalidCastException.
            byte[] sn = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, sn);
        }
    }
}
