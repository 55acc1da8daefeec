/*
 * Parses response 0x25, whose body is a single ASCII card password. It is read as five characters
 * and appended to paramDatas as a string.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    class Response_0x00000025 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x25; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet) 
        {
            // The read length is fixed at five characters, whatever the length of the body.
            string cardPass = BaseParseUtility.ReadASCII(bodyByteArray,ref offSet,5);
            paramDatas.Add(cardPass);
        }
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas) { }
        #endregion
    }
}
