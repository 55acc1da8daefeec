/*
 * Serialises a request whose only payload is one base object. ToBytes writes list item 0, and
 * ToBody reads it back from offSet and appends it to the list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804030 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804030; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            BaseObject resp;

            // An item that is not a BaseObject becomes null through as before it is written.
            resp = msgDataList[0] as BaseObject;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject resp;

            resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(resp);
        }
    }
}
