/*
 * Carries one BaseObject in a save request. ToBytes writes msgDataList[0], and ToBody creates the
 * object through BaseObject.InstanceCreator while reading at offSet, then appends it as the single
 * list entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050004：保存（添加修改）Operator对象；
    /// </summary>
    public class MsgAnalyze_0x00050004 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050004; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An element of another type becomes null here instead of causing a cast error.
            BaseObject vObj = msgDataList[0] as BaseObject;

            stream.WriteClassEx<BaseObject>(vObj);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject vObj = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(vObj);
        }
        #endregion
    }
}
