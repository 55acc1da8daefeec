/*
 * Serializes request 74 (0x4A) as an SDID followed by a HolidayFuncType. Both are read
 * positionally from paramDatas and narrowed to byte, and no date is part of this body.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置指定节假日功能 4A
    /// </summary>
    class Request_0x0000004A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 74; }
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
            HolidayFuncType hft = (HolidayFuncType)paramDatas[1];

            // Order matters here: the SDID goes first, then the holiday function value.
            BaseParseUtility.WriteObject(stream, (byte)sdid);
            BaseParseUtility.WriteObject(stream, (byte)hft);
        }
    }
}
