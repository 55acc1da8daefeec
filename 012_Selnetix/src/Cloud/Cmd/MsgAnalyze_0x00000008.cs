/*
 * Encodes request message 8, whose body is one string, serviceMsgStr, written with WriteObject and
 * read back with ReadString.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // serviceMsgStr

    public class MsgAnalyze_0x00000008 : IMsgAnalyze
    {
        public int MsgID { get { return 8; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Direct cast: a null string passes, but any other type throws InvalidCastException.
            string serviceMsgStr = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, serviceMsgStr);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string serviceMsgStr = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(serviceMsgStr);
        }
    }

}
