/*
 * Parses response 0x89 as one signed 32-bit integer and appends it to paramDatas. ToBytes is a
 * no-op.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 系统状态 可用磁盘空间大小 0x00000089
    /// <summary>系统状态 可用磁盘空间大小 0x00000089 </summary>
    class Response_0x00000089 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1089; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadInt32Rev yields a signed int, so four bytes forming 0xFFFFFFFF come out as -1.
            // Consumers must unbox the stored value as int.
            int avaliable = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);

            paramDatas.Add(avaliable);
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
