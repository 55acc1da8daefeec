/*
 * Converts the request with ID 0x5002 between a three-entry value list and its byte form: a U20C
 * record, a UInt64 time, then a uint measurement. ToBytes writes the entries to the stream and
 * ToBody reads them from a byte array. Both use this one order, so a change to either layout must
 * be made in both.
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

    public class MsgAnalyze_0x00U20C502 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x5002;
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
            // Unboxing needs the exact stored type, so a time stored as long or a measurement
            // stored as int throws InvalidCastException.
            UInt64 _time = (UInt64)msgDataList[1];
            uint _measData = (uint)msgDataList[2];
            BaseParseUtility.WriteClass(stream, _u20cInfo, true);
            BaseParseUtility.WriteObject(stream, _time);
            BaseParseUtility.WriteObject(stream, _measData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C _u20cInfo = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            UInt64 _time = BaseParseUtility.ReadUInt64(bytes, ref offSet);
            uint _measData = BaseParseUtility.ReadUInt32(bytes, ref offSet);
            msgDataList.Add(_u20cInfo);
            msgDataList.Add(_time);
            msgDataList.Add(_measData);
        }

        #endregion
    }
}
