/*
 * Decodes response 0x53 into a door index byte and three flags, appended as door, always-open,
 * always-closed and card reader.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置常开常闭开关参数.
    /// </summary>
    class Response_0x00000053 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x53; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The three flags follow the door index in a fixed order. Swapping any two reads would
            // move those flags to each other's list positions.
            bool doorAlwaysOpen = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool doorAlwaysClose = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);
            bool cardReader = BaseParseUtility.ReadByteBoolean(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
            paramDatas.Add(doorAlwaysOpen);
            paramDatas.Add(doorAlwaysClose);
            paramDatas.Add(cardReader);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
