/*
 * Encodes request 0x12 as a single ushort, read from paramDatas[0] and written through
 * BaseParseUtility.WriteObjectRev. ToBody does nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 获取当日进出记录 0x00000012
    /// <summary>获取当日进出记录 0x00000012 </summary>
    class Request_0x00000012 : IMsgAnalyze
    {
        /// <summary>报文ID</summary>
        public int MsgID
        {
            get { return 0x12; }
        }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        /// <summary>将报文体的字节数组解析成参数数据集合</summary>
        /// <param name="paramDatas">参数数据集合</param>
        /// <param name="bodyByteArray">报文体的字节数组</param>
        /// <param name="offSet">字节数组位移</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Unboxing to ushort succeeds only for a boxed ushort. A boxed int such as 5 throws
            // InvalidCastException, so callers must add the value as (ushort)5.
            ushort sort = (ushort)paramDatas[0];
            // The Rev writer used here pairs by name with the ReadUInt16Rev and ReadUInt32Rev
            // readers used on the response side.
            BaseParseUtility.WriteObjectRev(stream, sort);
        }
    }
    #endregion
}
