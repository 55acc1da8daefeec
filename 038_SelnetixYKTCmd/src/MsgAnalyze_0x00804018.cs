/*
 * Serializes request message 0x00804018 as a BaseObject then a BHCommDoor and parses it back into
 * msgDataList. Both objects use the Ex read and write calls, and ToBody must read them in the
 * order ToBytes writes them.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804018 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x00804018;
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
            // This read starts at the offSet left by the BaseObject read, so reversing the two
            // lines would misread both objects.
            BHCommDoor doorStatus = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(obj);
            msgDataList.Add(doorStatus);
        }
        #endregion
    }
}
