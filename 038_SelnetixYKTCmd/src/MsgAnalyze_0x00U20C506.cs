/*
 * Encodes a request body of a U20C followed by a UInt64. ToBytes takes them from elements 0 and 1
 * of the data list. ToBody reads them back in the same order and appends them, so they land at the
 * same indexes.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    using U20C = Selnetix.DataStructure.U20C;
    public class MsgAnalyze_0x00U20C506 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00005006; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            U20C pw = (U20C)msgDataList[0];
            // The unboxing cast needs exactly a boxed UInt64; a boxed int or long throws
            // InvalidCastException.
            UInt64 iR = (UInt64)msgDataList[1];
            BaseParseUtility.WriteClass(stream,pw,true);
            BaseParseUtility.WriteObject(stream, iR);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C pw = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            UInt64 iR = BaseParseUtility.ReadUInt64(bytes, ref offSet);
            msgDataList.Add(pw);
            msgDataList.Add(iR);
        }

        #endregion
    }
}
