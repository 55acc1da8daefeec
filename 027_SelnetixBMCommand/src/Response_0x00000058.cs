/*
 * Decodes the response body as one DoorSensorAlarmInfo via ReadClassV2, which advances offSet, and
 * appends that object as the only entry of paramDatas; ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000058 : IMsgAnalyze
    {
        public int MsgID { get { return 4184; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            DoorSensorAlarmInfo doorSensorAlarmInfo = BaseParseUtility.ReadClassV2<DoorSensorAlarmInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(doorSensorAlarmInfo);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
