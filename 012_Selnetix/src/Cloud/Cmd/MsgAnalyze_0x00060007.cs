/*
 * Encodes a response that maps each ObjectType to a list of BaseObject values. ToBytes writes the
 * entry count, then for each pair its key followed by its list. ToBody reads the count and then
 * that many key-and-list pairs, and appends the rebuilt dictionary as one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060007：返回对象列表
    /// </summary>
    public class MsgAnalyze_0x00060007 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060007; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<ObjectType, List<BaseObject>> dic = msgDataList[0] as Dictionary<ObjectType, List<BaseObject>>;
            if (dic != null)
            {
                stream.WriteObject(dic.Count);
                foreach (KeyValuePair<ObjectType, List<BaseObject>> kvp in dic)
                {
                    stream.WriteObject<ObjectType>(kvp.Key);
                    stream.WriteClassListEx<List<BaseObject>, BaseObject>(kvp.Value);
                }
            }
            else
            {
                // A missing or wrongly typed dictionary is sent as a count of 0, which ToBody
                // turns into an empty dictionary.
                stream.WriteObject(0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            Dictionary<ObjectType, List<BaseObject>> dic = new Dictionary<ObjectType, List<BaseObject>>();
            int count = bytes.ReadInt32(ref offSet);
            for (int i = 0; i < count; i++)
            {
                ObjectType tp = (ObjectType)bytes.ReadInt32(ref offSet);
                List<BaseObject> ls = bytes.ReadClassListEx<List<BaseObject>, BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

                // Only the first list for a key is kept, while a repeated key is still read so
                // offSet moves past it. For example, a count of 2 with the same key twice gives
                // one entry holding the first list.
                if (!dic.ContainsKey(tp))
                {
                    dic.Add(tp, ls);
                }
            }

            msgDataList.Add(dic);
        }
        #endregion
    }
}
