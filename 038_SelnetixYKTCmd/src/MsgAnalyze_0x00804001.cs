/*
 * Serializes and parses a request body that carries a single BaseObject and nothing else. ToBytes
 * takes the object from slot 0 of the list and writes it, and ToBody reads one back from the byte
 * array at offSet and appends it, so a list filled by ToBody has the shape ToBytes expects.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804001 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804001;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, action);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(action);
        }
    }
}
