/*
 * Serializes request message 4, whose body is one BaseObject in Ex class form. Unlike message 2,
 * both directions use the BaseObject type, and decoding passes CreateInstance<BaseObject> as the
 * factory.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // YKTService

    public class MsgAnalyze_0x00000004 : IMsgAnalyze
    {
        public int MsgID { get { return 4; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Slot 0 is read with as, so a value that is not a BaseObject is passed on as null.
            BaseObject ykt = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, ykt);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject ykt = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(ykt);
        }
    }

}
