/*
 * Encodes and decodes the response body of message 0x06816033 as one AuthorizeCapacityInfo, using
 * BaseParseUtility's WriteClass and ReadClass.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816033 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816033; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var netParam = msgDataList[0] as AuthorizeCapacityInfo;
            BaseParseUtility.WriteClass(stream, netParam, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Passes true as the last argument, the same as the WriteClass call in ToBytes, so
            // both directions use the same option.
            var netParam = BaseParseUtility.ReadClass<AuthorizeCapacityInfo>(bytes, ref offSet, true);
            msgDataList.Add(netParam);
        }
    }
}
