/*
 * Handles a request body made of a uid string and a BLInitDeviceInfo object, with no leading
 * BaseObject. ToBytes writes slot 0 and then slot 1. ToBody reads the string and then the object
 * from the same offSet and appends them in that order.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804054 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804054;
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
            string uid = (string)msgDataList[0];
            BLInitDeviceInfo blInitDeviceInfo = msgDataList[1] as BLInitDeviceInfo;

            BaseParseUtility.WriteObject(stream, uid);
            BaseParseUtility.WriteClass(stream, blInitDeviceInfo);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string uid = BaseParseUtility.ReadString(bytes, ref offSet);
            // This uses plain ReadClass<T>, mirroring the plain WriteClass used for this object in
            // ToBytes.
            BLInitDeviceInfo blInitDeviceInfo = BaseParseUtility.ReadClass<BLInitDeviceInfo>(bytes, ref offSet);

            msgDataList.Add(uid);
            msgDataList.Add(blInitDeviceInfo);
        }
    }
}
