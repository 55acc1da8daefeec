/*
 * Encodes and decodes the response body of message 0x06816031 as a single BHCommDevice object,
 * using the paired WriteClassEx and ReadClassEx calls.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816031 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816031; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var netParam = msgDataList[0] as BHCommDevice;
            BaseParseUtility.WriteClassEx(stream, netParam);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The factory gives ReadClassEx the BHCommDevice it returns after reading from offSet.
            // That object is appended to msgDataList.
            var netParam = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);
            msgDataList.Add(netParam);
        }
    }
}
