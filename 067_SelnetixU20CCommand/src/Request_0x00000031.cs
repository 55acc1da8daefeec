/*
 * Builds the 0x31 request body from two ordered parameters: WriteByteArrayV2 writes a byte array,
 * then WriteClassV2 writes a U20CParamInfo, so the struct follows the seed.
 */
using Selnetix.Comm;
using Selnetix.U20C.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.U20C.Command
{
    class Request_0x00000031 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x31; }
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
            byte[] Seed = (byte[])paramDatas[0];
            // paramDatas[1] must be a U20CParamInfo, and a list with fewer than two items throws
            // ArgumentOutOfRangeException.
            U20CParamInfo ps = (U20CParamInfo)paramDatas[1];
            BaseParseUtility.WriteByteArrayV2(stream, Seed);//Seed
 	        BaseParseUtility.WriteClassV2(stream,ps);//校验参数
        }
    }
}
