/*
 * Serializes a request made of a BaseObject device followed by a BHCommDoor, taken from slots 0
 * and 1 of msgDataList. ToBody reverses this: it reads both from bytes at offSet, giving
 * ReadClassEx the CreateInstance method for each exact type, and appends device then door.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816020 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364832; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // as yields null rather than throwing when a slot holds another type.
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
