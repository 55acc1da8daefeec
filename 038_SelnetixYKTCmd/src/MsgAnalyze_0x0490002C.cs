/*
 * Handles the response for message ID 0x0049002C: an Int32 count followed by a YKTResultCode.
 * ToBytes takes them from list indexes 0 and 1, and ToBody appends them in the same order.
 */
using System;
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
    /// 授权人员卡信息下载响应
    /// </summary>
    public class MsgAnalyze_0x0490002C: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049002C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Int32 count = 0;
            // count is sent as given. No items follow it in this body, only the result code.
            count = (Int32)msgDataList[0];

            YKTResultCode resultCode = YKTResultCode.OK;
            resultCode = (YKTResultCode)msgDataList[1];

            BaseParseUtility.WriteObject(stream, count);
            BaseParseUtility.WriteObject<YKTResultCode>(stream, resultCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Int32 count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // The code is read as an Int32 and cast, so any integer, defined or not, becomes a
            // YKTResultCode.
            YKTResultCode resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(count);
            msgDataList.Add(resultCode);
        }

        #endregion
    }
}
