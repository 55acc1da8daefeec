/*
 * Handles a request that carries a BaseObject plus three alarm-type enums for fire fighting, smog
 * and bandit alarms. ToBytes writes them from list slots 0 to 3 in that order. ToBody reads them
 * back in the same order, each enum through a 32-bit integer read and a cast, then appends them so
 * the slot positions match ToBytes.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804005 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804005;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            // This direct cast unboxes the slot, so it throws NullReferenceException if slot 1 is
            // null.
            FireFightingAlarmType fireFightingType = (FireFightingAlarmType)msgDataList[1];
            SmogAlarmType smogAlarmType = (SmogAlarmType)msgDataList[2];
            BanditAlarmType banditAlarmType = (BanditAlarmType)msgDataList[3];

            BaseParseUtility.WriteClassEx(stream, action);
            BaseParseUtility.WriteObject(stream, fireFightingType);
            BaseParseUtility.WriteObject(stream, smogAlarmType);
            BaseParseUtility.WriteObject(stream, banditAlarmType);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // No range check follows the cast, so an integer outside FireFightingAlarmType's
            // members is kept as that number.
            FireFightingAlarmType fireFightingType = (FireFightingAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            SmogAlarmType smogAlarmType = (SmogAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            BanditAlarmType banditAlarmType = (BanditAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(action);
            msgDataList.Add(fireFightingType);
            msgDataList.Add(smogAlarmType);
            msgDataList.Add(banditAlarmType);
        }
    }

}
