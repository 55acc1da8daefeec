/*
 * Serializes request message 2, whose body is one YKTService written in Ex class form and rebuilt
 * on decode through the CreateInstance<YKTService> factory.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // YKTService

    public class MsgAnalyze_0x00000002 : IMsgAnalyze
    {
        public int MsgID { get { return 2; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // With as, a value of another type becomes null instead of throwing.
            YKTService yktService = msgDataList[0] as YKTService;
            BaseParseUtility.WriteClassEx(stream, yktService);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            YKTService yktService = BaseParseUtility.ReadClassEx<YKTService>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<YKTService>);
            // The value is appended, so it ends up at index 0 only when the caller passes an empty
            // list.
            msgDataList.Add(yktService);
        }
    }

}
