/*
 * Registers the CloseReg command as a request message that carries no body. ToBytes leaves the
 * stream untouched, and ToBody reads nothing and adds nothing to msgDataList, so offSet stays
 * where the caller left it.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000021 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.CloseReg;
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
      
        #endregion
    }
}
