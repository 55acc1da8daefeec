/*
 * Handles a request body of a device ID string, two booleans and a CU5816ADoor list. ToBytes pulls
 * these from slots 0 to 3 of msgDataList and writes them in that order. ToBody reads them back in
 * the same order from bytes at offSet and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581601E : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364830; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string deviceId = (string)msgDataList[0];
            // The two flags carry no tag of their own. Swapping them in only one of the two
            // methods silently swaps their meaning on the other side, with no error.
            bool firstOption = (bool)msgDataList[1];
            bool secondOption = (bool)msgDataList[2];
            List<CU5816ADoor> doors = msgDataList[3] as List<CU5816ADoor>;
            BaseParseUtility.WriteObject(stream, deviceId);
            BaseParseUtility.WriteObject(stream, firstOption);
            BaseParseUtility.WriteObject(stream, secondOption);
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string deviceId = BaseParseUtility.ReadString(bytes, ref offSet);
            bool firstOption = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool secondOption = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            List<CU5816ADoor> doors = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(bytes, ref offSet);
            msgDataList.Add(deviceId);
            msgDataList.Add(firstOption);
            msgDataList.Add(secondOption);
            msgDataList.Add(doors);
        }
    }
}
