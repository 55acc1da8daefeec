/*
 * Serializes a request carrying a device ID string, one boolean and a CU5816ADoor list, in that
 * fixed order. ToBytes takes them from slots 0, 1 and 2 of msgDataList. ToBody reads them from
 * bytes starting at offSet and appends them to the same slots.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581601C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364828; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string deviceId = (string)msgDataList[0];
            // Unboxing with (bool) throws if slot 1 is null or is not a bool. The door list on the
            // next line uses as, so a wrong type there becomes null instead.
            bool enabled = (bool)msgDataList[1];
            List<CU5816ADoor> doors = msgDataList[2] as List<CU5816ADoor>;
            BaseParseUtility.WriteObject(stream, deviceId);
            BaseParseUtility.WriteObject(stream, enabled);
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string deviceId = BaseParseUtility.ReadString(bytes, ref offSet);
            bool enabled = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            List<CU5816ADoor> doors = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(bytes, ref offSet);
            msgDataList.Add(deviceId);
            msgDataList.Add(enabled);
            msgDataList.Add(doors);
        }
    }
}
