/*
 * Serializes request 90 (0x5A) as the SDID followed by a UInt32 time, written as its decimal
 * digits in ASCII.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5A 设置防重刷时间
    /// </summary>
    class Request_0x0000005A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 90; }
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
            SDIDType sdid = (SDIDType)paramDatas[0];
            // The value must be boxed as UInt32, because a boxed int fails the unboxing cast.
            UInt32 time = (UInt32)paramDatas[1];

            BaseParseUtility.WriteObject(stream, (byte)sdid);//SDA
            // The digit count varies with the value and there is no padding: 30 gives two bytes,
            // while 4294967295 gives ten.
            BaseParseUtility.WriteObject(stream, Encoding.ASCII.GetBytes(time.ToString()));//Time
        }

    }
}
