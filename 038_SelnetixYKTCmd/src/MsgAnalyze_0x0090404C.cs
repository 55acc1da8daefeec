/*
 * Converts the 0x0090404C response, whose body is one BHCommDoor, to and from bytes. It writes
 * with WriteClassEx and reads with ReadClassEx.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.DataStructure;

    public class MsgAnalyze_0x0090404C : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0090404C;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Only index 0 is used. If that item is not a BHCommDoor, the as cast gives null.
            var door = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, door);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The factory delegate lets ReadClassEx construct the BHCommDoor that it then fills
            // from bytes.
            var door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(door);
        }
    }
}
