/*
 * Parses the body of response 0x103E into one LockedInfo object and appends it to paramDatas.
 * ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x0000003E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x103E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 takes the field layout from LockedInfo. offSet goes by ref so the caller
            // sees any advance.
            LockedInfo lockedInfo = BaseParseUtility.ReadClassV2<LockedInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(lockedInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
