/*
 * Encodes and decodes a dictionary that maps each ObjectType to a list of BaseObject items as the
 * body of a Response message. ToBytes writes the entry count, then for each entry the key, the
 * list count and every object through WriteClassEx. ToBody reads the same sequence with one shared
 * offSet and appends a single rebuilt dictionary to msgDataList, so both sides must keep this
 * field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到数据同步指定
    /// </summary>
    public class MsgAnalyze_0x0001000D : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0001000D;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // msgDataList[0] must hold exactly this dictionary type, because the as cast gives
            // null for anything else and dic.Count then throws.
            Dictionary<ObjectType, List<BaseObject>> dic = msgDataList[0] as Dictionary<ObjectType, List<BaseObject>>;
            //写入字典项个数
            BaseParseUtility.WriteObject(stream, dic.Count);
            foreach (KeyValuePair<ObjectType, List<BaseObject>> pair in dic)
            {
                //写入对象类型
                BaseParseUtility.WriteObject(stream, pair.Key);
                if (pair.Value != null)
                {
                    //写入列表个数
                    BaseParseUtility.WriteObject(stream, pair.Value.Count);
                    foreach (BaseObject item in pair.Value)
                    {
                        BaseParseUtility.WriteClassEx(stream, item);
                    }
                }
                else
                {
                    // A null list goes out as count 0, so the reader cannot tell it apart from an
                    // empty list.
                    BaseParseUtility.WriteObject(stream, 0);
                }
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<ObjectType, List<BaseObject>> dic = new Dictionary<ObjectType, List<BaseObject>>();
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                //读取字典对象类型
                ObjectType key = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
                for (int j = 0; j < count; j++)
                {
                    //读取对象
                    BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
                    // A key gets an entry only when an object is read for it, so a key sent with
                    // count 0 is missing from the result; a repeated key adds to its existing
                    // list.
                    if (!dic.ContainsKey(key))
                    {
                        dic.Add(key, new List<BaseObject>() { obj });
                    }
                    else
                    {
                        dic[key].Add(obj);
                    }
                }
            }
            msgDataList.Add(dic);
        }
    }
}
