/*
 * Covers a payload-free response. ToBytes writes no bytes, and ToBody consumes none and adds no
 * item to msgDataList.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681600B : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            // The extra leading zeros in this literal are ignored, so the value is 0x681600B.
            get { return 0x00681600B; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

        #endregion
    }
}
