/*
 * Handles request message 13 (0x0D): an IdentityGUID followed by a HashSet of ObjectType values,
 * taken from list slots 0 and 1. ToBody reads them in the same order and appends both.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // IdentityGUID serviceTypeList

    public class MsgAnalyze_0x0000000D : IMsgAnalyze
    {
        public int MsgID { get { return 13; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            IdentityGUID identityGUID = (IdentityGUID)msgDataList[0];
            HashSet<ObjectType> serviceTypeList = (HashSet<ObjectType>)msgDataList[1];
            
            BaseParseUtility.WriteClass(stream, identityGUID, true);
            // The set uses the WriteObject overload with two type arguments, and ToBody reads it
            // with the matching ReadObject overload. Slot 1 must hold a HashSet<ObjectType> or
            // null, or the cast above throws.
            BaseParseUtility.WriteObject<HashSet<ObjectType>, ObjectType>(stream, serviceTypeList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            HashSet<ObjectType> serviceTypeList = BaseParseUtility.ReadObject<HashSet<ObjectType>, ObjectType>(bytes, ref offSet);
            
            msgDataList.Add(identityGUID);
            msgDataList.Add(serviceTypeList);
        }
    }

}
