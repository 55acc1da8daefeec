/*
 * Returns a list of BaseObject values in a response. ToBytes writes the List<BaseObject> at
 * msgDataList[0] with WriteClassListEx. ToBody reads it back with ReadClassListEx, creating each
 * element through BaseObject.InstanceCreator, then appends the whole list as one entry.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060006：返回对象列表
    /// </summary>
    public class MsgAnalyze_0x00060006 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060006; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // An element that is not a List<BaseObject> yields null here.
            List<BaseObject> ls = msgDataList[0] as List<BaseObject>;

            stream.WriteClassListEx<List<BaseObject>, BaseObject>(ls);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseObject> ls = bytes.ReadClassListEx<List<BaseObject>, BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(ls);
        }
        #endregion
    }
}
