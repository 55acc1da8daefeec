/*
 * Handles request message 3, whose body is a BaseObject in Ex class form followed by an
 * IdentityGUID. ToBytes takes the two values from list slots 0 and 1, and ToBody appends them back
 * in that same order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // YKTService IdentityGUID

    public class MsgAnalyze_0x00000003 : IMsgAnalyze
    {
        public int MsgID { get { return 3; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject data = msgDataList[0] as BaseObject;
            IdentityGUID identityGUID = (IdentityGUID)msgDataList[1];
            // The write order must match the read order in ToBody, because each read advances
            // offSet from where the previous one stopped.
            BaseParseUtility.WriteClassEx(stream, data);
            BaseParseUtility.WriteClass(stream, identityGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject data = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(data);
            msgDataList.Add(identityGUID);
        }
    }

}
