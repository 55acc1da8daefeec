/*
 * Builds the body of request 0x02 from one password string by handing it to
 * FormatConvertHelper.PasswordToBCD, which writes into the given stream. Parsing an incoming body
 * is a no-op.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 银行监控密码键盘密码输入 0x00000002
    /// <summary>银行监控密码键盘密码输入 0x00000002 </summary>
    class Request_0x00000002 : IMsgAnalyze
    {
        /// <summary>报文ID</summary>
        public int MsgID
        {
            get { return 0x02; }
        }

        /// <summary>报文类型</summary>
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        /// <summary>将报文体的字节数组解析成参数数据集合</summary>
        /// <param name="paramDatas">参数数据集合</param>
        /// <param name="bodyByteArray">报文体的字节数组</param>
        /// <param name="offSet">字节数组位移</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas must hold the password at index 0. An empty list throws
            // ArgumentOutOfRangeException and a non-string element throws InvalidCastException,
            // while a null element passes this cast as a null string.
            string passwordString = (string)paramDatas[0];
            FormatConvertHelper.PasswordToBCD(stream, passwordString);
        }
    }
    #endregion
}
