/*
 * Serializes request 93 (0x5D), whose body is only the SDID read from paramDatas[0] and narrowed
 * to byte; ToBody does nothing.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5D 临时搭乘蜂鸣输出
    /// </summary>
    class Request_0x0000005D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 93; }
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
            // Entries after the first are ignored, and an empty list throws before any write.
            SDIDType sdid = (SDIDType)paramDatas[0];

            BaseParseUtility.WriteObject(stream, (byte)sdid);//SDID
        }
    }
}
