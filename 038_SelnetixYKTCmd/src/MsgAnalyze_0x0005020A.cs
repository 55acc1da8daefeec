/*
 * Message 0x0005020A's body is one DK402CommInfo: ToBytes writes list item 0, and ToBody appends
 * the object it reads.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x0005020A 下载人脸测试数据
    /// </summary>
    public class MsgAnalyze_0x0005020A : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0005020A;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An item of another type becomes null through the as-cast, and that null is what
            // WriteClass receives.
            DK402CommInfo commInfo = msgDataList[0] as DK402CommInfo;
            stream.WriteClass<DK402CommInfo>(commInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reading starts at offSet and leaves it just after the object, which keeps the
            // caller's position correct for any following data.
            DK402CommInfo commInfo = bytes.ReadClass<DK402CommInfo>(ref offSet, true);
            msgDataList.Add(commInfo);
        }
    }
}
