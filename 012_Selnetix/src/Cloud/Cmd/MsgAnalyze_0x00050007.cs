/*
 * Carries one IdentityGUID in a delete request. ToBytes writes msgDataList[0] with WriteClass and
 * ToBody reads it with ReadClass, both passing the same true flag, then appends the identity as
 * the only list entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050007：删除对象
    /// </summary>
    public class MsgAnalyze_0x00050007 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050007; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A direct cast, so an element of another type throws here.
            IdentityGUID id = (IdentityGUID)msgDataList[0];

            stream.WriteClass<IdentityGUID>(id, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID id = bytes.ReadClass<IdentityGUID>(ref offSet, true);

            msgDataList.Add(id);
        }

        #endregion
    }
}
