/*
 * Sends and receives a personnel number as a single string for message 0x0000100B. ToBytes writes
 * the string from entry 0. ToBody reads it back and appends it only when it holds some
 * non-whitespace text, so a blank number produces a log line and leaves msgDataList unchanged.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000100B : IMsgAnalyze
    {
        /// <summary>
        /// 按人员编号查找人员
        /// </summary>
        public int MsgID { get { return 0x0000100B; } }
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
                // A non-string entry throws InvalidCastException, which is caught below and
                // logged. Nothing is written, and the caller sees no error.
                string personnelId = (string)msgDataList[0];//人员编号
                stream.WriteObject(personnelId);//人员编号
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x0000000B命令异常 原因：" + ex.Message);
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
                string personnelId = bytes.ReadString(ref offSet);
                // Null, empty and whitespace-only values such as "  " are all rejected here.
                if (!string.IsNullOrWhiteSpace(personnelId))
                {
                    msgDataList.Add(personnelId);
                }
                else
                {
                    Log.WriteLog("SDK_0x0000000B命令错误 原因：人员编号为空");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x0000000B命令异常 原因：" + ex.Message);
            }
        }
    }
}
