/*
 * Decodes the 0x3F response by reading one control-code byte at offSet. It is appended as a boxed
 * byte, so callers must unbox it as byte, not int.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x3F
namespace Selnetix.U20C.Command
{
    class Response_0x0000003F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x3F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte ret = 0;
            ret = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);//控制码
            paramDatas.Add(ret);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
