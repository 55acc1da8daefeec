/*
 * Decodes the response that carries the device's time-check settings. ToBody reads two single
 * bytes from the body, starting at the caller's offset, and appends them to paramDatas in the
 * order they were read. ToBytes writes nothing to the stream.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    /// <summary>
    /// 查询设备校时参数应答
    /// 编码：0x0000001E
    /// </summary>
    class Response_0x0000001E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0000001E;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Casting a byte to TimeCheckMode keeps values the enum does not name as plain
            // numbers. For a body of 0x01, 0x08 at offset 0, this gives mode 1 and the next read
            // gives 8.
            var timeCheckMode = (TimeCheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet); //校时状态
            var timeCheckTimeOffset = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);//校时偏移时间（单位：时）

            // Entries keep wire order, so index 0 is the mode and index 1 is the offset.
            paramDatas.Add(timeCheckMode);
            paramDatas.Add(timeCheckTimeOffset);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

        }

        #endregion
    }
}
