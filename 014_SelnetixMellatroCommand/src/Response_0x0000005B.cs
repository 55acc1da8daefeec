/*
 * Decodes response 0x5B from a door index byte, a time-group byte and two 6-character ASCII fields
 * that stay as strings. They are appended as door, group, open-door time and alarm time.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 门磁报警事件1.
    /// </summary>
    class Response_0x0000005B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x5B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            
            GroupIndex timeGroupIndex = (GroupIndex)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The two text fields are read back to back through the ref offset, so the alarm time
            // starts six characters after the open-door time. Neither field is converted to a
            // number.
            string groupOpenDoorTime = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);

            string groupAlarmTime = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);

            paramDatas.Add(doorIndex);
            paramDatas.Add(timeGroupIndex);
            paramDatas.Add(groupOpenDoorTime);
            paramDatas.Add(groupAlarmTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
