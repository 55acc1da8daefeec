using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Command 0x02 sets the communication password: the new password as the message head carries
    /// it (PasswordToBCD, four bytes padded with F), as BM's request 2.
    /// </summary>
    class Request_0x00000002 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x02; }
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
            string pwd = (string)paramDatas[0];
            FormatConvertHelper.PasswordToBCD(stream, pwd);
        }
    }
}
