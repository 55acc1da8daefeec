/*
 * Parses the body of response 0x1006 into one RunInfo object through ReadClassV2 and appends it to
 * paramDatas. ToBytes is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000006 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        
        public int MsgID
        {
            get { return 0x1006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The byte layout read here is defined by RunInfo, not by this method. The caller
            // finds the result as one element of paramDatas.
            RunInfo runInfo = BaseParseUtility.ReadClassV2<RunInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(runInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
