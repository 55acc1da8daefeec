/*
 * Reads two 16-bit values from the body of response 0x104A with ReadUInt16Rev. It appends the
 * first as the up threshold and the second as the down threshold. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000004A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x104A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Order matters: the up threshold is read first from offSet, and the down threshold
            // from the two bytes that follow.
            ushort upThresholdValue = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            ushort downThresholdValue = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            // Callers find the up value at index 0 and the down value at index 1.
            paramDatas.Add(upThresholdValue);
            paramDatas.Add(downThresholdValue);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
