/*
 * Converts request message 0x00804013 between msgDataList and bytes: a BaseObject followed by a
 * FireFightingAlarmType. The enum goes out through WriteObject and comes back through ReadInt32,
 * and the list keeps the object at index 0 and the enum at index 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804013 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804013;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            FireFightingAlarmType alarmType = (FireFightingAlarmType)msgDataList[1];

            stream.WriteClassEx(obj);
            stream.WriteObject(alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The cast from int does not check the value, so a number not defined in
            // FireFightingAlarmType is kept as is.
            FireFightingAlarmType alarmType = (FireFightingAlarmType)bytes.ReadInt32(ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(alarmType);
        }
        #endregion
    }
}
