/*
 * Handles the response for message ID 0x00490027: an Int32 sequence number, a YKTResultCode and a
 * bool isLastFrame, in that order. The data list uses the same three positions in both directions.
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
    /// 后台下发业务数据青睐响应
    /// </summary>
    public class MsgAnalyze_0x04900027: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490027; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Int32 sequenceNumber = 0;
            // Each slot is unboxed: index 0 needs a boxed Int32, index 1 a boxed YKTResultCode and
            // index 2 a boxed bool. A null in any of them throws.
            sequenceNumber = (Int32)msgDataList[0];

            YKTResultCode resultCode = YKTResultCode.OK;
            resultCode = (YKTResultCode)msgDataList[1];

            bool isLastFrame = false;
            isLastFrame = (bool)msgDataList[2];

            BaseParseUtility.WriteObject(stream, sequenceNumber);
            BaseParseUtility.WriteObject<YKTResultCode>(stream, resultCode);
            BaseParseUtility.WriteObject(stream, isLastFrame);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Int32 sequenceNumber = BaseParseUtility.ReadInt32(bytes, ref offSet);

            // The code is read as an Int32 and cast, so an undefined numeric code still yields a
            // YKTResultCode value.
            YKTResultCode resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

            // isLastFrame closes the body, and the three values are then appended in wire order.
            bool isLastFrame = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(sequenceNumber);
            msgDataList.Add(resultCode);
            msgDataList.Add(isLastFrame);
        }

        #endregion
    }
}
