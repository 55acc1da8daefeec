/*
 * Encodes and decodes message 0x0005020B, whose body holds a single DK402CommInfo and no other
 * fields.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x0005020B 测试人脸数据
    /// </summary>
    public class MsgAnalyze_0x0005020B : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0005020B;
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
            DK402CommInfo commInfo = msgDataList[0] as DK402CommInfo;
            // Both this write and the matching ReadClass pass true; keep the two flags in step
            // when changing either.
            stream.WriteClass<DK402CommInfo>(commInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded object is added to the end of msgDataList, not placed at a fixed index.
            DK402CommInfo commInfo = bytes.ReadClass<DK402CommInfo>(ref offSet, true);
            msgDataList.Add(commInfo);
        }
    }
}
