/*
 * Encodes and decodes a request made of a BaseObject and a BanditAlarmType. ToBytes writes the
 * object, then the enum value. ToBody reads them back in that order and appends them to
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
    public class MsgAnalyze_0x005816015 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x005816015; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }
        /// <summary>
        /// Out
        /// //包含信息
        ///BaseObject entity  -- 数据库对象
        /// BanditAlarmType type
        ///Void
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // The enum is unboxed, which throws if msgDataList[1] is null.
            BanditAlarmType type = (BanditAlarmType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, obj);
            BaseParseUtility.WriteObject<BanditAlarmType>(stream, type);
        }

        /// <summary>
        ///In
        //包含信息
        ///BaseObject entity  -- 数据库对象
        /// BanditAlarmType type
        ///Void
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, p => BaseObject.InstanceCreator.CreateInstance<BaseObject>(p));
            // The value is read as a 32-bit integer and cast, so an undefined number still yields
            // a BanditAlarmType value rather than an error.
            BanditAlarmType type = (BanditAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            // Both results are appended, so they take indices 0 and 1 only when the list starts
            // empty.
            msgDataList.Add(obj);
            msgDataList.Add(type);

        }
        #endregion
    }
}
