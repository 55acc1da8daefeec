/*
 * Reads one byte from the 0x5E response, casts it to UseType and appends it to paramDatas as the
 * holiday function mode. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7, 校验节日功能模式
    /// </summary>
    class Response_0x0000005E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x5E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The cast keeps any byte value, including values UseType does not define.
            UseType openDoorMode = (UseType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet); 
            paramDatas.Add(openDoorMode);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
