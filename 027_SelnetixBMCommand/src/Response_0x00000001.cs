/*
 * Decodes the reply with ID 0x1001 by reading one fixed-width ASCII field from the body and adding
 * it to paramDatas as a single string. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 登陆授权应答
    /// 
    /// </summary>
    class Response_0x00000001 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x1001;
            }
        }



        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Exactly 16 bytes are read starting at offSet, whatever the text holds. offSet is
            // passed by reference, so the caller's position is shared with this read.
            string message = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 16);
            paramDatas.Add(message);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
