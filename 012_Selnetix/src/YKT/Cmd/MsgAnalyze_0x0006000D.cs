/*
 * Encodes BaseObject lists keyed by ObjectType. The body is a group count, then for each group the
 * key followed by the list written by WriteClassListEx. ToBody reads each key as an Int32, reads
 * the list with ReadClassListEx and appends the rebuilt dictionary as one entry.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 终端业务操作 解析答复报文
    /// </summary>
    public class MsgAnalyze_0x0006000D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0006000D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<ObjectType, List<BaseObject>> objectTypeDict = msgDataList[0] as Dictionary<ObjectType, List<BaseObject>>;
            // A null or wrongly typed entry 0 becomes a group count of 0, which decodes to an
            // empty dictionary.
            if (objectTypeDict != null)
            {
                BaseParseUtility.WriteObject(stream, objectTypeDict.Count);
                foreach (var item in objectTypeDict)
                {
                    BaseParseUtility.WriteObject<ObjectType>(stream, item.Key);
                    BaseParseUtility.WriteClassListEx<List<BaseObject>, BaseObject>(stream, item.Value);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<ObjectType, List<BaseObject>> objectTypeDict = new Dictionary<ObjectType, List<BaseObject>>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                ObjectType objectType = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<BaseObject> baseObjectList = BaseParseUtility.ReadClassListEx<List<BaseObject>, BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
                // A repeated key still has its list read, which keeps offSet in step, but that
                // list is dropped and the first one read is kept. Every key read is stored
                // whatever list it came with. Example: (A, [x]), (A, [y, z]) decodes to A with
                // [x].
                if (!objectTypeDict.ContainsKey(objectType))
                {
                    objectTypeDict.Add(objectType, baseObjectList);
                }
            }
            msgDataList.Add(objectTypeDict);
        }
    }
}
