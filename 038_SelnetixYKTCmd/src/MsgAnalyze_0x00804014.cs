/*
 * Serializes request message 0x00804014 as a BaseObject then a SmogAlarmType, and parses it back.
 * ToBody reads fields in the order ToBytes writes them, advancing offSet, and restores them at the
 * same list indexes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804014 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804014;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // Unboxing requires index 1 to hold a SmogAlarmType; any other type throws
            // InvalidCastException here.
            SmogAlarmType alarmType = (SmogAlarmType)msgDataList[1];

            stream.WriteClassEx(obj);
            stream.WriteObject(alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            SmogAlarmType alarmType = (SmogAlarmType)bytes.ReadInt32(ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(alarmType);
        }
        #endregion
    }
}
