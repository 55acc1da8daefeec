/*
 * Encodes a list of door GUIDs as a count followed by each GUID, and decodes the same shape back
 * into a List<IdentityGUID>. ToBytes writes the count with WriteObject before the items, and
 * ToBody reads it with ReadInt32 to know how many GUIDs follow, so both sides depend on that
 * order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00001004 : IMsgAnalyze
    {
        /// <summary>
        /// 使门关闭
        /// </summary>
        public int MsgID { get { return 0x00001004; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// 将一个指令按照将要发送的顺序 封装成byte数组
        /// </summary>
        /// <param name="stream">w将所有内容写入到此流中</param>
        /// <param name="msgDataList">将要发送的指令数据</param>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as-cast yields null when entry 0 is not a List<IdentityGUID>. The next line then
            // throws NullReferenceException, which propagates because ToBytes has no try block.
            List<IdentityGUID> tempList = msgDataList[0] as List<IdentityGUID>;

            stream.WriteObject(tempList.Count);//集合个数

            foreach (var tempItem in tempList)
            {
                stream.WriteClassV2(tempItem);//门ID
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
                List<IdentityGUID> doorIdList = new List<IdentityGUID>();
                // A count of 0 or any negative value skips the loop and yields an empty list. For
                // example, a count of 2 means two GUIDs are read back to back.
                int listCount = bytes.ReadInt32(ref offSet);

                for (int i = 0; i < listCount; i++)
                {
                    IdentityGUID tempDoorId = bytes.ReadClassV2<IdentityGUID>(ref offSet);
                    doorIdList.Add(tempDoorId);
                }

                // The list is added only once every GUID has been read, so a failure mid-loop adds
                // nothing rather than a partial list.
                msgDataList.Add(doorIdList);

            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000004命令异常 原因：" + ex.Message);
            }
        }
    }
}
