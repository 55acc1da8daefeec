/*
 * Maps this message ID to a response whose body is empty: ToBytes writes nothing to the stream,
 * and ToBody reads no bytes, leaves offSet unchanged and adds nothing to the list.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816052 : IMsgAnalyze
    {
        public int MsgID {
            get {
                return 0x006816052;
            }
        }

        public MsgType MsgType {
            get {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
}
