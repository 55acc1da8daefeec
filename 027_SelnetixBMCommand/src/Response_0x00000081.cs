/*
 * Reads a 32-bit unsigned count and then that many card numbers. Each card number is turned into a
 * string by ByteArrayToCardNoBM and parsed to UInt64, and the count and the list are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000081 : IMsgAnalyze
    {
        public int MsgID { get { return 4225; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<UInt64> authorizeCardNumberList = new List<UInt64>();

            UInt32 number = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);

            for (int i = 0; i < number; i++)
            {
                // Each call gets 9 as its length argument and advances offSet, so the card numbers
                // are read one after another.
                String authorizeCardNumberStr = FormatConvertHelper.ByteArrayToCardNoBM(bodyByteArray, ref offSet, 9, "");
                // UInt64.Parse throws FormatException on text that is not a plain unsigned integer
                // and OverflowException above 18446744073709551615. Either exception ends the
                // whole parse with nothing added to paramDatas, because the Adds come after the
                // loop.
                UInt64 authorizeCardNumber = UInt64.Parse(authorizeCardNumberStr);
                authorizeCardNumberList.Add(authorizeCardNumber);
            }

            paramDatas.Add(number);
            paramDatas.Add(authorizeCardNumberList);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
