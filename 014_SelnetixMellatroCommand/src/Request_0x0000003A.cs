/*
 * Request with message code 58 (0x3A) whose body is a fixed six-byte block that does not depend on
 * paramDatas; ToBody is empty and does not advance offSet.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读写卡器型号 3A
    /// </summary>
    class Request_0x0000003A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 58; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
          
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {   
            //保留位 6字节
            byte[] _dataBytes = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36 };
            // The array is rebuilt on each call with the same constant contents, so every 0x3A
            // request body is identical.
            BaseParseUtility.WriteObject(stream, _dataBytes);
        }
    }
}
