/*
 * Carries an IdentityGUID followed by a set of ObjectType values in a delete request. ToBytes
 * takes them from msgDataList positions 0 and 1 and writes them in that order. ToBody reads them
 * back in the same order and appends them, so the list indices match on both sides.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050008：删除对象集合
    /// </summary>
    public class MsgAnalyze_0x00050008 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050008; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            IdentityGUID id = (IdentityGUID)msgDataList[0];
            HashSet<ObjectType> hsType = (HashSet<ObjectType>)msgDataList[1];

            stream.WriteClass<IdentityGUID>(id, true);
            stream.WriteObject<HashSet<ObjectType>, ObjectType>(hsType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID id = bytes.ReadClass<IdentityGUID>(ref offSet, true);
            // Read only after the identity, because offSet then points past it.
            HashSet<ObjectType> hsType = bytes.ReadObject<HashSet<ObjectType>, ObjectType>(ref offSet);

            msgDataList.Add(id);
            msgDataList.Add(hsType);
        }
        #endregion
    }
}
