/*
 * Carries a list of AuthorizeCardInfo records as the body of response 0x00904039, written with
 * WriteClassList and read back with ReadClassList.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 将指定的一批授权卡上传发给客户端，返回值指定哪些卡已保存成功
    /// </summary>
    public class MsgAnalyze_0x00904039 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904039; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The card list is taken from index 1, so the caller must put it in the second slot.
            // Index 0 is not read by this method.
            List<AuthorizeCardInfo> cards = msgDataList[1] as List<AuthorizeCardInfo>;
            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(stream, cards);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<AuthorizeCardInfo> cards = new List<AuthorizeCardInfo>();
            // ReadClassList advances offSet past the whole list, and its result is what gets
            // appended to msgDataList.
            cards = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(bytes, ref offSet);
            msgDataList.Add(cards);
           
        }

        #endregion
    }
}
