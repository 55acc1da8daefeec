/*
 * Defines a response message whose body is empty. ToBytes leaves the stream untouched, and ToBody
 * neither moves offSet nor adds anything to msgDataList, so receivers get no payload items.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200D; }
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
