/*
 * Carries a personnel ID as one 32-bit integer for message 0x0000100C. ToBytes writes it from
 * entry 0 with WriteObject, and ToBody reads it with ReadInt32, accepting only positive IDs.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000100C : IMsgAnalyze
    {
        /// <summary>
        /// 按人员ID查找人员
        /// </summary>
        public int MsgID { get { return 0x0000100C; } }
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
                // Entry 0 must be a boxed int exactly, since a boxed long or short fails the
                // unboxing. The exception is caught and logged, so ToBytes returns with nothing
                // written.
                int personnelId = (int)msgDataList[0];//人员ID
                stream.WriteObject(personnelId);//人员ID
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x0000000C命令异常 原因：" + ex.Message);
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
                int personnelId = bytes.ReadInt32(ref offSet);
                // Zero and negative IDs are rejected. For example, -1 is logged as an error and
                // msgDataList gets no entry, just as when the read itself throws.
                if (personnelId > 0)
                {
                    msgDataList.Add(personnelId);
                }
                else
                {
                    Log.WriteLog("SDK_0x0000000C命令错误 原因：人员ID小于等于0");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x0000000C命令异常 原因：" + ex.Message);
            }
        }
    }
}
