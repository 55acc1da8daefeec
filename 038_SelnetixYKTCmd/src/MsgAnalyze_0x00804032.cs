/*
 * Converts a request of a base object, a list of rights bytes and a door action between a list and
 * bytes. ToBytes writes the three items in order, and ToBody reads them in that order and appends
 * them, so the indexes match.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804032:IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804032; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            BaseObject resp = msgDataList[0] as BaseObject;
            List<byte> rights = msgDataList[1] as List<byte>;
            // DoorAction is unboxed with a hard cast, so item 2 must be a boxed DoorAction or the
            // cast throws.
            DoorAction doorAction = (DoorAction)msgDataList[2];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);
            BaseParseUtility.WriteObject<List<byte>, byte>(stream, rights);
            BaseParseUtility.WriteObject<DoorAction>(stream, doorAction);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            List<byte> rights = BaseParseUtility.ReadObject<List<byte>, byte>(bytes, ref offSet);
            // The action is read back as a 32-bit integer and cast, so the write above must
            // produce a four-byte value for the offset to stay aligned.
            DoorAction doorAction = (DoorAction)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(resp);
            msgDataList.Add(rights);
            msgDataList.Add(doorAction);
        }
    }
}
