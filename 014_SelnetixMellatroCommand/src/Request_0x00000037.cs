/*
 * Request with message code 0x37 that carries no body: ToBytes ignores paramDatas and writes no
 * bytes, and ToBody neither reads the array nor advances offSet.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x37写入电子屏广告
    /// </summary>
    class Request_0x00000037 : IMsgAnalyze
    {
        public int MsgID
        {
            // 0x37 is 55 in decimal.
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
            
        }


    }
}
