/*
 * Turns the body of response 0x1003 into one IPInfo object and appends it to paramDatas. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000003 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        
        public int MsgID
        {
            get { return 0x1003; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Field order and sizes come from IPInfo and ReadClassV2. This method only stores the
            // object that comes back.
            IPInfo ipInfo = BaseParseUtility.ReadClassV2<IPInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(ipInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
