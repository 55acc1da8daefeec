/*
 * Encodes and decodes a login request that carries a username, a password and a CloudLoginType.
 * ToBytes takes the three values from msgDataList positions 0 to 2 and writes them to the stream
 * in that order. ToBody reads them back from the byte array, advancing offSet, and appends them in
 * the same order.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050001：MVC登录
    /// </summary>
    public class MsgAnalyze_0x00050001 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050001; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            string username = (string)msgDataList[0];
            string password = (string)msgDataList[1];
            CloudLoginType tp = (CloudLoginType)msgDataList[2];

            stream.WriteObject(username);
            stream.WriteObject(password);
            stream.WriteObject<CloudLoginType>(tp);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reads must follow the write order of ToBytes, since each read moves offSet past its
            // field before the next one starts.
            string username = bytes.ReadString(ref offSet);
            string password = bytes.ReadString(ref offSet);
            CloudLoginType tp = bytes.ReadObject<CloudLoginType>(ref offSet);

            msgDataList.Add(username);
            msgDataList.Add(password);
            msgDataList.Add(tp);
        }
        #endregion
    }
}
