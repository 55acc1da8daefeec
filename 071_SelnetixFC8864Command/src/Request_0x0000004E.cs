/*
 * Request 0x4E (MsgID 78) sends a single byte, the group number read from the first parameter.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 查询开门组时段
    /// </summary>
    class Request_0x0000004E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 78; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The explicit byte type on the local still needs the boxed value to be a byte; a
            // boxed int throws InvalidCastException.
            byte doorPassGroupNo = (byte)paramDatas[0];
            stream.WriteByte(doorPassGroupNo);
        }

        #endregion
    }
}
