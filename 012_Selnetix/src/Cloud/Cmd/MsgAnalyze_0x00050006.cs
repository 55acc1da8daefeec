/*
 * Carries a single ObjectType value in a request. ToBytes writes it with the generic WriteObject,
 * while ToBody reads a 32-bit integer at offSet and casts it back to ObjectType.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050006：获取对象集合
    /// </summary>
    public class MsgAnalyze_0x00050006 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050006; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            ObjectType tp = (ObjectType)msgDataList[0];

            stream.WriteObject<ObjectType>(tp);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // An enum cast does not check its value, so an integer with no matching ObjectType
            // member still becomes an ObjectType.
            ObjectType tp = (ObjectType)bytes.ReadInt32(ref offSet);
            msgDataList.Add(tp);
        }
        #endregion
    }
}
