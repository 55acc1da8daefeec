/*
 * Converts a request body made of a BaseObject and then a BHCommDoor. ToBytes writes list elements
 * 0 and 1 in that order with WriteClassEx. ToBody reads the same two objects back through
 * ReadClassEx, supplying InstanceCreator.CreateInstance as the factory for each one, advances
 * offSet past both, and appends them so the list keeps the original indexes.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x0080401A : IMsgAnalyze
    {
        /// <summary>
        /// 添加房间门  返回主键
        /// </summary>
        public int MsgID {
            get {
                return 0x0080401A;
            }
        }

        public MsgType MsgType {
            get {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject mBaseObject = msgDataList[0] as BaseObject;
            BHCommDoor mCommDoor = msgDataList[1] as BHCommDoor;
            BaseParseUtility.WriteClassEx(stream, mBaseObject);
            BaseParseUtility.WriteClassEx(stream, mCommDoor);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Order matters: the door read begins at the offset this call leaves, so reordering
            // either the writes or the reads would shift every later field.
            BaseObject mBaseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BHCommDoor mCommDoor = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(mBaseObject);
            msgDataList.Add(mCommDoor);
        }
    }
}
