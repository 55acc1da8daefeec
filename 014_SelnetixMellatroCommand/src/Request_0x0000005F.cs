/*
 * Serializes request 95 (0x5F) as a constant six-byte block, the same bytes that request 0x3A
 * sends. paramDatas is ignored and ToBody is empty.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5F 增加/减少 读写卡器数量协议！！改变数量
    /// </summary>
    class Request_0x0000005F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 95; }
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
            //保留位
            byte[] _dataBytes = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36 };
            // No caller input reaches the body, so every call produces identical output.
            BaseParseUtility.WriteObject(stream, _dataBytes);
        }
    }
}
