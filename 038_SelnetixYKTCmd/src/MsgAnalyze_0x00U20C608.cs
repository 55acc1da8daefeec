/*
 * Converts the response with ID 0x6008, whose body is a single byte error code, between a
 * one-entry value list and bytes. ToBytes writes entry 0, and ToBody reads one byte at offSet and
 * appends it.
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
    public class MsgAnalyze_0x00U20C608 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x6008;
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
            // The entry must be stored as byte, because an int literal such as 3 added to the list
            // is stored as int and fails to unbox here.
            byte _errorCode = (byte)msgDataList[0];
            BaseParseUtility.WriteObject(stream, _errorCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            byte _errorCode = BaseParseUtility.ReadByte(bytes, ref offSet);
            msgDataList.Add(_errorCode);
        }

        #endregion
    }
}
