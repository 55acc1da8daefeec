/*
 * Serialises the S7CommInfo that forms message 0x00060221's Request body and rebuilds it when
 * decoding.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x000S7021 发送"通过身份证、姓名读参保人员基本信息（照片单独读取）" 消息，并接收返回信息
    /// </summary>
    public class MsgAnalyze_0x000S7021 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00060221;
            }
        }


        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Only the first list item is written; later items are ignored.
            S7CommInfo s7CommInfo = msgDataList[0] as S7CommInfo;
            stream.WriteClass<S7CommInfo>(s7CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass must use S7CommInfo and the true flag to match the write in ToBytes; the
            // object read is appended to the list.
            S7CommInfo s7CommInfo = bytes.ReadClass<S7CommInfo>(ref offSet, true);
            msgDataList.Add(s7CommInfo);
        }
    }
}
