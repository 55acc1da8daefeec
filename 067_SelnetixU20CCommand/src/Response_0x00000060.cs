/*
 * Declares the 0x60 response with no body: ToBody adds nothing to paramDatas and leaves offSet
 * unchanged, and ToBytes writes nothing.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x60
namespace Selnetix.U20C.Command
{
    class Response_0x00000060 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x60; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
