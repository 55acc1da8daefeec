/*
 * Parses response 0x8F into one AreaFQHFunctionInfo object and adds it to paramDatas. ToBytes
 * writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 开始和发送或接收语音对讲数据 0x0000008F
    /// <summary>开始和发送或接收语音对讲数据 0x0000008F </summary>
    class Response_0x0000008F : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID reports 0x108F. Response_0x00000091 parses the same AreaFQHFunctionInfo type
            // under 0x1091, so the two differ only in ID.
            get { return 0x108F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // How ReadClassV2 walks AreaFQHFunctionInfo defines the whole layout, so changing that
            // type changes what both 0x108F and 0x1091 accept.
            AreaFQHFunctionInfo info = BaseParseUtility.ReadClassV2<AreaFQHFunctionInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(info);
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
