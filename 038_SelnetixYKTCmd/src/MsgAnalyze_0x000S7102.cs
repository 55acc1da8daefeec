using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;

using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Message 0x00070202 carries a single S7CommInfo in both directions.
    /// </summary>
    public class MsgAnalyze_0x000S7102 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070202; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// S7CommInfo commInfo = msgDataList[0] as S7CommInfo;
        /// BaseParseUtility.WriteClass<S7CommInfo>(stream, commInfo, true);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // Expects one S7CommInfo at index 0; any other type becomes null through the as cast.
            S7CommInfo commInfo = msgDataList[0] as S7CommInfo;
            BaseParseUtility.WriteClass<S7CommInfo>(stream, commInfo, true);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        ///  S7CommInfo commInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet, true);
        /// msgDataList.Add(commInfo);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The true flag must match the one the writer used, or the fields will not line up.
            S7CommInfo commInfo = BaseParseUtility.ReadClass<S7CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(commInfo);
        }

        #endregion
    }


}
