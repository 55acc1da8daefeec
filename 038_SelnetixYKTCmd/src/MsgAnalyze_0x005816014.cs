/*
 * Serializes and parses a request holding a BaseObject and a SmogAlarmType. ToBytes writes both in
 * order from msgDataList indices 0 and 1. ToBody reads them in the same order, letting offSet move
 * past each, and appends them to msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816014 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816014; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// SmogAlarmType type
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // Unlike the as-cast above, this unboxing throws on null instead of yielding a
            // default.
            SmogAlarmType type = (SmogAlarmType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteObject<SmogAlarmType>(stream, type);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// SmogAlarmType type
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // Four bytes are read for the enum, so the writer must emit it at that width for
            // offSet to come out right.
            SmogAlarmType type = (SmogAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(type);

        }
        #endregion
    }
}
