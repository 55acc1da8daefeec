/*
 * Turns a two-part request, a base object followed by a door, into bytes and back again. ToBytes
 * takes list items 0 and 1, and ToBody rebuilds them from the shared offset and appends them in
 * that order. Writer and reader must stay mirrored field by field.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080402B : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0080402B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            // Each item is taken with as, so one of the wrong type becomes null before it is
            // written.
            BaseObject resp = msgDataList[0] as BaseObject;
            BHCommDoor door = msgDataList[1] as BHCommDoor;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);

            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, door);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
           BaseObject resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            BHCommDoor door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(resp);

            msgDataList.Add(door);
        }
    }
}
