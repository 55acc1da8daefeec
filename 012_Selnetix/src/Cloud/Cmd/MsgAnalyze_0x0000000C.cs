/*
 * Carries request message 12 (0x0C), whose body is a single IdentityGUID taken from slot 0 and
 * decoded back onto the end of the list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // IdentityGUID

    public class MsgAnalyze_0x0000000C : IMsgAnalyze
    {
        public int MsgID { get { return 12; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A direct cast, so any other type in slot 0 throws InvalidCastException.
            IdentityGUID identityGUID = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream, identityGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(identityGUID);
        }
    }

}
