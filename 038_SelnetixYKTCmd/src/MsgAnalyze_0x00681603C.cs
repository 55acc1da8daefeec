/*
 * Sends one IPInfo object as the request body and decodes it back into a single IPInfo entry. The
 * writer and the reader both get true as their third argument, and the two must agree for the
 * bytes to round-trip.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681603C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 990（传入：IP信息）
        /// </summary>
        public int MsgID
        {
            get { return 0x00681603C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            IPInfo ipInfo = msgDataList[0] as IPInfo;

            //写数据
            BaseParseUtility.WriteClass(stream, ipInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            IPInfo ipInfo = BaseParseUtility.ReadClass<IPInfo>(bytes, ref offSet, true);

            msgDataList.Add(ipInfo);
        }
        #endregion
    }
}
