/*
 * Returns a single BaseObject in a response. ToBytes writes msgDataList[0], and ToBody creates the
 * object through BaseObject.InstanceCreator while reading at offSet, then appends it as the single
 * list entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060005：返回单条对象
    /// </summary>
    public class MsgAnalyze_0x00060005 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060005; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An element that is not a BaseObject becomes null here rather than throwing.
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
