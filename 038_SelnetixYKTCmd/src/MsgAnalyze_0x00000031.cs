/*
 * Request 0x00000031 carries a single List<int>, encoded with WriteObject<List<int>, int> and
 * decoded with the matching ReadObject.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000031 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000031; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // Slot 0 should be a List<int>. Any other type becomes null through `as` and is handed
            // to WriteObject unchanged.
            List<int> ids = msgDataList[0] as List<int>;
            BaseParseUtility.WriteObject<List<int>, int>(stream, ids);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The list is appended as the only entry, which matches where ToBytes reads from.
            // offSet ends after the list's encoded bytes.
            List<int> ids = BaseParseUtility.ReadObject<List<int>, int>(bytes, ref offSet);
            msgDataList.Add(ids);
        }

        #endregion
    }
}
