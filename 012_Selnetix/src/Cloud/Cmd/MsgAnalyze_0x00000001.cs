/*
 * Encodes and decodes the body of request message 1, a single string taken from index 0 of the
 * message data list and appended back to the list on decode.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // string userName

    public class MsgAnalyze_0x00000001 : IMsgAnalyze
    {
        public int MsgID { get { return 1; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The direct cast throws InvalidCastException if slot 0 holds anything other than a
            // string; a null passes the cast.
            string userName = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, userName);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string userName = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(userName);
        }
    }

}
