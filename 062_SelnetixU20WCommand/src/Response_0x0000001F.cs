/*
 * Decodes the response that carries the device's time-check wait time. ToBody reads one unsigned
 * 32-bit value from the body at the caller's offset and adds it to paramDatas as the only entry.
 * ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    /// <summary>
    /// 查询设备校时等待时间应答
    /// 编码：0x0000001F
    /// </summary>
    class Response_0x0000001F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0000001F;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            var timeCheckWaitTime = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);//校时等待时间
            // The value is added as a boxed uint, so readers must unbox it as uint; unboxing it as
            // int throws InvalidCastException.
            paramDatas.Add(timeCheckWaitTime);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

        }

        #endregion
    }
}
