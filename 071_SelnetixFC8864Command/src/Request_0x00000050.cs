/*
 * Request 0x50 (MsgID 80) sends no payload; ToBody and ToBytes do nothing with their arguments.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    //获取有效卡信息 80发送  
    class Request_0x00000050 : IMsgAnalyze
    {

        public int MsgID { get { return 0x50; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// The body is empty, so paramDatas may be empty too.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
