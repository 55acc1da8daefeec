/*
 * Serializes request 82 (0x52) as an SDID followed by six enable flags. Each flag is read as a
 * boxed bool from paramDatas[1] to paramDatas[6] and written with WriteBoolean.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x52 设置读卡器标志位，为真则有效
    /// </summary>
    class Request_0x00000052 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 82; }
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
            // paramDatas needs seven entries at fixed positions. The caller's order must match
            // isUseICCard, isUseBigbeating, isUseSmallBeating, isUseSVT, isUsePSAMCard,
            // isUseCustomer.
            bool isUseICCard = (bool)paramDatas[1];
            bool isUseBigbeating = (bool)paramDatas[2];
            bool isUseSmallBeating = (bool)paramDatas[3];
            bool isUseSVT = (bool)paramDatas[4];
            bool isUsePSAMCard = (bool)paramDatas[5];
            bool isUseCustomer = (bool)paramDatas[6];

            BaseParseUtility.WriteObject(stream, (byte)sdid);
            // The writes mirror the read order exactly, so reordering either side moves each flag
            // onto the wrong field.
            BaseParseUtility.WriteBoolean(stream, isUseICCard);
            BaseParseUtility.WriteBoolean(stream, isUseBigbeating);
            BaseParseUtility.WriteBoolean(stream, isUseSmallBeating);
            BaseParseUtility.WriteBoolean(stream, isUseSVT);
            BaseParseUtility.WriteBoolean(stream, isUsePSAMCard);
            BaseParseUtility.WriteBoolean(stream, isUseCustomer);
            
        }
    }
}
