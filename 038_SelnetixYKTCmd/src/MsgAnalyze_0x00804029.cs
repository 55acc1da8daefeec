/*
 * Serializes request message 0x00804029 as a BaseObject then a BHCommDoor and parses it back. Each
 * object is written with WriteClassEx and read with ReadClassEx, and ToBody keeps the write order
 * so the shared offSet lines up.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804029 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804029;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            // The as cast yields null if index 1 is not a BHCommDoor, and WriteClassEx then
            // receives that null.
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
