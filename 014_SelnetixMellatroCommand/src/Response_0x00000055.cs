/*
 * Decodes response 0x55 into two bytes: a TimeCheckMode selector followed by a raw time value.
 * They are added in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置开门时间和延迟报警时间.
    /// </summary>
    class Response_0x00000055 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x55; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            TimeCheckMode timeCheck = (TimeCheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // otherTime stays a byte, so its range is 0 to 255 and it is boxed in paramDatas as
            // byte, not int.
            byte otherTime = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(timeCheck);
            paramDatas.Add(otherTime);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
