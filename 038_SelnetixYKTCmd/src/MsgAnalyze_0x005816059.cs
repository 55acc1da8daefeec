/*
 * Serializes a request whose only field is an authKey string. ToBytes writes the string held in
 * slot 0 of msgDataList, and ToBody reads one string at offSet and appends it, leaving offSet just
 * past the string for the caller.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816059 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816059; }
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
            var _authKey = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, _authKey);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(authKey);
        }
#endregion
    }
}
