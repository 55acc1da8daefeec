/*
 * Converts message 0x0005020C's body between one DK402CommInfo at list index 0 and its byte form,
 * using WriteClass and ReadClass with the same true argument.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x0005020C 设置远程操作参数
    /// </summary>
    public class MsgAnalyze_0x0005020C : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0005020C;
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
            // Only the first list item is used; a value that is not a DK402CommInfo becomes null.
            DK402CommInfo commInfo = msgDataList[0] as DK402CommInfo;
            stream.WriteClass<DK402CommInfo>(commInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo commInfo = bytes.ReadClass<DK402CommInfo>(ref offSet, true);
            // Appending leaves earlier list items intact and puts the decoded object after them.
            msgDataList.Add(commInfo);
        }
    }
}
