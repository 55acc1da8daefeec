/*
 * Serializes request message 0x0080400C as a BaseObject then a DeviceAlarmType, and parses it
 * back. ToBody rebuilds msgDataList in the same index order that ToBytes reads from, and offSet
 * ends just past the enum value.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400C;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // Unboxing with a direct cast throws InvalidCastException if index 1 does not hold a
            // DeviceAlarmType, unlike the as cast above.
            DeviceAlarmType alarmType = (DeviceAlarmType)msgDataList[1];

            stream.WriteClassEx(obj);
            stream.WriteObject(alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            DeviceAlarmType alarmType = (DeviceAlarmType)bytes.ReadInt32(ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(alarmType);
        }
        #endregion
    }
}
