/*
 * Carries a single AuthorizeCardInfo as the body of response 0x00904036. ToBytes writes the card
 * from slot 0 with WriteClass, and ToBody reads the same class back and appends it.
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
    /// 上传修改或增加的授权卡
    /// </summary>
    public class MsgAnalyze_0x00904036 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904036; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The card is expected at index 0; the as-cast gives null if that entry is not an
            // AuthorizeCardInfo.
            AuthorizeCardInfo card = msgDataList[0] as AuthorizeCardInfo;
            BaseParseUtility.WriteClass(stream, card);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass advances offSet past the card's fields before the card is added to the
            // list.
            AuthorizeCardInfo card = BaseParseUtility.ReadClass<AuthorizeCardInfo>(bytes, ref offSet);
            msgDataList.Add(card);
        }

        #endregion
    }
}
