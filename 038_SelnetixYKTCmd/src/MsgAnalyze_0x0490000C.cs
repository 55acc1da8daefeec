/*
 * Serializes the response for message ID 0x0049000C, whose body is one byte array. ToBytes takes
 * it from msgDataList[0], and ToBody reads it back and appends it.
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
    /// 后台下发业务数据请求
    /// </summary>
    public class MsgAnalyze_0x0490000C : IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x0049000C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            byte[] serviceInfo = null;
            // A direct cast rather than as, so a non-array element throws InvalidCastException
            // here, while null passes through to WriteObject.
            serviceInfo = (byte[])msgDataList[0];

            BaseParseUtility.WriteObject(stream, serviceInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            byte[] serviceInfo = null;
            // ReadByteArray moves offSet past the array, leaving it at the end of this body.
            serviceInfo = BaseParseUtility.ReadByteArray(bytes, ref offSet);
            msgDataList.Add(serviceInfo);
        }

        #endregion
    }
}
