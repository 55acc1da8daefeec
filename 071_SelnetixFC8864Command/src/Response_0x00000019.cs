/*
 * Parses the body of response 0x1019 into one ReadCardValidataInfo object through ReadClassV2 and
 * appends it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000019 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1019; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The layout comes from ReadCardValidataInfo. offSet is passed by ref so the caller
            // can see how far the read went.
            ReadCardValidataInfo readCardValidataInfo = BaseParseUtility.ReadClassV2<ReadCardValidataInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(readCardValidataInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
