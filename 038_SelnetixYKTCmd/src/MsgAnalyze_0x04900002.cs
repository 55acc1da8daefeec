/*
 * Handles request 0x00490002 with no body; ToBytes leaves the stream untouched and ToBody neither
 * moves offSet nor adds anything to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900002 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490002;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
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
