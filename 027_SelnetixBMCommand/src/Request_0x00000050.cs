/*
 * Serialises request 0x50 as door number, enabled flag, a password packed into bytes, and an
 * AlarmMode byte, in that order. The uint password is first turned into its decimal text, and
 * ConvertToPwd packs that text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000050 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x50; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            byte Door_NO = (byte)paramDatas[0];
            bool enabled = (bool)paramDatas[1];
            uint Password = (uint)paramDatas[2];
            AlarmMode Mode = (AlarmMode)paramDatas[3];
             
            stream.WriteByte(Door_NO);
            stream.WriteByte((byte)(enabled ? 1 : 0));
            // Each decimal digit becomes one hex nibble, so a password of 1234 goes out as the
            // bytes 0x12 0x34 0xFF 0xFF.
            BaseParseUtility.WriteByteArrayV2(stream, ConvertToPwd(Password.ToString()));
            stream.WriteByte((byte)Mode);            

        }

        /// <summary>
        /// Pads the text on the right with 'F' up to eight characters, then parses each pair of
        /// characters as one hexadecimal byte; empty or whitespace text gives an empty array.
        /// Longer text is not padded, so a ten-digit value yields five bytes.
        /// </summary>
        private byte[] ConvertToPwd(string str)
        {
            List<byte> list = new List<byte>();
            if (!string.IsNullOrWhiteSpace(str))
            {
                str = str.PadRight(8, 'F');
                for (int i = 0; i < str.Length; i += 2)
                {
                    string s = str.Substring(i, 2);
                    list.Add(Convert.ToByte(s, 16));
                }
            }
            return list.ToArray();
        }

        #endregion
    }
}
