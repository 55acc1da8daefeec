/*
 * Parses message 0x00001009, whose body is a 32-bit personnel ID followed by a door GUID, into two
 * entries of msgDataList in that order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001009 : IMsgAnalyze
    {
        /// <summary>
        /// 门即时出门解除互锁
        /// </summary>
        public int MsgID { get { return 0x00001009; } }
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
            try
            {
                // The ID is read first because the GUID starts where the integer ends. Swapping
                // the two reads would misalign both values.
                int personnelId = bytes.ReadInt32(ref offSet);
                IdentityGUID doorId = bytes.ReadClassV2<IdentityGUID>(ref offSet);//门ID

                // Both entries are added only after both reads return, so a read that throws adds
                // nothing and is only logged.
                msgDataList.Add(personnelId);
                msgDataList.Add(doorId);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000007命令异常 原因：" + ex.Message);
            }
        }
    }
}
