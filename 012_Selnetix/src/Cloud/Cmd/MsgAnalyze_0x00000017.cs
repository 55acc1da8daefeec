/*
 * Defines request message 23 (0x17) with no body; both methods return at once without reading or
 * writing anything.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    public class MsgAnalyze_0x00000017 : IMsgAnalyze
    {
        public int MsgID { get { return 23; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

}
