/*
 * Encodes a personnel ID with its CardAuthorize_SDK records as the ID, a record count and then
 * each record, and decodes that layout back. ToBody reads the whole body before validating. It
 * appends the ID and the list as two entries only when the ID is positive and at least one record
 * was read; otherwise it logs the reason and appends nothing.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001010 : IMsgAnalyze
    {
        /// <summary>
        /// 同步人员授权信息
        /// </summary>
        public int MsgID { get { return 0x00001010; } }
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
                int personnelId = (int)msgDataList[0];//人员ID
                // If entry 1 is not a List<CardAuthorize_SDK>, tempList is null. The Count call
                // below then throws after the ID is already in the stream, and the exception is
                // caught and logged.
                List<CardAuthorize_SDK> tempList = msgDataList[1] as List<CardAuthorize_SDK>;
                stream.WriteObject(personnelId);//人员ID

                stream.WriteObject(tempList.Count);//授权记录个数

                foreach (var tempItem in tempList)
                {
                    stream.WriteClassV2(tempItem);//授权记录
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x00000010命令异常 原因：" + ex.Message);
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
                List<CardAuthorize_SDK> list = new List<CardAuthorize_SDK>();


                int personnelId = bytes.ReadInt32(ref offSet);


                // A count of 0 or less skips the loop, which ends in the empty-list error below
                // even for a valid ID.
                int listCount = bytes.ReadInt32(ref offSet);

                for (int i = 0; i < listCount; i++)
                {
                    CardAuthorize_SDK temp = bytes.ReadClassV2<CardAuthorize_SDK>(ref offSet);
                    list.Add(temp);
                }

                // These checks run after all records are read. For example, ID 0 with three
                // records logs the missing-ID error, and the records are dropped.
                if (personnelId > 0)
                {
                    if (list != null && list.Count > 0)
                    {
                        msgDataList.Add(personnelId);
                        msgDataList.Add(list);
                    }
                    else
                    {
                        Log.WriteLog("SDK_0x00000010命令错误 原因：授权记录为空");
                    }
                }
                else
                {
                    Log.WriteLog("SDK_0x00000010命令错误 原因：人员ID不存在");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000010命令异常 原因：" + ex.Message);
            }
        }
    }
}
