/*
 * Message 0x00010004 has an empty body: ToBytes writes nothing and ToBody reads nothing, leaving
 * both the stream and offSet as they are.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 清除所有数据
    /// </summary>
    public class MsgAnalyze_0x00010004 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010004;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// msgDataList gets no items, so callers must not index into it after decoding this
        /// message.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
