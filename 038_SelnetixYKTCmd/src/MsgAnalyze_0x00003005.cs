/*
 * Builds the LED sync message from four values in fixed order: a list of integer IDs, an LED
 * string, a list of LED objects and one SwingCardInfo. ToBytes takes them from msgDataList
 * positions 0 to 3. ToBody reads them back in the same order with the matching list, string and
 * class readers and appends them at the same positions, so each write and its read must change
 * together.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00003005 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.SyncLED;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        //UI -> 后台数据传送
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<int> pcIDList = msgDataList[0] as List<int>;
            // This is a direct string cast, so a null entry passes but a non-string entry throws.
            string strLED = (string)msgDataList[1];
            List<LED> ledDataList = msgDataList[2] as List<LED>;
            SwingCardInfo infoSwingCard = msgDataList[3] as SwingCardInfo;
            BaseParseUtility.WriteObject<List<int>,int>(stream, pcIDList);
            BaseParseUtility.WriteObject(stream, strLED);
            BaseParseUtility.WriteClassList<List<LED>,LED>(stream, ledDataList);
            BaseParseUtility.WriteClass(stream, infoSwingCard,true);
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<int> pcIDList = new List<int>();
            pcIDList = BaseParseUtility.ReadObject<List<int>, int>(bytes, ref offSet);
            string strLED = BaseParseUtility.ReadString(bytes, ref offSet);
            List<LED> ledDataList= BaseParseUtility.ReadClassList<List<LED>,LED>(bytes, ref offSet);
            // The true flag matches the one given to WriteClass in ToBytes.
            SwingCardInfo infoSwingCard = BaseParseUtility.ReadClass<SwingCardInfo>(bytes, ref offSet, true);
            msgDataList.Add(pcIDList);
            msgDataList.Add(strLED);
            msgDataList.Add(ledDataList);
            msgDataList.Add(infoSwingCard);
        }
        #endregion
    }
}
