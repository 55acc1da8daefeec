/*
 * Decodes response 0x54 as one byte cast to OutputSignalType, which becomes the only entry added
 * to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置输入信号类型.
    /// </summary>
    class Response_0x00000054 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x54; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast does not check that the byte matches a defined member.
            OutputSignalType openSignalType = (OutputSignalType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(openSignalType);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
