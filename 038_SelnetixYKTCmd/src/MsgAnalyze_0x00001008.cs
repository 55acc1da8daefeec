using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Codec for message 0x00001008: an action byte, a four-byte time (zeros when none is given),
    /// and the door GUID.
    /// </summary>
    public class MsgAnalyze_0x00001008 : IMsgAnalyze
    {
        /// <summary>
        /// 门控制操作
        /// </summary>
        public int MsgID { get { return 0x00001008; } }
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
                DoorAction action = (DoorAction)msgDataList[0];//门动作
                List<byte> openDoorTimeout = (List<byte>)msgDataList[1];//时间
                IdentityGUID guid = (IdentityGUID)msgDataList[2];//门guid

                stream.WriteObject((byte)action);//门动作
                // The four time bytes come from the list when it holds exactly 4 entries; otherwise
                // four zero bytes are written, since ToBody always reads four bytes before the GUID.
                if (openDoorTimeout.Count == 4)
                {
                    //关门之后有意义
                    stream.WriteObject(openDoorTimeout[0]);//开门时间：时
                    stream.WriteObject(openDoorTimeout[1]);//开门时间：分
                    stream.WriteObject(openDoorTimeout[2]);//开门时间：秒
                    stream.WriteObject(openDoorTimeout[3]);//开门时间：毫秒
                }
                else
                {
                    stream.WriteObject((byte)0);//开门时间：时
                    stream.WriteObject((byte)0);//开门时间：分
                    stream.WriteObject((byte)0);//开门时间：秒
                    stream.WriteObject((byte)0);//开门时间：毫秒
                }
                stream.WriteClassV2(guid);//口ID
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x00000008命令异常 原因：" + ex.Message);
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
                // The enum cast does not check that the byte is a defined DoorAction value, so
                // unknown actions pass straight through.
                DoorAction action = (DoorAction)bytes.ReadByte(ref offSet);
                List<byte> openDoorTimeout = new List<byte>();
                IdentityGUID guid;
                // The bytes are read in the order hour, minute, second, millisecond, matching the
                // order ToBytes writes openDoorTimeout[0..3].
                byte ohour = bytes.ReadByte(ref offSet);
                byte omin = bytes.ReadByte(ref offSet);
                byte osec = bytes.ReadByte(ref offSet);
                byte onosec = bytes.ReadByte(ref offSet);
                openDoorTimeout.Add(ohour);
                openDoorTimeout.Add(omin);
                openDoorTimeout.Add(osec);
                openDoorTimeout.Add(onosec);
                guid = bytes.ReadClassV2<IdentityGUID>(ref offSet);

                msgDataList.Add(action);//门动作
                msgDataList.Add(openDoorTimeout);
                msgDataList.Add(guid);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000007命令异常 原因：" + ex.Message);
            }
        }
    }
}
