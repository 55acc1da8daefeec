/*
 * Decodes the 0x51 response with FormatConvertHelper.BCDToPassword, passing a length argument of 6
 * and the shared offSet, and appends the resulting string to paramDatas.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 校验管理员密码
    /// </summary>
    class Response_0x00000051 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x51; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Unlike the plain ASCII reads in the nearby responses, this field is converted
            // through the BCD helper.
            string passWord=FormatConvertHelper.BCDToPassword(bodyByteArray,ref offSet,6);
            paramDatas.Add(passWord);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
