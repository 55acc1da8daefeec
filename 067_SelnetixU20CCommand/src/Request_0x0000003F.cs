/*
 * Builds the 0x3F request body as a single byte. The control code in paramDatas[0] goes straight
 * to the stream, without BaseParseUtility.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x3F
namespace Selnetix.U20C.Command
{
    class Request_0x0000003F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x3F; }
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
            // The unboxing cast needs a boxed byte; passing an int throws InvalidCastException.
            byte code = (byte)paramDatas[0];
            stream.WriteByte(code);//控制码->赋值
        }
    }
}
