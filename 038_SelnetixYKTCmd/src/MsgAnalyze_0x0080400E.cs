/*
 * Serializes request message 0x0080400E as a BaseObject followed by a KeyboardInfo, and parses it
 * back. Both methods use index 0 for the object and index 1 for the info, and the read order must
 * match the write order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0080400E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0080400E;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject obj = msgDataList[0] as BaseObject;
            KeyboardInfo info = msgDataList[1] as KeyboardInfo;

            stream.WriteClassEx(obj);
            stream.WriteClass(info, true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is passed by ref so the KeyboardInfo read starts exactly where the BaseObject
            // ended.
            BaseObject obj = bytes.ReadClassEx(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            KeyboardInfo info = bytes.ReadClass<KeyboardInfo>(ref offSet, true);

            msgDataList.Add(obj);
            msgDataList.Add(info);
        }
        #endregion
    }
}
