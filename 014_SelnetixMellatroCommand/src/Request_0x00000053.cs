/*
 * Serializes request 83 (0x53) as the SDID followed by three flags: isEnable, isConstantRed and
 * isConstantGreen. They are read from paramDatas[1] to paramDatas[3] and written through
 * WriteBoolean.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x53 设置自定义信号灯使能标志.仅3A功能表标志为TRUE时有用
    /// </summary>
    class Request_0x00000053 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 83; }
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
            SDIDType sdid = (SDIDType)paramDatas[0];
            // All four entries must be present with these types. A non-bool at indices 1–3 throws
            // before any byte is written.
            bool isEnable = (bool)paramDatas[1];
            bool isConstantRed = (bool)paramDatas[2];
            bool isConstantGreen = (bool)paramDatas[3];
 
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteBoolean(stream, isEnable);
            BaseParseUtility.WriteBoolean(stream, isConstantRed);
            BaseParseUtility.WriteBoolean(stream, isConstantGreen);
            
        }


    }
}
