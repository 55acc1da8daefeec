/*
 * Decodes the 0x32 response into a U20CParamInfo that ReadClass reads from offSet, after
 * optionally skipping one leading byte. The struct is appended to paramDatas.
 */
using Selnetix.Comm;
using Selnetix.U20C.Struct;
using System.Collections.Generic;
using System.IO;
//命令代码: 0x32
namespace Selnetix.U20C.Command
{
    class Response_0x00000032 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x32; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // This test reads element 0 whatever offSet is; when it equals 1, one byte is read and
            // discarded so the struct starts after it.
            if (bodyByteArray[0] == 1)
            {
                BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            }

            var U20CParamInfo = BaseParseUtility.ReadClass<Selnetix.U20C.Struct.U20CParamInfo>(bodyByteArray, ref offSet, false);

            paramDatas.Add(U20CParamInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
