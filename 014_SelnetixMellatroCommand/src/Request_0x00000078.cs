/*
 * Request with message code 120 (0x78) and no payload: ToBytes writes nothing, and ToBody neither
 * reads bodyByteArray nor moves offSet.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读控制器硬件版本 0x78
    /// </summary>
    class Request_0x00000078 : IMsgAnalyze
    {
        public int MsgID
        {
            // Decimal 120 is the 0x78 in the class name.
            get { return 120; }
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
