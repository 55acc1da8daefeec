/*
 * Registers a response with no body data. ToBytes emits nothing and ToBody reads nothing, leaving
 * offSet and the data list unchanged for the caller.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002013 : IMsgAnalyze
    {

        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2013; }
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
