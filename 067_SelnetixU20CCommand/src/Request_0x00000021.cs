/*
 * Builds the 0x21 request body from the byte array in paramDatas[0], which WriteByteArrayV2 writes
 * as the whole body. ToBody is left empty.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.U20C.Command
{
    class Request_0x00000021 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x21; }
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
            // An empty paramDatas list throws ArgumentOutOfRangeException here, before anything is
            // written.
            byte[] seed = (byte[])paramDatas[0];
            BaseParseUtility.WriteByteArrayV2(stream, seed);   //App随机数Seed
        }
    }
}
