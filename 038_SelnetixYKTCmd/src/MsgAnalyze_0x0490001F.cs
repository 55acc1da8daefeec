/*
 * Handles request 0x0049001F with no body; ToBytes and ToBody do nothing, so offSet and
 * msgDataList keep their incoming state.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490001F : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001F;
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
