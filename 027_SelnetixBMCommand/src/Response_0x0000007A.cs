/*
 * Reads a 32-bit unsigned count and then that many AuthorizeCardInfoBM records, and appends both
 * the count and the list to paramDatas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x0000007A : IMsgAnalyze
    {
        public int MsgID { get { return 4218; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<AuthorizeCardInfoBM> authorizeCardInfoBMs = new List<AuthorizeCardInfoBM>();

            // A count of 0 gives an empty list. A count of 2 reads two records back to back, each
            // ReadClassV2 call starting where the previous one left offSet.
            UInt32 number = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);

            for (int i = 0; i < number; i++)
            {
                AuthorizeCardInfoBM authorizeCardInfoBM = BaseParseUtility.ReadClassV2<AuthorizeCardInfoBM>(bodyByteArray, ref offSet);

                authorizeCardInfoBMs.Add(authorizeCardInfoBM);
            }

            // paramDatas[0] is the UInt32 count and paramDatas[1] is the
            // List<AuthorizeCardInfoBM>, whose length equals the count once the loop finishes.
            paramDatas.Add(number);
            paramDatas.Add(authorizeCardInfoBMs);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
        }
    }
}
