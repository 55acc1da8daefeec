/*
 * Converts the request with ID 0x5004, whose body is a U20C record followed by a UInt64 time,
 * between a two-entry value list and bytes. ToBytes writes both entries to the stream in that
 * order. ToBody reads them back in the same order, passing offSet by reference from the first read
 * into the second.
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

    public class MsgAnalyze_0x00U20C504 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x5004;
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
            // The time must be stored as UInt64, because a stored long or int fails to unbox and
            // throws InvalidCastException.
            UInt64 _time = (UInt64)msgDataList[1];
            BaseParseUtility.WriteClass(stream, _u20cInfo, true);
            BaseParseUtility.WriteObject(stream, _time);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C _u20cInfo = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            UInt64 _time = BaseParseUtility.ReadUInt64(bytes, ref offSet);
            msgDataList.Add(_u20cInfo);
            msgDataList.Add(_time);
        }

        #endregion
    }
}
