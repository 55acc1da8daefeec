/*
 * Reads two bytes from the 0x4F response, high byte first, and appends them together as one
 * List<byte> rather than as a combined number.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7  校验作场编码; 格式 高字节在前低字节之后  
    /// </summary>
    class Response_0x0000004F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<byte> bytes=new List<byte>();

            // The list keeps the wire order, high then low. For example, bytes 0x12 and 0x34 give
            // [0x12, 0x34], whose 16-bit value is 0x1234.
            byte hValue = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte lValue = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
                
            bytes.Add(hValue);
            bytes.Add(lValue);
            
            paramDatas.Add(bytes);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
