/*
 * Writes and reads a request body made of a device ID string, an enabled flag, an OpenDoorMode, a
 * NormallyOpenMode and a list of CU5816ADoor objects. ToBytes takes these from slots 0 to 4 of
 * msgDataList and writes them to the stream in that order. ToBody reads them back from bytes in
 * the same order, passing offSet by ref to each read, and appends them to msgDataList. Both
 * methods must keep one field order, because a mismatch shifts every field after it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00581601A : IMsgAnalyze
    {
        public int MsgID
        {
            // 92364826 is 0x0581601A in hex, the same digits as the class name suffix.
            get { return 92364826; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string deviceId = (string)msgDataList[0];
            bool enabled = (bool)msgDataList[1];
            OpenDoorMode openDoorMode = (OpenDoorMode)msgDataList[2];
            NormallyOpenMode normallyOpenMode = (NormallyOpenMode)msgDataList[3];
            List<CU5816ADoor> doors = msgDataList[4] as List<CU5816ADoor>;
            BaseParseUtility.WriteObject(stream, deviceId);
            BaseParseUtility.WriteObject(stream, enabled);
            BaseParseUtility.WriteObject<OpenDoorMode>(stream, openDoorMode);
            BaseParseUtility.WriteObject<NormallyOpenMode>(stream, normallyOpenMode);
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string deviceId = BaseParseUtility.ReadString(bytes, ref offSet);
            bool enabled = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            OpenDoorMode openDoorMode = BaseParseUtility.ReadObject<OpenDoorMode>(bytes, ref offSet);
            NormallyOpenMode normallyOpenMode = BaseParseUtility.ReadObject<NormallyOpenMode>(bytes, ref offSet);
            List<CU5816ADoor> doors = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(bytes, ref offSet);
            msgDataList.Add(deviceId);
            msgDataList.Add(enabled);
            msgDataList.Add(openDoorMode);
            msgDataList.Add(normallyOpenMode);
            msgDataList.Add(doors);
        }
    }
}
