/*
 * Sends a single AuthorizeCardInfo64 record as the request body and decodes it again in ToBody.
 * Both sides pass true as the third argument to WriteClass and ReadClass, and keeping these equal
 * keeps the two directions paired.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816036 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 读卡器 0x31：输出信息（传入：卡权限对象）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816036;}
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            AuthorizeCardInfo64 mode = msgDataList[0] as AuthorizeCardInfo64;

            //写数据
            BaseParseUtility.WriteClass(stream, mode, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            AuthorizeCardInfo64 mode = BaseParseUtility.ReadClass<AuthorizeCardInfo64>(bytes, ref offSet, true);

            // The decoded record is the only entry this method adds, placed after whatever
            // msgDataList already held.
            msgDataList.Add(mode);
        }
        #endregion
    }
}
