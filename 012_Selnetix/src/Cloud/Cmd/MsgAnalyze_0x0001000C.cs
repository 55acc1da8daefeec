/*
 * Encodes BaseObjects grouped by ObjectType. The body holds the group count, then for each group
 * its ObjectType key, an object count and that many extended-class records. ToBody rebuilds a new
 * dictionary from that layout and appends it as one data-list entry, so the writer must emit each
 * key before its count.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    public class MsgAnalyze_0x0001000C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0001000C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<ObjectType, List<BaseObject>> objectTypeDict = msgDataList[0] as Dictionary<ObjectType, List<BaseObject>>;
            BaseParseUtility.WriteObject(stream, objectTypeDict.Count);
            foreach (var typeGroup in objectTypeDict)
            {
                // ToBody reads this key back with ReadInt32 and casts it to ObjectType, so what
                // WriteObject<ObjectType> emits here must be a 32-bit value for the later offsets
                // to stay aligned.
                BaseParseUtility.WriteObject<ObjectType>(stream, typeGroup.Key);
                if (typeGroup.Value != null)
                {
                    BaseParseUtility.WriteObject(stream, typeGroup.Value.Count);
                    foreach (var baseObject in typeGroup.Value)
                    {
                        BaseParseUtility.WriteClassEx<BaseObject>(stream, baseObject);
                    }
                }
                else
                {
                    // A null group list is written as a zero count, so the reader finds the key
                    // with no objects after it.
                    BaseParseUtility.WriteObject(stream, 0);
                }
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<ObjectType, List<BaseObject>> objectTypeDict = new Dictionary<ObjectType, List<BaseObject>>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                ObjectType objectType = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                int dataCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
                for (int j = 0; j < dataCount; j++)
                {
                    BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
                    // A key is added only when its first object is read, so a group written with
                    // count 0, including one whose list was null, leaves no entry after decoding.
                    // A key repeated in the stream merges into the existing list. Example: groups
                    // (A, 2 objects), (B, 0), (A, 1) decode to A with 3 objects and no B.
                    if (!objectTypeDict.ContainsKey(objectType))
                    {
                        objectTypeDict.Add(objectType, new List<BaseObject>() { baseObject });
                    }
                    else
                    {
                        objectTypeDict[objectType].Add(baseObject);
                    }
                }
            }
            msgDataList.Add(objectTypeDict);
        }

    }
}
