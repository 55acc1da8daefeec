/*
 * Serializes a request that saves a BaseObject together with an IdentityGUID, held at msgDataList
 * positions 0 and 1. ToBody rebuilds the object through BaseObject.InstanceCreator, then reads the
 * identity, and appends both so the list mirrors the order ToBytes used.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050003：保存（添加修改）Operator对象
    /// </summary>
    public class MsgAnalyze_0x00050003 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050003; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject vObj = msgDataList[0] as BaseObject;
            // Unlike the as-cast above, this direct cast throws when the element is of another
            // type.
            IdentityGUID id = (IdentityGUID)msgDataList[1];

            stream.WriteClassEx<BaseObject>(vObj);
            stream.WriteClass<IdentityGUID>(id, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject vObj = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            IdentityGUID id = bytes.ReadClass<IdentityGUID>(ref offSet, true);

            msgDataList.Add(vObj);
            msgDataList.Add(id);
        }
        #endregion
    }
}
