/*
 * Wraps a Personnel_SDK object as the entire body of message 0x0000100D. ToBytes serializes entry
 * 0 with WriteClassV2, and ToBody rebuilds it with ReadClassV2, appending it to msgDataList only
 * when a non-null object comes back.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000100D : IMsgAnalyze
    {
        /// <summary>
        /// 增加一个人员
        /// </summary>
        public int MsgID { get { return 0x0000100D; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            try
            {
                // The as-cast gives null instead of throwing when entry 0 is some other type, and
                // that null is passed on to WriteClassV2.
                Personnel_SDK model = msgDataList[0] as Personnel_SDK;

                stream.WriteClassV2(model);//人员
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x0000000D命令异常 原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 将一个body体数据转换为一个已知的指令数据
        /// </summary>
        /// <param name="msgDataList">用于存放和明确返回的数据类型</param>
        /// <param name="bytes">body体数据</param>
        /// <param name="offSet">body体数据起始偏移位置</param>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            try
            {
                Personnel_SDK temp = bytes.ReadClassV2<Personnel_SDK>(ref offSet);

                // A null result and a thrown exception both leave msgDataList unchanged. They
                // differ only in the message that is logged.
                if (temp != null)
                {
                    msgDataList.Add(temp);
                }
                else
                {
                    Log.WriteLog("SDK_0x0000000D命令错误 原因：人员解析失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x0000000D命令异常 原因：" + ex.Message);
            }
        }
    }
}
