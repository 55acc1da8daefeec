/*
 * Converts request message 0x00804015 between msgDataList and bytes: a BaseObject followed by a
 * BanditAlarmType. ToBody rebuilds the two-item list in the order ToBytes reads it, reading the
 * enum back as a 32-bit integer.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804015 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804015;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            BanditAlarmType alarmType = (BanditAlarmType)msgDataList[1];

            stream.WriteClassEx(obj);
            stream.WriteObject(alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // offSet already points past the BaseObject here, so the integer read begins right
            // after it.
            BanditAlarmType alarmType = (BanditAlarmType)bytes.ReadInt32(ref offSet);

            msgDataList.Add(obj);
            msgDataList.Add(alarmType);
        }
        #endregion
    }
}
