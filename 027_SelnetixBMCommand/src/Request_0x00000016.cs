/*
 * Encodes request 0x16 with a one-byte payload holding the numeric value of a
 * ReadCardDataValidataMode taken from the first parameter. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x16
    /// 功能描述     卡片数据验证模式设置
    /// </summary>
    class Request_0x00000016 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000016; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // The first parameter is unboxed rather than converted, so a null entry throws
            // NullReferenceException here.
            ReadCardDataValidataMode mode = (ReadCardDataValidataMode)paramDatas[0];
            stream.WriteByte((byte)mode);
        }
        #endregion
    }
}
