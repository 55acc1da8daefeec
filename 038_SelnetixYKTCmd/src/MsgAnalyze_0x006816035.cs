/*
 * Carries a list of AuthorizeCardInfo64 records as the whole request body. ToBytes writes the list
 * taken from the first argument slot, and ToBody reads the same list back and advances offSet, so
 * the two directions stay symmetric.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816035 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 读卡模块设备信息（传入：读卡器信息数组）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816035; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            List<AuthorizeCardInfo64> modes = msgDataList[0] as List<AuthorizeCardInfo64>;

            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(stream, modes);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取要发送的数据内容
            List<AuthorizeCardInfo64> modes = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(bytes, ref offSet);

            msgDataList.Add(modes);
        }
        #endregion
    }
}
