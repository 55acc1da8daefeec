/*
 * Parses response 0x77 as a single unsigned 32-bit value and appends it to paramDatas. Nothing is
 * serialized.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 目前查勤服务器 0x00000077
    /// <summary>目前查勤服务器 0x00000077 </summary>
    class Response_0x00000077 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID reports 0x1077, not 0x77.
            get { return 0x1077; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The value is added as a boxed uint, so consumers must unbox it as uint. Unboxing it
            // as int throws InvalidCastException.
            uint CurrentProber = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            paramDatas.Add(CurrentProber);
        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
    #endregion
}
