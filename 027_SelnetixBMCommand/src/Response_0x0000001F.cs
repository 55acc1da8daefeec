/*
 * Decodes the reply with ID 0x101F by reading a MainEngineInfo object from the body and adding it
 * to paramDatas as one entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x0000001F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x101f;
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
            // Reading starts at the caller's by-reference offSet. No length is verified here, so
            // the body must contain the complete object.
            MainEngineInfo info = BaseParseUtility.ReadClassV2<MainEngineInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(info);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
