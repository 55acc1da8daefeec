/*
 * Encodes and decodes a request that holds a BaseObject and a DeviceAlarmType value. ToBytes
 * writes the object, then the enum. ToBody reads the object, then the enum, and appends both to
 * msgDataList.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581600B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00581600B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// DeviceAlarmType type
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // Unboxing throws NullReferenceException if the slot is null, unlike the as-cast
            // above, which yields null.
            DeviceAlarmType type = (DeviceAlarmType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteObject<DeviceAlarmType>(stream, type);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// DeviceAlarmType type
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // The enum is read back from a 32-bit integer, so it must have been written in four
            // bytes for the offSet handed back to the caller to be correct.
            DeviceAlarmType type = (DeviceAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(type);

        }
        #endregion
    }
}
