/*
 * Carries one AuthorizeCapacityInfo object as the body of response 0x00904033. ToBytes serialises
 * the first list entry with WriteClass, and ToBody rebuilds it with ReadClass and appends it as
 * the only decoded value.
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
    /// 获取授权卡容量
    /// </summary>
    public class MsgAnalyze_0x00904033 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904033; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The capacity object is taken from index 0. A wrongly typed entry becomes null
            // through the as-cast before it is written.
            AuthorizeCapacityInfo authorizeInfo = msgDataList[0] as AuthorizeCapacityInfo;
            BaseParseUtility.WriteClass(stream, authorizeInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass advances offSet past the object, so a later read in the same buffer starts
            // right after it.
            AuthorizeCapacityInfo authorizeInfo = BaseParseUtility.ReadClass<AuthorizeCapacityInfo>(bytes, ref offSet);
            msgDataList.Add(authorizeInfo);
        }
        #endregion
    }
}
