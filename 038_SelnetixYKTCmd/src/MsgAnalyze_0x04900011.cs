/*
 * Encodes and decodes request 0x00490011, whose body is one list of CardRecord. WriteClassList and
 * ReadClassList handle the list framing on both sides, and ToBody appends the list to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900011 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490011;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // 'as' turns a slot of another type into null, and that null is passed straight to
            // WriteClassList.
            List<CardRecord> cardlist = msgDataList[0] as List<CardRecord>;
            BaseParseUtility.WriteClassList<List<CardRecord>, CardRecord>(stream, cardlist);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassList advances offSet past the whole list before the list is appended.
            List<CardRecord> cardlist = BaseParseUtility.ReadClassList<List<CardRecord>, CardRecord>(bytes, ref offSet);
            msgDataList.Add(cardlist);
        }
    }
}
