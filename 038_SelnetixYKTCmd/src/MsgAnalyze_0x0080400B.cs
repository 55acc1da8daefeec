/*
 * Converts request message 0x0080400B between msgDataList and bytes: a BaseObject followed by a
 * DeviceAlarmType value. ToBody reads the fields in the order ToBytes writes them and appends them
 * at the same indexes, so both methods must change together.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400B;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            DeviceAlarmType alarmType = (DeviceAlarmType)msgDataList[1];

            stream.WriteClassEx(obj);
            stream.WriteObject(alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The enum is read back as a 32-bit integer and cast, so a number not defined in
            // DeviceAlarmType still passes through unchanged.
            DeviceAlarmType alarmType = (DeviceAlarmType)bytes.ReadInt32(ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(alarmType);
        }
        #endregion
    }
}
