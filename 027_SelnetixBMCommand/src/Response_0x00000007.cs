/*
 * Decodes the reply with ID 0x1007 by reading an AllFunctionInfo object from the body at offSet
 * and adding it to paramDatas as one entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x00000007 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1007;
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
            // The object is read through ReadClassV2 at the caller's offSet, which is passed by
            // reference. No separate bounds test is made here before reading.
            AllFunctionInfo info = BaseParseUtility.ReadClassV2<AllFunctionInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(info);  
        }
        

          

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

        }

        #endregion
    }
}
