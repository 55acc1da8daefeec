/*
 * Exchanges two strings, a contact name and then a contact phone, as the body of message
 * 0x00001015. ToBytes writes them from entries 0 and 1, and ToBody reads them back in the same
 * order into two list entries.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001015 : IMsgAnalyze
    {
        /// <summary>
        /// 保持在线
        /// </summary>
        public int MsgID { get { return 0x00001015; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Casting a null entry to string succeeds, so null reaches WriteObject unchanged. A
            // non-string entry throws InvalidCastException out of ToBytes.
            string contacts = (string)msgDataList[0];//联系人
            string contactsPhone = (string)msgDataList[1];//联系人电话

            stream.WriteObject(contacts);//联系人
            stream.WriteObject(contactsPhone);//联系人电话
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
                string contacts = bytes.ReadString(ref offSet);//联系人
                string contactsPhone = bytes.ReadString(ref offSet);//联系人电话

                // Both strings are appended together after the second read, so a failure on either
                // one leaves msgDataList unchanged.
                msgDataList.Add(contacts);
                msgDataList.Add(contactsPhone);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00001015命令异常 原因：" + ex.Message);
            }
        }
    }
}
