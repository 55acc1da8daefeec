/*
 * Sends a list of AuthorizeCardInfo64 records as the request body and reads it back with the
 * paired list reader.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816039 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 批量设置 读卡模块卡权限（卡权限集合）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816039; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            List<AuthorizeCardInfo64> modes = msgDataList[1] as List<AuthorizeCardInfo64>;

            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(stream, modes);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取要发送的数据内容
            List<AuthorizeCardInfo64> modes = new List<AuthorizeCardInfo64>();

            // The empty list created above is replaced by the reader's result, which is appended
            // as the only decoded value.
            modes = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(bytes, ref offSet);
            msgDataList.Add(modes);
        }
        #endregion
    }
}
