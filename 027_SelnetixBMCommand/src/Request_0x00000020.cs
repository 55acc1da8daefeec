/*
 * Encodes request 0x20 with a one-byte payload holding the numeric value of the FQHMode passed as
 * the first parameter. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x20
    /// 功能描述     方台设置
    /// </summary>
    class Request_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000020; }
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
            // The entry is unboxed, not converted, so a null first parameter throws
            // NullReferenceException.
            FQHMode fqhMode = (FQHMode)paramDatas[0];
            stream.WriteByte((byte)fqhMode);
        }
        #endregion
    }
}
