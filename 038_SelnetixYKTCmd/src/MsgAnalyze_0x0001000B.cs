/*
 * Encodes message 0x0001000B's body from a Dictionary<ObjectType, List<BaseObject>> as an entry
 * count followed, for each entry, by the ObjectType key and its BaseObject list. ToBody reads the
 * same layout and appends a new dictionary to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 添加变化数据
    /// </summary>
    public class MsgAnalyze_0x0001000B : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0001000B;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            Dictionary<ObjectType, List<BaseObject>> dict = msgDataList[0] as Dictionary<ObjectType, List<BaseObject>>;
            // A missing dictionary is written as a count of 0, which ToBody decodes as an empty
            // dictionary rather than null.
            if (dict == null)
            {
                stream.WriteObject(0);
            }
            else
            {
                stream.WriteObject(dict.Count);
                foreach (var item in dict)
                {
                    stream.WriteObject<ObjectType>(item.Key);
                    stream.WriteClassListEx<List<BaseObject>, BaseObject>(item.Value);
                }
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<ObjectType, List<BaseObject>> dict = new Dictionary<ObjectType, List<BaseObject>>();
            
            int count = bytes.ReadInt32(ref offSet);
            for (int i = 0; i < count; i++)
            {
                // The key is read as an Int32 and cast to ObjectType, so this read has to match
                // how WriteObject<ObjectType> writes the key.
                ObjectType objType = (ObjectType)bytes.ReadInt32(ref offSet);
                List<BaseObject> dataList = bytes.ReadClassListEx<List<BaseObject>, BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);


                // Add throws ArgumentException on a repeated ObjectType, unlike the decoder for
                // message 0x00010007, which keeps the first entry.
                dict.Add(objType, dataList);
            }

            msgDataList.Add(dict);
        }
    }
}
