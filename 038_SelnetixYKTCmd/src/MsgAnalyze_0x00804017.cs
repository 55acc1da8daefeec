/*
 * Converts request message 0x00804017 between msgDataList and bytes: a BaseObject followed by a
 * BHCommDoor, each written with WriteClassEx and read with ReadClassEx. ToBody keeps the write
 * order, so offSet moves from the first object to the second.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804017 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804017;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // The as cast turns a value of another type at index 1 into null, which is then passed
            // to WriteClassEx.
            BHCommDoor doorStatus = msgDataList[1] as BHCommDoor;

            stream.WriteClassEx(obj);
            stream.WriteClassEx(doorStatus);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BHCommDoor doorStatus = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(obj);
            msgDataList.Add(doorStatus);
        }
        #endregion
    }
}
