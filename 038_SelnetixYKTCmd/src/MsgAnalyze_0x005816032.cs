/*
 * Encodes and decodes a request of a BaseObject device, a list of byte door indexes and a
 * DoorAction, in that order. ToBytes takes them from slots 0 to 2 of msgDataList. ToBody reads
 * them from bytes at offSet in the same order and appends them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816032 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364850; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject device = msgDataList[0] as BaseObject;
            List<byte> doorIndexes = msgDataList[1] as List<byte>;
            // This cast unboxes the value, so it throws if slot 2 is null or is boxed as a
            // different type.
            DoorAction action = (DoorAction)msgDataList[2];
            BaseParseUtility.WriteClassEx<BaseObject>(stream, device);
            BaseParseUtility.WriteObject<List<byte>, byte>(stream, doorIndexes);
            BaseParseUtility.WriteObject<DoorAction>(stream, action);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject device = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            List<byte> doorIndexes = BaseParseUtility.ReadObject<List<byte>, byte>(bytes, ref offSet);
            // ToBody reads the action as a 32-bit integer and casts it to DoorAction. A C# enum
            // cast accepts any integer, so undefined values pass through unchecked.
            DoorAction action = (DoorAction)BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(device);
            msgDataList.Add(doorIndexes);
            msgDataList.Add(action);
        }
    }
}
