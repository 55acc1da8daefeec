/*
 * Request 0x46 (MsgID 70) carries one byte, taken from the first parameter, which the code calls a
 * door count.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 查询开门超时报警
    /// </summary>
    class Request_0x00000046 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 70; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The value must be boxed as a byte. Its full range of 0 to 255 is written unchanged
            // as the only payload byte.
            var doorCount = (byte)paramDatas[0];
            stream.WriteByte(doorCount);
        }

        #endregion
    }
}
