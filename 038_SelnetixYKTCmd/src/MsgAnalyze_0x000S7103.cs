using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;

using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Message 0x00070203 carries a single S7SysInfo in both directions.
    /// </summary>
    public class MsgAnalyze_0x000S7103 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070203; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// S7SysInfo setingInfo = msgDataList[0] as S7SysInfo;
        /// BaseParseUtility.WriteClass<S7SysInfo>(stream, setingInfo, true);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // Expects one S7SysInfo at index 0; any other type becomes null through the as cast.
            S7SysInfo setingInfo = msgDataList[0] as S7SysInfo;
            BaseParseUtility.WriteClass<S7SysInfo>(stream, setingInfo, true);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        ///  S7SysInfo result = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet, true);
        /// msgDataList.Add(result);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The true flag must match the one the writer used, or the fields will not line up.
            S7SysInfo result = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(result);
        }

        #endregion
    }


}
