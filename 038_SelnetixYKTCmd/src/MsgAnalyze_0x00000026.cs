/*
 * Request 0x00000026 carries one AreaManagerObject, with the same layout as its neighbouring
 * handler: WriteClass on the way out and ReadClass on the way in.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000026 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000026; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // A slot-0 value of another type turns into null through `as` rather than raising an
            // exception, and is still handed to WriteClass.
            AreaManagerObject g = msgDataList[0] as AreaManagerObject;
            BaseParseUtility.WriteClass(stream, g);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet ends just past the decoded object. Appending it makes it the message's single
            // data entry, the position ToBytes reads.
            AreaManagerObject g = BaseParseUtility.ReadClass<AreaManagerObject>(bytes, ref offSet);
            msgDataList.Add(g);
        }

        #endregion
    }
}
