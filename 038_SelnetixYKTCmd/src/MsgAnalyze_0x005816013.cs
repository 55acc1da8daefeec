/*
 * Handles a request made of a BaseObject and a FireFightingAlarmType value. ToBytes writes the
 * object, then the enum. ToBody reads the object, then the enum as a 32-bit integer, and appends
 * both to msgDataList in that order.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816013 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816013; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// FireFightingAlarmType type
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // Unboxing the enum throws NullReferenceException when the slot is null.
            FireFightingAlarmType type = (FireFightingAlarmType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteObject<FireFightingAlarmType>(stream, type);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// FireFightingAlarmType type
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // The cast accepts any 32-bit value, including ones that match no named member of the
            // enum, since C# does not check enum casts.
            FireFightingAlarmType type = (FireFightingAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(type);

        }
        #endregion
    }
}
