/*
 * Serializes request 81 (0x51) as three values in a fixed order: the SDID, then an open time and
 * an interval time taken straight from paramDatas as bytes.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x51 设置信号灯时间 次段停留时间
    /// </summary>
    class Request_0x00000051 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 81; }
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
            // Both times must be boxed as byte. A boxed int, even 5, fails the unboxing cast with
            // InvalidCastException.
            byte openTime = (byte)paramDatas[1];
            byte intervalTime = (byte)paramDatas[2];

            BaseParseUtility.WriteObject(stream, (byte)sdid);  //SDID
            BaseParseUtility.WriteObject(stream, openTime);    //Open
            BaseParseUtility.WriteObject(stream, intervalTime); //Interval
        }

    }
}
