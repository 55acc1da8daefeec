/*
 * Parses response 0x25 into one ReadCardSoundInfo object and appends it to paramDatas. ToBytes
 * writes nothing for this message.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    #region 读卡刷卡器声音控制 0x00000025
    /// <summary>读卡刷卡器声音控制 0x00000025 </summary>
    class Response_0x00000025 : IMsgAnalyze
    {
        public int MsgID
        {
            // MsgID reports 0x1025, not the 0x25 in the class name.
            get { return 0x1025; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 reads bodyByteArray starting at offSet. Because offSet is passed by
            // reference, the position the reader leaves it at carries back to the caller.
            ReadCardSoundInfo info = BaseParseUtility.ReadClassV2<ReadCardSoundInfo>(bodyByteArray, ref offSet);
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
