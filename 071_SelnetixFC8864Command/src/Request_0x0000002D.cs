/*
 * Request 0x2D (45) whose body is a flag byte followed by the password string, which is handed to
 * FormatConvertHelper.PasswordToBCD together with the stream and 4.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000002D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x2D; }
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
            // Index 0 must be a boxed bool and index 1 a string or null; any other type throws
            // InvalidCastException.
            bool adminCtlPassword = (bool)paramDatas[0];
            string pwd = (string)paramDatas[1];
            stream.WriteByte((byte)(adminCtlPassword ? 1 : 0));
            // The flag byte is written first, so PasswordToBCD appends after it.
            FormatConvertHelper.PasswordToBCD(stream, pwd, 4);
        }
    }
}
