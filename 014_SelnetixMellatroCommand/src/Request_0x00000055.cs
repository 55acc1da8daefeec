/*
 * Serializes request 85 (0x55) as a TimeCheckMode narrowed to byte followed by a time byte; no
 * SDID is sent.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x55 设置限制搭乘模式和时间
    /// </summary>
    class Request_0x00000055 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 85; }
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
            TimeCheckMode tcm = (TimeCheckMode)paramDatas[0];
            // paramDatas[1] must be a boxed byte, because a boxed int throws InvalidCastException
            // at this unboxing cast. The time is therefore limited to 0–255.
            byte time = (byte)paramDatas[1];
            
            BaseParseUtility.WriteObject(stream, (byte)tcm);
            BaseParseUtility.WriteObject(stream, time);
        }
    }
}
