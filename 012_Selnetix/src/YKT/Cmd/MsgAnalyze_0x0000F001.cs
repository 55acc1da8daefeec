/*
 * Carries message 0xF001 of type YKT_Tcp, whose body is a BaseObject in Ex class form followed by
 * an IdentityGUID. Both are taken from pwMessageBagData slots 0 and 1 and appended back in the
 * same order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F001 : IMsgAnalyze
    {
        public int MsgID { get { return 0xF001; } }

        public MsgType MsgType { get { return MsgType.YKT_Tcp; } }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject baseObject = pwMessageBagData[0] as BaseObject;
            IdentityGUID identityGUID = (IdentityGUID)pwMessageBagData[1];
            // The Ex-form object is written before the GUID, and ToBody reads them in that order,
            // because offSet only moves forward.
            BaseParseUtility.WriteClassEx(stream, baseObject);
            BaseParseUtility.WriteClass(stream, identityGUID, true);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bodyByteArray, ref offSet, true);

            pwMessageBagData.Add(baseObject);
            pwMessageBagData.Add(identityGUID);
        }
    }

}
