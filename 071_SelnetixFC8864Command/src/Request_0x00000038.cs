/*
 * Request 0x38 (56) whose body comes from the List<byte> in the first parameter, converted with
 * ToArray and written by BaseParseUtility.WriteByteArrayV2.
 */
using Selnetix.Comm;
using System.IO;
using System.Collections.Generic;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000038 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x38; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // If the element is not a List<byte>, data is null and ToArray throws
            // NullReferenceException.
            List<byte> data = paramDatas[0] as List<byte>;
            BaseParseUtility.WriteByteArrayV2(stream, data.ToArray());
        }
    }
}
