/*
 * Converts request message 0x0080400D, whose body is a single BaseObject, between msgDataList and
 * bytes. ToBody advances offSet past the object and appends it as the only item it adds to the
 * list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400D;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as cast gives null when index 0 is not a BaseObject, and WriteClassEx then
            // receives that null.
            BaseObject obj = msgDataList[0] as BaseObject;

            stream.WriteClassEx(obj);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(obj);
        }
        #endregion
    }
}
