/*
 * Serializes request 94 (0x5E) with a body that holds only the SDID from paramDatas[0], narrowed
 * to byte; no time values are read from paramDatas.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5E 四段式信号灯继段时间
    /// </summary>
    class Request_0x0000005E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 94; }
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
            // Only index 0 is read, so an empty list throws and any extra entries are ignored.
            SDIDType sdid = (SDIDType)paramDatas[0];
            
            BaseParseUtility.WriteObject(stream, (byte)sdid);//SDID
         
            
        }
    }
}
