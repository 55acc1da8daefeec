/*
 * Encodes a response holding a dictionary from ObjectType to lists of BaseObject values, using the
 * same layout as 0x00060007: a count, then each key followed by its list. ToBody reads that many
 * pairs and appends one dictionary to msgDataList.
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
    /// 0x00060008：返回对象集合
    /// </summary>
    public class MsgAnalyze_0x00060008 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060008; } }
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
                // A null or mistyped element is written as a count of 0, so the reader builds an
                // empty dictionary and reads no pairs.
                stream.WriteObject(0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            Dictionary<ObjectType, List<BaseObject>> dic = new Dictionary<ObjectType, List<BaseObject>>();
            int count = bytes.ReadInt32(ref offSet);
            for (int i = 0; i < count; i++)
            {
                // The key is read as a 32-bit integer and cast, which accepts values that have no
                // named ObjectType member.
                ObjectType tp = (ObjectType)bytes.ReadInt32(ref offSet);
                List<BaseObject> ls = bytes.ReadClassListEx<List<BaseObject>, BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

                // A duplicate key keeps its first list. With a count of 3 and keys A, B, A, the
                // result has two entries.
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
