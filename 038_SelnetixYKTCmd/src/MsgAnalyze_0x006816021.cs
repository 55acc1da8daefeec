/*
 * Encodes and decodes the response body of message 0x06816021 as a single BHCommDoor object, using
 * the paired WriteClassEx and ReadClassEx calls.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816021 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x06816021; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var netParam = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx(stream, netParam);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The factory argument supplies the BHCommDoor instance that ReadClassEx returns after
            // reading from offSet. The result is appended to msgDataList.
            var netParam = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(netParam);
        }
    }
}
