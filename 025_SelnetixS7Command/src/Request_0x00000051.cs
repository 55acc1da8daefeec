using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x51 (Msg0x00000051Handler): the serial number, written as StateInfo writes it, then
    /// the new password as the 6 BCD bytes Response_0x00000051 reads (BCDToPassword), filled with
    /// F digits, which that reader drops.
    /// </summary>
    class Request_0x00000051 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x51; }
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
            string newPassword = (string)paramDatas[1];
            BaseParseUtility.WriteObjectASCII(stream, (string)paramDatas[0]);
            FormatConvertHelper.PasswordToBCD(stream, newPassword.PadRight(12, 'F'), 6);
        }
        #endregion
    }
}
