/*
 * Converts the response with ID 0x6001 between a four-entry value list and bytes: an int command
 * ID, two strings, then a bool. ToBytes writes them to the stream and ToBody reads them back in
 * the same order. Each field starts where the previous one ended, so reordering or inserting a
 * field on only one side shifts every later field.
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
    public class MsgAnalyze_0x00U20C601 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x6001;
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
            // Each entry is cast or unboxed to its exact type, so a command ID stored as long or a
            // flag stored as int throws InvalidCastException.
            int _serviceCommandID = (int)msgDataList[0];
            string _passWord = (string)msgDataList[1];
            string _macAddr = (string)msgDataList[2];
            bool _isAllowOperate = (bool)msgDataList[3];
            BaseParseUtility.WriteObject(stream, _serviceCommandID);
            BaseParseUtility.WriteObject(stream, _passWord);
            BaseParseUtility.WriteObject(stream, _macAddr);
            BaseParseUtility.WriteObject(stream, _isAllowOperate);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            int _serviceCommandID = BaseParseUtility.ReadInt32(bytes, ref offSet);
            string _passWord = BaseParseUtility.ReadString(bytes, ref offSet);
            string _macAddr = BaseParseUtility.ReadString(bytes, ref offSet);
            bool _isAllowOperate = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            msgDataList.Add(_serviceCommandID);
            msgDataList.Add(_passWord);
            msgDataList.Add(_macAddr);
            msgDataList.Add(_isAllowOperate);
        }

        #endregion
    }
}
