/*
 * Serializes request 0x0039600B as a string followed by an EnterEnrollRecord. ToBytes writes the
 * string, then the record via WriteClass. ToBody reads the two back in the same order and appends
 * them to msgDataList.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039600B : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039600B;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            EnterEnrollRecord enterEnrollData = null;

            method = (string)msgDataList[0];
            // With the as cast, a wrong type in slot 1 becomes null rather than an exception.
            enterEnrollData = msgDataList[1] as EnterEnrollRecord;

            BaseParseUtility.WriteObject(stream, method);
            BaseParseUtility.WriteClass(stream, enterEnrollData, true);


        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            EnterEnrollRecord enterEnrollData = null;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // ReadClass starts at the offSet that ReadString left and moves it past the record, so
            // offSet ends after the whole body. Its true argument matches the one passed to
            // WriteClass.
            enterEnrollData = BaseParseUtility.ReadClass<EnterEnrollRecord>(bytes, ref offSet, true);

            msgDataList.Add(method);
            msgDataList.Add(enterEnrollData);


        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
