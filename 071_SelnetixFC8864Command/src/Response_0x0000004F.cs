/*
 * Reads two 16-bit values from the body of response 0x104F with ReadUInt16Rev, an index and then a
 * seconds value, and appends them to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000004F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x104F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The reads run in sequence on the shared offSet. The second value comes from the two
            // bytes right after the first.
            ushort alarmIndex = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            ushort sensorSeconds = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            // Callers find the index at position 0 and the seconds at position 1.
            paramDatas.Add(alarmIndex);
            paramDatas.Add(sensorSeconds);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
