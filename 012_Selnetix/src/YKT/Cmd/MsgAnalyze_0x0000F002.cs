/*
 * Carries message 0xF002 of type YKT_Tcp, whose body is only an IdentityGUID, written with
 * WriteClass and read with ReadClass, both passing true.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F002 : IMsgAnalyze
    {
        public int MsgID { get { return 0xF002; } }

        public MsgType MsgType { get { return MsgType.YKT_Tcp; } }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            // Direct cast: anything other than an IdentityGUID in slot 0 throws
            // InvalidCastException.
            IdentityGUID identityGUID = (IdentityGUID)pwMessageBagData[0];
            BaseParseUtility.WriteClass(stream, identityGUID, true);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bodyByteArray, ref offSet, true);

            pwMessageBagData.Add(identityGUID);
        }
    }

}
