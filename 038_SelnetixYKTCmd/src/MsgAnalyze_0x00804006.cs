/*
 * Sends a BaseObject plus a dictionary that maps each TimeIntervalGroup to a list of
 * TimeIntervalInfoV2 entries. ToBytes writes the action, then the entry count, then for each entry
 * its key followed by its list. ToBody reads the count first and repeats key-then-list that many
 * times through one shared offSet, then appends the action and the dictionary in that order.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804006 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804006;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeInfo = msgDataList[1] as Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>;

            BaseParseUtility.WriteClassEx(stream, action);
            // timeInfo comes from an `as` cast, so if slot 1 holds any other type it is null and
            // this Count access throws NullReferenceException.
            BaseParseUtility.WriteObject(stream, timeInfo.Count);
            foreach (var item in timeInfo)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, item.Value);
            }
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeInfo = new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>();
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // A count of 0, or any negative value, skips the loop and yields an empty dictionary.
            int itemCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < itemCount; i++)
            {
                TimeIntervalGroup key = (TimeIntervalGroup)BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<TimeIntervalInfoV2> value = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);

                // Add throws ArgumentException if the same group key appears twice in the bytes.
                timeInfo.Add(key, value);
            }


            msgDataList.Add(action);
            msgDataList.Add(timeInfo);
        }
    }

}
