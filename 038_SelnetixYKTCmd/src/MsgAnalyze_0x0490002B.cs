/*
 * Serializes the response for message ID 0x0049002B, whose body is a single string, tradeInfo. It
 * is written from msgDataList[0] and appended back on decode.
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
    /// 获取业务解锁青睐应答
    /// </summary>
    public class MsgAnalyze_0x0490002B: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049002B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string tradeInfo = string.Empty;
            // A direct cast, so a non-string element throws InvalidCastException, while null is
            // accepted.
            tradeInfo = (string)msgDataList[0];

            BaseParseUtility.WriteObject(stream, tradeInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet ends just past the string.
            string tradeInfo = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(tradeInfo);
        }

        #endregion
    }
}
