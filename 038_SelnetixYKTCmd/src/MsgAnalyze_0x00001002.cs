/*
 * Encodes and decodes a message whose whole body is a single door GUID. ToBytes writes it with
 * WriteClassV2 and ToBody reads it back with ReadClassV2, so the two must stay in step.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001002 : IMsgAnalyze
    {
        /// <summary>
        /// 清除控制器信息
        /// </summary>
        public int MsgID { get { return 0x00001002; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The first list entry must be an IdentityGUID. Anything else throws
            // InvalidCastException, which is not caught here and reaches the caller.
            IdentityGUID doorId = (IdentityGUID)msgDataList[0];//门ID

            stream.WriteClassV2(doorId);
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
                IdentityGUID doorId = bytes.ReadClassV2<IdentityGUID>(ref offSet);

                // Added only after the read succeeds, so a failed parse leaves msgDataList
                // unchanged and only a log line records it.
                msgDataList.Add(doorId);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000002命令异常 原因：" + ex.Message);
            }
        }
    }
}
