/*
 * Carries a List<BaseObject> as the body. ToBytes passes data-list entry 0 to WriteClassListEx,
 * and ToBody reads a list with ReadClassListEx and appends the list itself as one data-list entry,
 * not its elements one by one.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 解析答复报文 BaseObject列表
    /// </summary>
    public class MsgAnalyze_0x0001000A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0001000A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as-cast yields null if entry 0 is not a List<BaseObject>, and that null is given
            // to WriteClassListEx unchanged.
            List<BaseObject> baseObjectList = msgDataList[0] as List<BaseObject>;
            BaseParseUtility.WriteClassListEx<List<BaseObject>, BaseObject>(stream, baseObjectList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseObject> baseObjectList = BaseParseUtility.ReadClassListEx<List<BaseObject>, BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(baseObjectList);
        }
    }
}
