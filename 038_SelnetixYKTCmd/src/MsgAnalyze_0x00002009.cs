/*
 * Handles a response whose body is a list of SwingCardInfo, using the same calls as
 * MsgAnalyze_0x00002007. WriteClassList writes the list taken from element 0, and ReadClassList
 * restores it from bytes at offSet before it is appended to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002009 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2009; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<SwingCardInfo> scinfo = msgDataList[0] as List<SwingCardInfo>;
            BaseParseUtility.WriteClassList<List<SwingCardInfo>, SwingCardInfo>(stream, scinfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<SwingCardInfo> acinfolst = BaseParseUtility.ReadClassList<List<SwingCardInfo>, SwingCardInfo>(bytes, ref offSet);
            msgDataList.Add(acinfolst);
        }

        #endregion
    }
}
