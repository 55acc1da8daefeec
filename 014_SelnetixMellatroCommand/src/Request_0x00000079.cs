/*
 * Request with message code 121 (0x79) and no payload: ToBytes ignores paramDatas and leaves the
 * stream as it was, and ToBody does nothing.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读控制器硬件版本 0x79
    /// </summary>
    class Request_0x00000079 : IMsgAnalyze
    {
        public int MsgID
        {
            // Decimal 121 matches the 0x79 in the class name.
            get { return 121; }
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
