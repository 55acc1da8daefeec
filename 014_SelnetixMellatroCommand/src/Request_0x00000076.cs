/*
 * Serializes request 118 (0x76) as a single ReadInfoType value from paramDatas[0], narrowed to
 * byte; no SDID is sent.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x76 读最后读卡器状态
    /// </summary>
    class Request_0x00000076 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 118; }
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
            ReadInfoType rit = (ReadInfoType)paramDatas[0];
            // The enum's numeric value is the whole body, so renumbering ReadInfoType members
            // changes the bytes sent.
            BaseParseUtility.WriteObject(stream, (byte)rit);
            
        }
    }
}
