/*
 * Converts message 0x00050209's body, a single DK402CommInfo, to and from bytes through WriteClass
 * and ReadClass.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x00050209 清除人脸库
    /// </summary>
    public class MsgAnalyze_0x00050209 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00050209;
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
            // The true argument is passed here and to ReadClass in ToBody; the two calls must
            // agree for the bytes to decode.
            stream.WriteClass<DK402CommInfo>(commInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is advanced past the object, and the result is appended to the list.
            DK402CommInfo commInfo = bytes.ReadClass<DK402CommInfo>(ref offSet, true);
            msgDataList.Add(commInfo);
        }
    }
}
