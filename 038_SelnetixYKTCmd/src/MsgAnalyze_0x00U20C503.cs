/*
 * Converts the request with ID 0x5003 between a three-entry value list and bytes: a U20C record, a
 * UInt64 time, then a U20CParamInfo record. ToBytes and ToBody follow the same field order. The
 * first writes to a stream and the second reads from a byte array at offSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Cmd;

namespace Selnetix.YKT.Cmd 
{
    using U20C = Selnetix.DataStructure.U20C;

    public class MsgAnalyze_0x00U20C503 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x5003;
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
            // Index 2 must hold a U20CParamInfo or the cast throws InvalidCastException, and a
            // list with fewer than three entries throws ArgumentOutOfRangeException.
            U20CParamInfo _u20cParamInfo = (U20CParamInfo)msgDataList[2];
            BaseParseUtility.WriteClass(stream, _u20cInfo, true);
            BaseParseUtility.WriteObject(stream, _time);
            BaseParseUtility.WriteClass(stream, _u20cParamInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C _u20cInfo = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            UInt64 _time = BaseParseUtility.ReadUInt64(bytes, ref offSet);
            U20CParamInfo _u20cParamInfo = BaseParseUtility.ReadClass<U20CParamInfo>(bytes, ref offSet, true);
            // List.Add appends, so these values sit at indexes 0 to 2 only when the list starts
            // empty.
            msgDataList.Add(_u20cInfo);
            msgDataList.Add(_time);
            msgDataList.Add(_u20cParamInfo);
        }

        #endregion
    }
}
