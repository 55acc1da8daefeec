/*
 * Request 0x1C (28) whose body is a silence flag byte, then the password packed by ConvertToPwd
 * and written with BaseParseUtility.WriteByteArrayV2, then one AlarmMode byte.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
namespace Selnetix.FC8864.Command
{
    class Request_0x0000001C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1C; }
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
            bool silence = (bool)paramDatas[0];
            uint pwd = (uint)paramDatas[1];
            AlarmMode mode = (AlarmMode)paramDatas[2];
            stream.WriteByte(silence ? (byte)1 : (byte)0);            
            BaseParseUtility.WriteByteArrayV2(stream, ConvertToPwd(pwd.ToString()));
            stream.WriteByte((byte)mode);
        }

        /// <summary>
        /// Parses the decimal text two characters at a time as hex, one digit per nibble; empty or
        /// whitespace text gives an empty array.
        /// </summary>
        private byte[] ConvertToPwd(string str)
        {
            List<byte> lstBuffer = new List<byte>();
            if (!string.IsNullOrWhiteSpace(str))
            {
                // Pads to 8 characters: 1234 becomes "1234FFFF", giving 0x12 0x34 0xFF 0xFF; a
                // 10-digit value gives 5 bytes, and a 9-digit one makes Substring throw.
                str = str.PadRight(8, 'F');
                for (int i = 0; i < str.Length; i = i + 2)
                {
                    string d = str.Substring(i, 2);
                    lstBuffer.Add(Convert.ToByte(d, 16));
                }
            }
            return lstBuffer.ToArray();
        }
    }
}
