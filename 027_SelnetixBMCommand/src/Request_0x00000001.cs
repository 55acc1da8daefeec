/*
 * Describes a request message with ID 1 and type Request, but both its decoding and encoding
 * methods are empty. It adds nothing to paramDatas and writes nothing to the stream.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 登陆授权（注册）命令。
    /// </summary>
    class Request_0x00000001 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 1;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        } 
    }
}
