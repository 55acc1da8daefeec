/*
 * Encodes and decodes request message 5, a single BaseObject written with WriteClassEx from slot 0
 * and read back with ReadClassEx, which advances offSet past it.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    public class MsgAnalyze_0x00000005 : IMsgAnalyze
    {
        public int MsgID { get { return 5; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject data = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, data);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject data = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The result is appended rather than stored at a fixed index, so where it lands
            // depends on the list the caller passes in.
            msgDataList.Add(data);
        }
    }

}
