/*
 * Decodes the response that carries the positioning-cycle setting. ToBody reads a single unsigned
 * 32-bit value from the body at the caller's offset and appends it to paramDatas. ToBytes writes
 * nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    /// <summary>
    /// 查询定位周期相关参数应答
    /// 编码：0x00000021
    /// </summary>
    class Response_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00000021;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Despite its name, waitTime holds the positioning cycle. It is appended as a boxed
            // uint, so readers must unbox it as uint.
            var waitTime = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);//定位周期
            paramDatas.Add(waitTime);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

        }

        #endregion
    }
}
