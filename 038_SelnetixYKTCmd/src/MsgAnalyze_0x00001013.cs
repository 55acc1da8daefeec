/*
 * Encodes an alias string followed by a counted list of number strings. It decodes the same layout
 * into the alias and a List<string>, appended as two entries. ToBytes has no try block, so bad
 * input throws to its caller, while ToBody catches everything and only logs it.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001013 : IMsgAnalyze
    {
        /// <summary>
        /// 唤醒名单:此命令不公开
        /// 界面定制的需求 3.5需求变更 
        /// 门铃四种上面按键先由话机发起一个注册，
        /// 服务器收到后记录稍后来个Ring直接发起一个多方会议邀请会议成员
        /// 邀请成员就是注册的门铃以及指定的几路号码
        /// </summary>
        public int MsgID { get { return 0x00001013; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string cellAlias = (string)msgDataList[0];//被叫机别名
            // A non-List<string> entry makes phoneNumberList null. The alias is then already
            // written by the time the Count access throws.
            List<string> phoneNumberList = msgDataList[1] as List<string>;//被叫号码

            stream.WriteObject(cellAlias);//被叫机别名
            // The count comes before the numbers because ToBody uses it as the loop bound. For
            // example, two numbers give a count of 2 followed by two strings.
            stream.WriteObject(phoneNumberList.Count);//被叫号码个数
            foreach (var tempPhoneNumber in phoneNumberList)
            {
                stream.WriteObject(tempPhoneNumber);//被叫号码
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
                string cellAlias = bytes.ReadString(ref offSet);//被叫机别名

                List<string> phoneNumberList = new List<string>();
                int listCount = bytes.ReadInt32(ref offSet);//被叫号码个数
                for (int i = 0; i < listCount; i++)
                {
                    string phoneNumber = bytes.ReadString(ref offSet);//被叫号码
                    phoneNumberList.Add(phoneNumber);
                }
                // Both entries are appended only after every string is read, so a failure partway
                // through adds neither.
                msgDataList.Add(cellAlias);
                msgDataList.Add(phoneNumberList);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00001013命令异常 原因：" + ex.Message);
            }
        }
    }
}
