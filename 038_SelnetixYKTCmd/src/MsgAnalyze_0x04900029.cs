/*
 * Handles the response for message ID 0x00490029, whose body is a list of SwingCardInfo objects.
 * It is written and read whole through BaseParseUtility's generic class-list helpers and sits at
 * index 0 of the data list.
 */
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using Selnetix.Comm;

using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.HCC;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取业务青睐授权项请求
    /// </summary>
    public class MsgAnalyze_0x04900029: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490029; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<SwingCardInfo> swingCardInfos = null;
            // as gives null when the element is not a List<SwingCardInfo>, and that null is passed
            // to WriteClassList.
            swingCardInfos = msgDataList[0] as List<SwingCardInfo>;

            BaseParseUtility.WriteClassList<List<SwingCardInfo>, SwingCardInfo>(stream, swingCardInfos);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded list is appended as one element, not spread into msgDataList.
            List<SwingCardInfo> swingCardInfos = BaseParseUtility.ReadClassList<List<SwingCardInfo>, SwingCardInfo>(bytes, ref offSet);

            msgDataList.Add(swingCardInfos);
        }

        #endregion
    }
}
