/*
 * Serializes one SwingCardInfo for a request message. ToBytes writes element 0 of the data list
 * with WriteClass, and ToBody reads one back with ReadClass at offSet and appends it. Both calls
 * pass true, so the two directions use matching settings.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000F01:IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get {return 0x00002F01;}
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            SwingCardInfo pw = pwMessageBagData[0] as SwingCardInfo;
            BaseParseUtility.WriteClass(stream, pw, true);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            SwingCardInfo pw = BaseParseUtility.ReadClass<SwingCardInfo>(bodyByteArray, ref offSet, true);
            pwMessageBagData.Add(pw);
        }

        #endregion
    }
}
