using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Codec for message 0x00001001, which has an empty body: nothing is written and nothing is
    /// read, and offSet is left unchanged.
    /// </summary>
    public class MsgAnalyze_0x00001001 : IMsgAnalyze
    {
        /// <summary>
        /// 清除控制器信息
        /// </summary>
        public int MsgID { get { return 0x00001001; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        /// <summary>
        /// 将一个body体数据转换为一个已知的指令数据
        /// </summary>
        /// <param name="msgDataList">用于存放和明确返回的数据类型</param>
        /// <param name="bytes">body体数据</param>
        /// <param name="offSet">body体数据起始偏移位置</param>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
