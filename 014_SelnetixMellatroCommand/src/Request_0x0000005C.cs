/*
 * Serializes request 92 (0x5C) as just the SDID and the GroupIndex from paramDatas[0] and
 * paramDatas[1], each narrowed to byte; ToBody is empty.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5C
    /// </summary>
    class Request_0x0000005C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92; }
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
            // Both entries are required. A missing index, or a value that cannot be unboxed to its
            // enum type, throws before any write.
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex gi = (GroupIndex)paramDatas[1];
           
            BaseParseUtility.WriteObject(stream, (byte)sdid);//SDID
            BaseParseUtility.WriteObject(stream, (byte)gi);//备用组
          
        }
    }
}
