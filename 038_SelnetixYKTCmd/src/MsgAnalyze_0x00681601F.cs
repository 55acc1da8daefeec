/*
 * Encodes and decodes the response body of message 0x0681601F as a list of CU5816ADoor objects,
 * using BaseParseUtility's class-list methods.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681601F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0681601F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var netParam = msgDataList[0] as List<CU5816ADoor>;
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, netParam);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassList builds the list from offSet onward, and the list is appended to
            // msgDataList as one item.
            var netParam = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(bytes, ref offSet);
            msgDataList.Add(netParam);
        }
    }
}
