/*
 * Converts request message 0x00804028 between msgDataList and bytes: a BaseObject followed by a
 * BHCommDoor, both through the Ex serializer calls. ToBody reads them in write order, advancing
 * offSet, and appends them at indexes 0 and 1.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804028 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804028;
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
            BHCommDoor doorStatus = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(obj);
            // The list ends in the same shape ToBytes expects, object at index 0 and door status
            // at index 1.
            msgDataList.Add(doorStatus);
        }
        #endregion
    }
}
