/*
 * Decodes the 0x38 response: an optional leading byte, a UInt32 result, then a trailing block that
 * is read and dropped. Only the UInt32 reaches paramDatas.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x38
namespace Selnetix.U20C.Command
{
    class Response_0x00000038 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x38; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            UInt32 ret = 0;
            //首位为3就是读到权限
            int len = 41;
            // Counting one byte for the flag and four for the UInt32, both layouts span 45 bytes:
            // 1 + 4 + 40 when element 0 is 3, otherwise 4 + 41.
            if (bodyByteArray[0] == 3)
            {
                var power = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
                len = 40;
            }
            ret = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);
            // The bytes read here are discarded; the call only moves offSet past them.
            BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, len);//41负号Sig
            paramDatas.Add(ret);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
