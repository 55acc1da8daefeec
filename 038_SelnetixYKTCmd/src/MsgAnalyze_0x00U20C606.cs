/*
 * Converts the response with ID 0x6006, whose entire body is one U20CParamInfo record, between a
 * one-entry value list and bytes. ToBytes writes the record with WriteClass and ToBody reads it
 * with ReadClass. Both calls pass true, so the two directions use the same setting.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.Config;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Cmd;

namespace Selnetix.YKT.Cmd 
{
    public class MsgAnalyze_0x00U20C606 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x6006;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            U20CParamInfo _u20cParamInfo = (U20CParamInfo)msgDataList[0];
            BaseParseUtility.WriteClass(stream, _u20cParamInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20CParamInfo _u20cParamInfo = BaseParseUtility.ReadClass<U20CParamInfo>(bytes, ref offSet, true);
            // Appended rather than set, so the record is at index 0 only when the caller's list
            // starts empty.
            msgDataList.Add(_u20cParamInfo);
        }

        #endregion
    }
}
