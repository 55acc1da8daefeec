/*
 * Decodes the response that carries the signal-strength settings. ToBody takes one unsigned 32-bit
 * wait time from the body at the caller's offset and appends it to paramDatas. Nothing is written
 * by ToBytes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    /// <summary>
    /// 查询信号强度相关参数应答
    /// 编码：0x00000020
    /// </summary>
    class Response_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00000020;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Because offSet is a ref parameter, the caller sees whatever position ReadUInt32
            // leaves after reading this field.
            var signalStrengthWaitTime = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);//信号强度等待时间
            paramDatas.Add(signalStrengthWaitTime);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

        }

        #endregion
    }
}
