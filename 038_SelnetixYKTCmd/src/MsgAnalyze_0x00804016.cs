/*
 * Serializes request message 0x00804016 as two objects, a BaseObject then a BHCommDoor, both
 * through the Ex writer, and parses them back. ToBody reads them in write order with offSet shared
 * between the two reads, and appends them at indexes 0 and 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804016 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804016;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            BHCommDoor doorStatus = msgDataList[1] as BHCommDoor;

            stream.WriteClassEx(obj);
            stream.WriteClassEx(doorStatus);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The type argument BHCommDoor lets the result be assigned to doorStatus without a
            // further cast.
            BHCommDoor doorStatus = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(obj);
            msgDataList.Add(doorStatus);
        }
        #endregion
    }
}
