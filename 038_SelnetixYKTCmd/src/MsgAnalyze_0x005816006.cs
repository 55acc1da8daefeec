/*
 * Serializes and parses a request whose body is a BaseObject followed by a dictionary that maps
 * each TimeIntervalGroup to a list of TimeIntervalInfoV2. ToBytes writes the object, then the
 * entry count, then each key with its list. ToBody reads those fields back in the same order, each
 * read starting at the offSet the previous one left, and appends the object and the rebuilt
 * dictionary to msgDataList. The write order and the read order together define the layout, so
 * neither can change without the other.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816006 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;

            Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> dict = msgDataList[1] as Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            // The count goes before the pairs so ToBody knows how many to read; a null dictionary
            // from the as-cast throws here.
            BaseParseUtility.WriteObject(stream, dict.Count);
            foreach (KeyValuePair<TimeIntervalGroup, List<TimeIntervalInfoV2>> p in dict)
            {
                BaseParseUtility.WriteObject<TimeIntervalGroup>(stream, p.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, p.Value);
            }
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> dict = new Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>();
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count;i++ )
            {
                // The key is read as a 32-bit integer and cast back to the enum.
                TimeIntervalGroup group = (TimeIntervalGroup)BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<TimeIntervalInfoV2> value = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);
                // Add throws ArgumentException if the same group appears twice in the data.
                dict.Add(group, value);
            }

            msgDataList.Add(obj);
            msgDataList.Add(dict);

        }
        #endregion
    }
}
