using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Command 0x08 sends the SaveRecordMode value as a single byte, as its read reply 0x1009 gives
    /// it.
    /// </summary>
    class Request_0x00000008 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x08; }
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
            SaveRecordMode mode = (SaveRecordMode)paramDatas[0];
            stream.WriteByte((byte)mode);
        }
    }
}
