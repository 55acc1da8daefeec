/*
 * Carries request message 7 with the same body layout as message 6: one IdentityGUID from slot 0,
 * written by WriteClass and read by ReadClass with the flag true.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // IdentityGUID

    public class MsgAnalyze_0x00000007 : IMsgAnalyze
    {
        public int MsgID { get { return 7; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            IdentityGUID identityGUID = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream, identityGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is passed by ref, so the caller sees it advanced past the GUID once ReadClass
            // returns.
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(identityGUID);
        }
    }

}
