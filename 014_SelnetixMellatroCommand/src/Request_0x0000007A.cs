/*
 * Request with message code 122 (0x7A) whose ToBody and ToBytes are both empty, so it adds nothing
 * to the stream and leaves offSet unchanged.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读控制器硬件版本 0x7A 更多的信息
    /// </summary>
    class Request_0x0000007A : IMsgAnalyze
    {
        public int MsgID
        {
            // Decimal 122 is 0x7A.
            get { return 122; }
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
