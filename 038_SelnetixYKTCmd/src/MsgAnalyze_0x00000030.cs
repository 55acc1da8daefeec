/*
 * Request 0x00000030 has the same body as the message before it: one AuthorizeGroupManagerObject,
 * serialized with WriteClass and parsed with ReadClass.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000030 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000030; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // A slot-0 value of the wrong type becomes null via `as` and is still passed to
            // WriteClass, instead of causing a cast exception here.
            AuthorizeGroupManagerObject g = msgDataList[0] as AuthorizeGroupManagerObject;
            BaseParseUtility.WriteClass(stream, g);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // After the read, offSet points just past the object. It is appended as the message's
            // only data entry, mirroring the single value ToBytes writes.
            AuthorizeGroupManagerObject g = BaseParseUtility.ReadClass<AuthorizeGroupManagerObject>(bytes, ref offSet);
            msgDataList.Add(g);
        }

        #endregion
    }
}
