/*
 * Reads a signed 32-bit count and then that many PwdInfo records, and returns only the list; the
 * count itself is not added to paramDatas.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000071 : IMsgAnalyze
    {
        public int MsgID { get { return 4209; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            int number;
            List<PwdInfo> pwdInfos = new List<PwdInfo>();
            // Because number is signed, a count of 0 or any negative value skips the loop and
            // yields an empty list. A count of 3 reads three records in sequence, each ReadClassV2
            // call starting where the last one left offSet.
            number = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);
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
