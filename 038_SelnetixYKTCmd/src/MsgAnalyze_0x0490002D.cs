/*
 * Serializes the response for message ID 0x0049002D with the same layout as 0x0049002C: an Int32
 * count, then a YKTResultCode. The data list holds them at indexes 0 and 1 in both directions.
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
    /// 后台下载业务青睐响应
    /// </summary>
    public class MsgAnalyze_0x0490002D: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049002D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Int32 count = 0;
            // Index 0 must be a boxed Int32; null or another numeric type throws on unboxing.
            count = (Int32)msgDataList[0];

            YKTResultCode resultCode = YKTResultCode.OK;
            resultCode = (YKTResultCode)msgDataList[1];

            BaseParseUtility.WriteObject(stream, count);
            BaseParseUtility.WriteObject<YKTResultCode>(stream, resultCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Int32 count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // The result code is read right after the count from the advanced offSet and cast from
            // Int32, with no check against the enum's named values.
            YKTResultCode resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(count);
            msgDataList.Add(resultCode);
        }

        #endregion
    }
}
