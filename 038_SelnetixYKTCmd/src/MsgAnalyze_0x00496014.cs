using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Struct;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Handles response 0x00496014 with empty ToBytes and ToBody, so no bytes are written or read
    /// and msgDataList is unchanged.
    /// </summary>
    public class MsgAnalyze_0x00496014 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496014;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }
    }

}
