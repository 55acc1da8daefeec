/*
 * Parses the body of response 0x103B into one DoorWorkModeInfo object through ReadClassV2 and
 * appends it to paramDatas. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000003B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x103B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The byte layout and size come from DoorWorkModeInfo. This method adds no checks on
            // the result.
            DoorWorkModeInfo doorWorkModeInfo = BaseParseUtility.ReadClassV2<DoorWorkModeInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(doorWorkModeInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
