/*
 * Encodes request message 393764 as a BaseControllerParams followed by a string: ToBytes takes
 * them from indexes 0 and 1 of the list, and ToBody reads them in the same order and appends them,
 * restoring both positions in an empty list.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 派发应用参数
    /// </summary>
    public class MsgAnalyze_0x000S7024 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 393764; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseControllerParams baseParam = msgDataList[0] as BaseControllerParams;
            // The direct cast throws InvalidCastException for an item that is not a string,
            // whereas the as on the line above yields null; a list with fewer than two items
            // throws.
            string HttpIP = (string)msgDataList[1];
            BaseParseUtility.WriteClass(stream, baseParam, true);
            BaseParseUtility.WriteObject(stream, HttpIP);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseControllerParams baseParam = BaseParseUtility.ReadClass<BaseControllerParams>(bytes, ref offSet);
            string HttpIP = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(baseParam);
            msgDataList.Add(HttpIP);
        }
    }
}
