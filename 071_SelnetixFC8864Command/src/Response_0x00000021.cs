/*
 * Parses the body of response 0x1021 into one ReadCardSoundInfo object and appends it to
 * paramDatas. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1021; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 decides the field order and the byte count from ReadCardSoundInfo. This
            // method only forwards the result.
            ReadCardSoundInfo readCardSoundInfo = BaseParseUtility.ReadClassV2<ReadCardSoundInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(readCardSoundInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
