/*
 * Converts the response with ID 0x6002, whose body is a single uint, between a one-entry value
 * list and bytes. ToBytes writes entry 0, and ToBody reads a UInt32 at offSet and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.Config;
using Selnetix.YKT.Cmd;

namespace Selnetix.YKT.Cmd 
{
    public class MsgAnalyze_0x00U20C602 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x6002;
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
            // Entry 0 must be stored as uint, because a stored int, even 5, throws
            // InvalidCastException when unboxed.
            uint _value = (uint)msgDataList[0];
            BaseParseUtility.WriteObject(stream, _value);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            uint _value = BaseParseUtility.ReadUInt32(bytes, ref offSet);
            msgDataList.Add(_value);
        }

        #endregion
    }
}
