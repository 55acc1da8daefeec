/*
 * Reads one OpenDoorTimeoutInfo through ReadClassV2, starting at offSet and moving it forward, and
 * appends that object as the only entry of paramDatas; ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000054 : IMsgAnalyze
    {
        public int MsgID { get { return 4180; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            OpenDoorTimeoutInfo openDoorTimeoutInfo = BaseParseUtility.ReadClassV2<OpenDoorTimeoutInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(openDoorTimeoutInfo);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
