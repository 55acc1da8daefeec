/*
 * Handles request ID 0x5005, which has the same body as 0x5004: a U20C record, then a UInt64 time.
 * ToBytes serializes list entries 0 and 1 to the stream. ToBody parses them from the byte array,
 * carrying offSet by reference from one read to the next, and appends them to the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Cmd;

namespace Selnetix.YKT.Cmd 
{
    using U20C = Selnetix.DataStructure.U20C;

    public class MsgAnalyze_0x00U20C505 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x5005;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            U20C _u20cInfo = (U20C)msgDataList[0];
            UInt64 _time = (UInt64)msgDataList[1];
            BaseParseUtility.WriteClass(stream, _u20cInfo, true);
            BaseParseUtility.WriteObject(stream, _time);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C _u20cInfo = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            UInt64 _time = BaseParseUtility.ReadUInt64(bytes, ref offSet);
            // Appended in read order, so the record comes before the time in the list, as it does
            // in the bytes.
            msgDataList.Add(_u20cInfo);
            msgDataList.Add(_time);
        }

        #endregion
    }
}
