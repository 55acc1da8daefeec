/*
 * Encodes a request of a BaseObject device followed by a BHCommDoor, read from slots 0 and 1 of
 * msgDataList. ToBody decodes the same two objects from bytes at offSet, in the same order, and
 * appends them to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816025 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364837; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Both slots use as, so a missing cast target becomes null instead of an exception; an
            // index below 2 entries still throws.
            BaseObject device = msgDataList[0] as BaseObject;
            BHCommDoor door = msgDataList[1] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BaseObject>(stream, device);
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, door);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject device = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BHCommDoor door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(device);
            msgDataList.Add(door);
        }
    }
}
