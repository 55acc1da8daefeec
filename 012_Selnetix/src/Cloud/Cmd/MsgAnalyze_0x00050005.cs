/*
 * Carries a single BaseObject in a query request. ToBytes writes msgDataList[0], and ToBody
 * rebuilds it through BaseObject.InstanceCreator from the bytes at offSet and appends it, leaving
 * offSet just past the object.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050005：查询
    /// </summary>
    public class MsgAnalyze_0x00050005 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050005; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            stream.WriteClassEx<BaseObject>(obj);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is passed by ref so the caller can go on reading after this body.
            BaseObject obj = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(obj);
        }
        #endregion
    }
}
