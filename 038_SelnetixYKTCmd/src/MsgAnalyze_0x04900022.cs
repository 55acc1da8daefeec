/*
 * Serializes the response for message ID 0x00490022: a job number string, then two ints,
 * personnelCode and resultCode. ToBytes takes them from list indexes 0 to 2, and ToBody appends
 * them back in that same order.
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
    /// 离线人脸学习请求
    /// </summary>
    public class MsgAnalyze_0x04900022: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00490022; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string jobNumber = string.Empty;
            int personnelCode = 0;
            int resultCode = 0;
            // The casts follow list order: a string at index 0, then boxed ints at 1 and 2. Here
            // resultCode is a plain int, not a YKTResultCode.
            jobNumber = (string)msgDataList[0];
            personnelCode = (int)msgDataList[1];
            resultCode = (int)msgDataList[2];

            BaseParseUtility.WriteObject(stream, jobNumber);
            BaseParseUtility.WriteObject(stream, personnelCode);
            BaseParseUtility.WriteObject(stream, resultCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string jobNumber = string.Empty;
            int personnelCode = 0;
            int resultCode = 0;
            // Both ints share the same type, so swapping personnelCode and resultCode on only one
            // side would swap their values silently instead of failing.
            jobNumber = BaseParseUtility.ReadString(bytes, ref offSet);
            personnelCode = BaseParseUtility.ReadInt32(bytes, ref offSet);
            resultCode = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(jobNumber);
            msgDataList.Add(personnelCode);
            // The three values are appended after any existing list entries, in wire order.
            msgDataList.Add(resultCode);
        }

        #endregion
    }
}
