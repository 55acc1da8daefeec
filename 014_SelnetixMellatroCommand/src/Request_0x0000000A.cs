/*
 * Request with message code 10 (0x0A) and an empty payload: ToBytes leaves the stream untouched,
 * and ToBody reads nothing, so offSet stays where the caller left it.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读控制器硬件版本 0x0A
    /// </summary>
    class Request_0x0000000A : IMsgAnalyze
    {
        public int MsgID
        {
            // Decimal 10 is the 0x0A in the class name.
            get { return 10; }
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
