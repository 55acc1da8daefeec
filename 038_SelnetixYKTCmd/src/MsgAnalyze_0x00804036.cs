/*
 * Encodes a request holding a base object and a password string. ToBytes writes list items 0 and 1
 * in order, and ToBody reads the object and the string back from offSet and appends them in that
 * order.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804036 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804036; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            BaseObject resp=null;
            string password = string.Empty;

            resp = msgDataList[0] as BaseObject;
            // A string cast passes null through but throws InvalidCastException on any other type.
            password = (string)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);
            BaseParseUtility.WriteObject(stream, password);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject resp=null;
            string password = string.Empty;

            resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The string is read right after the object, so the object's encoded length decides
            // where it starts.
            password = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(resp);
            msgDataList.Add(password);
        }
    }
}
