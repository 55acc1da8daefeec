/*
 * Carries a list of AuthorizeCardInfo records as the body of response 0x00904035. ToBytes writes
 * the list from slot 0 with WriteClassList, and ToBody reads it with ReadClassList and appends the
 * whole list as a single entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取指定的卡授权信息
    /// </summary>
    public class MsgAnalyze_0x00904035 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904035; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slot 0 must hold a List<AuthorizeCardInfo>. Another list type, even one with the
            // same items, turns into null through the as-cast.
            List<AuthorizeCardInfo> cards = msgDataList[0] as List<AuthorizeCardInfo>;
            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(stream, cards);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The decoded list is appended as one object rather than item by item, so callers find
            // it at one index.
            List<AuthorizeCardInfo> cards = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(bytes, ref offSet);
            msgDataList.Add(cards);
        }

        #endregion
    }
}
