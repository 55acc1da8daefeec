/*
 * Serializes and parses the body of request message 0x0000000D, which is an IdentityGUID followed
 * by a set of ObjectType values.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000000D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000000D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // Slot 0 must hold an IdentityGUID and slot 1 a HashSet<ObjectType>. Both are explicit
            // casts, so a value of any other type throws InvalidCastException instead of becoming
            // null.
            IdentityGUID gUID = (IdentityGUID)msgDataList[0];

            HashSet<ObjectType> objectTypes = (HashSet<ObjectType>)msgDataList[1];
            BaseParseUtility.WriteClass(stream, gUID, true);
            BaseParseUtility.WriteObject<HashSet<ObjectType>, ObjectType>(stream, objectTypes);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reads the GUID and then the set, in the order ToBytes writes them, with each call
            // advancing offSet. They are appended in that order so they sit at indices 0 and 1,
            // where ToBytes reads them.
            IdentityGUID gUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            HashSet<ObjectType> objectTypes = BaseParseUtility.ReadObject<HashSet<ObjectType>, ObjectType>(bytes, ref offSet);
            msgDataList.Add(gUID);
            msgDataList.Add(objectTypes);
        }

        #endregion
    }
}
