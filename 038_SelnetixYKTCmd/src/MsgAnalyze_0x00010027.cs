/*
 * Defines message ID 0x00010027 as a Response with no body to encode or decode.
 */
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到M1梯控查询采集器在线状态指令
    /// </summary>
    public class MsgAnalyze_0x00010027 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010027;
            }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        /// <summary>
        /// No bytes are added to the stream for this message.
        /// </summary>
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// offSet is not advanced and no item is appended to msgDataList.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
