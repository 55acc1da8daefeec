/*
 * Encodes a request body of a U20C followed by one byte. ToBytes writes elements 0 and 1 of the
 * data list in that order. ToBody reads the U20C and then the byte with ReadByte, and appends both
 * so their list positions match.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    using U20C = Selnetix.DataStructure.U20C;
    public class MsgAnalyze_0x00U20C508 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00005008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            U20C pw = (U20C)msgDataList[0];
            // Element 1 must be a boxed byte; a boxed int such as 1 fails the unboxing cast with
            // InvalidCastException.
            byte iIsFinish = (byte)msgDataList[1];
            BaseParseUtility.WriteClass(stream,pw,true);
            BaseParseUtility.WriteObject(stream, iIsFinish);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C pw = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            byte iIsFinish = BaseParseUtility.ReadByte(bytes, ref offSet);
            msgDataList.Add(pw);
            msgDataList.Add(iIsFinish);
        }

        #endregion
    }
}
