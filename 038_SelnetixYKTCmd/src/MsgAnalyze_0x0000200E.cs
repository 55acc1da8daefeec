/*
 * Handles a response that carries no body. ToBytes writes nothing, and ToBody reads no bytes, so
 * offSet keeps its value and msgDataList stays as it was passed in.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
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
