/*
 * Reads one byte from the body of response 0x100D, casts it to FireFightingAlarmType64, and
 * appends the value to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000000D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        
        public int MsgID
        {
            get { return 0x100D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The enum cast does no range check. A byte that matches no named member is passed on
            // unchanged as its numeric value.
            FireFightingAlarmType64 fireFightingAlarmType64 = (FireFightingAlarmType64) BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            
            paramDatas.Add(fireFightingAlarmType64);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
