/*
 * Request 0x0000F00D has no body. ToBytes writes no bytes, and ToBody leaves offSet where it was
 * and adds nothing to pwMessageBagData, so decoding consumes zero bytes.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F00D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F00D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> pwMessageBagData)
        {
            
        }

        public void ToBody(System.Collections.Generic.List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            
        }
        #endregion
    }
}
