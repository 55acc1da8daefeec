/*
 * Encodes and decodes a request body of a device ID string followed by a CU5816ADoor list. ToBytes
 * takes slots 0 and 1 of msgDataList. ToBody reads the same two fields in the same order from
 * bytes at offSet and appends them. A list that starts empty therefore ends with the layout
 * ToBytes expects.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581601B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 92364827; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string deviceId = (string)msgDataList[0];
            List<CU5816ADoor> doors = msgDataList[1] as List<CU5816ADoor>;
            BaseParseUtility.WriteObject(stream, deviceId);
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string deviceId = BaseParseUtility.ReadString(bytes, ref offSet);
            List<CU5816ADoor> doors = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(bytes, ref offSet);
            msgDataList.Add(deviceId);
            msgDataList.Add(doors);
        }
    }
}
