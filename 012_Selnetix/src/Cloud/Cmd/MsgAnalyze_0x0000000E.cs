/*
 * Defines request message 14 (0x0E) with an empty body; neither method touches the stream, the
 * list or offSet.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    public class MsgAnalyze_0x0000000E : IMsgAnalyze
    {
        public int MsgID { get { return 14; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

}
