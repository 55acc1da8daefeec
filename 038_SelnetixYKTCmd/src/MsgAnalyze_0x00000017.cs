/*
 * Moves a list of SwingCardInfo records for the GetSwingCards request. ToBytes writes the list
 * from msgDataList[0] with the class-list writer. ToBody reads it back with the matching reader
 * and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000017 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.GetSwingCards;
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
            // The entry must be a List<SwingCardInfo>; any other type becomes null through the as
            // cast before it is written.
            List<SwingCardInfo> list = msgDataList[0] as List<SwingCardInfo>;
            BaseParseUtility.WriteClassList<List<SwingCardInfo>, SwingCardInfo>(stream, list);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<SwingCardInfo> list = BaseParseUtility.ReadClassList<List<SwingCardInfo>, SwingCardInfo>(bytes, ref offSet);
            msgDataList.Add(list);
        }
      
        #endregion
    }
}
