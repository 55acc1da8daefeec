/*
 * Decodes the reply with ID 0x100B by reading a KeyboardInfo object from the body at offSet and
 * adding it to paramDatas as the only entry. Encoding is empty and writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读键盘参数应答
    /// </summary>
    class Response_0x0000000B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x100B;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // offSet is shared by reference with the caller. The body must contain the whole
            // KeyboardInfo from that point, since no size is checked here.
            KeyboardInfo keyboardInfo = BaseParseUtility.ReadClassV2<KeyboardInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(keyboardInfo);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
