/*
 * Handles a request body made of a BHCommDevice list, a ymd string and an integer totalPoints,
 * with no leading BaseObject. ToBytes writes them from slots 0 to 2 in that order. ToBody reads
 * them back in the same order and appends them to the same slots.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804052 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804052;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            List<BHCommDevice> commDeviceInfoList = (List<BHCommDevice>)msgDataList[0];
            string ymd = (string)msgDataList[1];
            // Unboxing demands a boxed int, so a long or a ushort in slot 2 throws
            // InvalidCastException.
            int totalPoints = (int)msgDataList[2]; 

            BaseParseUtility.WriteClassListEx<List<BHCommDevice>, BHCommDevice>(stream, commDeviceInfoList);
            BaseParseUtility.WriteObject(stream, ymd);
            BaseParseUtility.WriteObject(stream, totalPoints);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The list goes through the Ex reader with an instance creator for BHCommDevice,
            // matching the WriteClassListEx call in ToBytes.
            List<BHCommDevice> commDeviceInfoList = BaseParseUtility.ReadClassListEx<List<BHCommDevice>, BHCommDevice>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);
            string ymd = BaseParseUtility.ReadString(bytes, ref offSet);
            int totalPoints = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(commDeviceInfoList);
            msgDataList.Add(ymd);
            msgDataList.Add(totalPoints);
        }
    }
}
