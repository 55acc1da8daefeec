/*
 * Returns one saved BaseObject in a response. ToBytes writes msgDataList[0], and ToBody rebuilds
 * it through BaseObject.InstanceCreator, advancing offSet past it, then appends it as the only
 * entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060003：返回保存的对象
    /// </summary>
    public class MsgAnalyze_0x00060003 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060003; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An element of another type becomes null here rather than throwing.
            BaseObject obj = msgDataList[0] as BaseObject;

            stream.WriteClassEx<BaseObject>(obj);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(obj);
        }
        #endregion
    }
}
