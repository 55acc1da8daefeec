/*
 * Request with message code 0x36 that sends no parameters: ToBytes ignores paramDatas and writes
 * nothing, and ToBody leaves bodyByteArray and offSet untouched.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x36读取指定位置广告
    /// </summary>
    class Request_0x00000036 : IMsgAnalyze
    {
        public int MsgID
        {
            // Hex literal, 54 in decimal.
            get { return 0x36; }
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
