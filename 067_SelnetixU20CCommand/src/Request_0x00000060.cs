/*
 * Declares the 0x60 request with an empty body: ToBytes writes nothing and ToBody parses nothing,
 * so only MsgID and MsgType identify it.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x60
namespace Selnetix.U20C.Command
{
    class Request_0x00000060 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x60; }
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
        }
    }
}
