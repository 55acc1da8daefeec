/*
 * Encodes request 0x31 as one byte followed by a UInt16 value written through
 * BaseParseUtility.WriteObjectRev. ToBody is empty.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x31
    /// 功能描述     设置备用参数
    /// </summary>
    class Request_0x00000031 : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x00000031; }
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
            // Both entries are unboxed, so paramDatas[0] must hold a boxed Byte and paramDatas[1]
            // a boxed UInt16; a boxed int in either slot throws InvalidCastException.
            Byte byte_TianJinEnforceBoxOpenTime = (Byte)paramDatas[0];
            UInt16 byte_CertifiationValidDaysNum = (UInt16)paramDatas[1];

            stream.WriteByte(byte_TianJinEnforceBoxOpenTime);
            BaseParseUtility.WriteObjectRev(stream, byte_CertifiationValidDaysNum);
        }
        #endregion
    }
}
