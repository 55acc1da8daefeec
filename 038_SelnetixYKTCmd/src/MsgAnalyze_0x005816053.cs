/*
 * Handles a request whose body is only an authKey string. ToBytes writes the string taken from
 * slot 0 of msgDataList, and ToBody reads one string at offSet, advances offSet and appends the
 * string as the next item.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816053 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816053; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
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
