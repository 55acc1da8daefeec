/*
 * Message 0x00050202 has no body bytes; both conversion methods are empty, so encoding adds
 * nothing to the stream and decoding leaves offSet unchanged.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x00050202 下载人脸库文件到K402
    /// </summary>
    public class MsgAnalyze_0x00050202 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00050202;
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
        /// No item is added to msgDataList, so a caller reading index 0 after decoding finds
        /// nothing from this message.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
