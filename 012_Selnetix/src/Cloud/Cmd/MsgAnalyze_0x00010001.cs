/*
 * Handles response message 0x00010001, whose body is a YKTService in Ex class form followed by an
 * int locId, taken from slots 0 and 1. Decoding reads the service first, then a 32-bit integer,
 * and appends both in that order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // YKTService locId

    public class MsgAnalyze_0x00010001 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00010001; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            YKTService YktService = msgDataList[0] as YKTService;
            // Unboxing with (int) throws if slot 1 is null or holds another boxed type, such as a
            // long.
            int locId = (int)msgDataList[1];

            BaseParseUtility.WriteClassEx(stream, YktService);
            BaseParseUtility.WriteObject(stream, locId);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            YKTService YktService = BaseParseUtility.ReadClassEx<YKTService>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<YKTService>);
            int locId = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(YktService);
            msgDataList.Add(locId);
        }
    }

}
