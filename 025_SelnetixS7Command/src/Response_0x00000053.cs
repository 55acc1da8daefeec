/*
 * Reads two single bytes from the 0x53 response, a ParamTag identifying the parameter followed by
 * its raw value byte. Both are appended to paramDatas, tag first.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7
    /// </summary>
    class Response_0x00000053 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x53; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            ParamTag ParamTag = (ParamTag)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The value is kept as a raw byte, and no decoding depends on the tag here. The
            // meaning of the value therefore depends on the tag.
            byte tagValue = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(ParamTag);
            paramDatas.Add(tagValue);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
