/*
 * Decodes a signed 32-bit count and that many PwdInfo records, and puts only the resulting
 * List<PwdInfo> into paramDatas.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000073 : IMsgAnalyze
    {
        public int MsgID { get { return 4211; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<PwdInfo> pwdInfos = new List<PwdInfo>();
            // A count of zero or below leaves the list empty. Otherwise each record is read from
            // where the previous ReadClassV2 call left offSet.
            int number = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);
            for (int i = 0; i < number; i++)
            {
                PwdInfo pwdInfo = BaseParseUtility.ReadClassV2<PwdInfo>(bodyByteArray, ref offSet);
                pwdInfos.Add(pwdInfo);
            }
            paramDatas.Add(pwdInfos);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
