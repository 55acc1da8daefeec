/*
 * Parses the body of response 0x1041 into one GoOutDoorSwitchInfo object and appends it to
 * paramDatas. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000041 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1041; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The field order and byte count come from GoOutDoorSwitchInfo through ReadClassV2,
            // not from this method.
            GoOutDoorSwitchInfo outDoorSwitchInfo = BaseParseUtility.ReadClassV2<GoOutDoorSwitchInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(outDoorSwitchInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
