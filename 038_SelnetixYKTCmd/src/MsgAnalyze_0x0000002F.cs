/*
 * Request 0x0000002F carries a single AuthorizeGroupManagerObject, written with WriteClass and
 * read back with ReadClass, with no extra arguments on either side.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000002F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000002F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // If slot 0 is not an AuthorizeGroupManagerObject, `as` gives null rather than
            // throwing, and that null is what WriteClass receives.
            AuthorizeGroupManagerObject g = msgDataList[0] as AuthorizeGroupManagerObject;
            BaseParseUtility.WriteClass(stream, g);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClass advances offSet past the object. Appending it makes it entry 0 when the
            // list started empty, the slot ToBytes reads.
            AuthorizeGroupManagerObject g = BaseParseUtility.ReadClass<AuthorizeGroupManagerObject>(bytes, ref offSet);
            msgDataList.Add(g);
        }

        #endregion
    }
}
