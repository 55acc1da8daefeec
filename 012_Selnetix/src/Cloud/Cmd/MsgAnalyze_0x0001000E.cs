/*
 * Carries response message 0x0001000E, a dictionary from int keys to LocationInfo values, written
 * with WriteDictionary and read back with ReadDictionary using the same three type arguments.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // LocationInfo by id

    public class MsgAnalyze_0x0001000E : IMsgAnalyze
    {
        public int MsgID { get { return 0x0001000E; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Slot 0 must be a Dictionary<int, LocationInfo> or a subclass of it; anything else
            // becomes null through as.
            Dictionary<int, LocationInfo> dict = msgDataList[0] as Dictionary<int, LocationInfo>;
            BaseParseUtility.WriteDictionary<Dictionary<int, LocationInfo>, int, LocationInfo>(stream, dict);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, LocationInfo> dict = BaseParseUtility.ReadDictionary<Dictionary<int, LocationInfo>, int, LocationInfo>(
                bytes, ref offSet);
            msgDataList.Add(dict);
        }
    }

}
