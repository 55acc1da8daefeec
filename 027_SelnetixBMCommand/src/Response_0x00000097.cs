/*
 * Maps the single status byte of response 0x97 to a bool in paramDatas. The class has no
 * serialization logic.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 设置常用短语 0x00000097
    /// <summary>设置常用短语 0x00000097 </summary>
    class Response_0x00000097 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1097; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The bool is boxed when added, so consumers read it back with a (bool) unboxing cast.
            // Any byte other than 0x01 yields false.
            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 0x01;
            paramDatas.Add(state);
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
