/*
 * Handles a request whose body is a single BaseObject device. ToBytes writes slot 0 of msgDataList
 * with WriteClassEx. ToBody reads one BaseObject from bytes at offSet and appends it, so an empty
 * list ends with the device at slot 0.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816030 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364848; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject device = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx<BaseObject>(stream, device);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject device = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(device);
        }
    }
}
