/*
 * Carries eight fields for message 0x00001014 in a fixed order: an operation byte, a called alias,
 * a line ID, longitude, latitude, an address and two contact strings. ToBytes writes them from
 * entries 0 to 7, and ToBody reads them back and appends them in the same order. Callers must
 * therefore keep both the position and the type of each entry.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001014 : IMsgAnalyze
    {
        /// <summary>
        /// 软件开关门，对讲门禁
        /// </summary>
        public int MsgID { get { return 0x00001014; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            byte optType = (byte)msgDataList[0];//操作类型
            string toAlias = (string)msgDataList[1];//被叫机别名
            // Each entry must be boxed with exactly the declared type. lineId needs a ushort and
            // the coordinates need doubles, so a literal like 12 boxed as int throws
            // InvalidCastException.
            ushort lineId = (ushort)msgDataList[2];//线路ID
            double longitude = (double)msgDataList[3];//经度
            double latitude = (double)msgDataList[4];//纬度
            string address = (string)msgDataList[5];//地址
            string contacts = (string)msgDataList[6];//联系人
            string contactsPhone = (string)msgDataList[7];//联系人电话

            // There is no try block here. A cast failure above throws before anything is written,
            // while a failure inside a write leaves the earlier fields in the stream.
            stream.WriteObject(optType);//操作类型
            stream.WriteObject(toAlias);//被叫机别名
            stream.WriteObject(lineId);//线路ID
            stream.WriteObject(longitude);//经度
            stream.WriteObject(latitude);//纬度
            stream.WriteObject(address);//地址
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
                byte optType = bytes.ReadByte(ref offSet);//操作类型
                string toAlias = bytes.ReadString(ref offSet);//被叫机别名
                ushort lineId = bytes.ReadUInt16(ref offSet);//线路ID
                double longitude = bytes.ReadDouble(ref offSet);//经度
                double latitude = bytes.ReadDouble(ref offSet);//纬度
                string address = bytes.ReadString(ref offSet);//地址
                string contacts = bytes.ReadString(ref offSet);//联系人
                string contactsPhone = bytes.ReadString(ref offSet);//联系人电话

                // Appending starts only after all eight reads succeed, so the list receives either
                // all eight values or none.
                msgDataList.Add(optType);
                msgDataList.Add(toAlias);
                msgDataList.Add(lineId);
                msgDataList.Add(longitude);
                msgDataList.Add(latitude);
                msgDataList.Add(address);
                msgDataList.Add(contacts);
                msgDataList.Add(contactsPhone);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00001014命令异常 原因：" + ex.Message);
            }
        }
    }
}
