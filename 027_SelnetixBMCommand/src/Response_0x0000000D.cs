/*
 * Decodes the reply with ID 0x100D by reading an InterlockingInfo object from the body and adding
 * it to paramDatas as its single entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x0000000D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x100D;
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
            // Reading begins at the caller's offSet, passed by reference. The whole structure must
            // be present in the body, because this method checks no length.
            InterlockingInfo state = BaseParseUtility.ReadClassV2<InterlockingInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(state);

        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
