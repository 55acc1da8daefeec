/*
 * Decodes the body of response 0x1001 into a single string. ToBody reads a fixed 16 ASCII bytes
 * starting at offSet and appends the text to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000001 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        
        public int MsgID
        {
            get { return 0x1001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The width is fixed at 16 bytes whatever the text holds. offSet is passed by ref, so
            // any advance the reader makes is seen by the caller.
            string result = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 16);

            paramDatas.Add(result);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
