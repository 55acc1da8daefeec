/*
 * Serializes request 84 (0x54), whose body is only an OutputSignalType from paramDatas[0] narrowed
 * to byte; no SDID is sent.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x54 设置开关门信号为高或低电平有效
    /// </summary>
    class Request_0x00000054 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 84; }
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
            OutputSignalType ost = (OutputSignalType)paramDatas[0];
            
            // The enum's numeric value is the whole body, so renumbering OutputSignalType members
            // changes the bytes sent.
            BaseParseUtility.WriteObject(stream, (byte)ost);
        }


    }
}
