/*
 * Defines message ID 0x00010033 as a Response that carries no body.
 */
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到M1梯控控制器状态发送请求
    /// </summary>
    public class MsgAnalyze_0x00010033 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010033;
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
        /// Nothing is written to the stream for this ID.
        /// </summary>
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// offSet stays put and msgDataList receives no items.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
