/*
 * Encodes and decodes the request body for message ID 0x00390001. The body is a single string:
 * ToBytes takes it from the first element of the data list, and ToBody reads it back and appends
 * it to the list.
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
    /// 登录认证请求
    /// </summary>
    public class MsgAnalyze_0x03900001: IMsgAnalyze
    {
        #region IMsgAnalysis接口 成员

        public int MsgID
        {
            get { return 0x00390001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        /// <summary>
        /// msgDataList[0] must be a string or null. Any other type makes the cast throw
        /// InvalidCastException, and an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string parameter = string.Empty;
            parameter = (string)msgDataList[0]; 

            BaseParseUtility.WriteObject(stream, parameter);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            string parameter = string.Empty;
            parameter = BaseParseUtility.ReadString(bytes, ref offSet); 
            msgDataList.Add(parameter);
        }

        #endregion
    }

}
