/*
 * Builds the request body for message 0x00001007 and parses a body of a different shape. ToBytes
 * writes a door GUID, two single bytes and three ASCII strings taken from six list entries. ToBody
 * reads a GUID, a module-type byte, a status byte, a 10-character reason and two 19-character
 * times.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001007 : IMsgAnalyze
    {
        /// <summary>
        /// 软件开关门
        /// </summary>
        public int MsgID { get { return 0x00001007; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            IdentityGUID guid = (IdentityGUID)msgDataList[0];//门ID
            // Entries 1 and 2 must be boxed bytes. A boxed int, such as the literal 5, fails the
            // unboxing with InvalidCastException, which is not caught here.
            byte openDoorTime = (byte)msgDataList[1];//保持时间
            byte openDoorMode = (byte)msgDataList[2];//模式
            string contacts = (string)msgDataList[3];//联系人
            string contactsPhone = (string)msgDataList[4];//联系人电话
            string description = (string)msgDataList[5];//开门原因


            stream.WriteClassV2(guid);//设备ID
            stream.WriteObject(openDoorTime);//保持时间
            stream.WriteObject(openDoorMode);//模式
            stream.WriteObjectASCII(contacts);//联系人
            stream.WriteObjectASCII(contactsPhone);//联系人电话
            stream.WriteObjectASCII(description);//开门原因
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
                IdentityGUID guid = bytes.ReadClassV2<IdentityGUID>(ref offSet);
                // The byte is cast straight to RecordModuleType. C# does not check the value, so
                // an undefined number passes through as an unnamed enum value.
                RecordModuleType moduleType = (RecordModuleType)bytes.ReadByte(ref offSet);
                byte Status = bytes.ReadByte(ref offSet);
                string openRecoveryReason = bytes.ReadASCII(ref offSet, 10);
                // The three text fields take 10 + 19 + 19 = 48 characters after the GUID and the
                // two bytes. DateTime.Parse uses the current culture and throws FormatException on
                // text it cannot read, which lands in the catch below.
                DateTime applyStartTime = DateTime.Parse(bytes.ReadASCII(ref offSet, 19));
                DateTime applyEndTime = DateTime.Parse(bytes.ReadASCII(ref offSet, 19));

                // All values are appended together after parsing, so either six entries are added
                // in this order or none are.
                msgDataList.Add(guid);
                msgDataList.Add(moduleType);
                msgDataList.Add(Status);
                msgDataList.Add(openRecoveryReason);
                msgDataList.Add(applyStartTime);
                msgDataList.Add(applyEndTime);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000007命令异常 原因：" + ex.Message);
            }
        }
    }
}
