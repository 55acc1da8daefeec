/*
 * Encodes and decodes request 0x00490019, whose body is three fixed fields: an int task ID, a
 * YKTResultCode and a bool. They occupy slots 0, 1 and 2 of msgDataList, and the same order is
 * used on the wire.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900019 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490019;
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
            // Each unboxing cast throws if its slot is missing, null or of a different type.
            int taskID = (int)msgDataList[0];
            YKTResultCode result = (YKTResultCode)msgDataList[1];
            bool isSuccess = (bool)msgDataList[2];
            // The write order here must match the read order in ToBody: task ID, then result, then
            // the success flag.
            BaseParseUtility.WriteObject(stream, taskID);
            BaseParseUtility.WriteObject(stream, result);
            BaseParseUtility.WriteObject(stream, isSuccess);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            int taskID = BaseParseUtility.ReadInt32(bytes, ref offSet);
            // The result code is read as an Int32 and cast to the enum, so unnamed values pass
            // through.
            YKTResultCode result = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            bool isSuccess = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            // Appended in the same order as read, so on an empty list the values land at indexes
            // 0, 1 and 2, mirroring ToBytes.
            msgDataList.Add(taskID);
            msgDataList.Add(result);
            msgDataList.Add(isSuccess);
        }
    }
}
