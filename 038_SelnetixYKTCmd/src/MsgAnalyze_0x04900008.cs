/*
 * Encodes and decodes request 0x00490008, whose body is a single byte array. The array comes from
 * slot 0 of msgDataList when writing and is appended to the list when reading.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900008 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490008;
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
            // The direct cast lets null through and throws for any non-array value.
            byte[] TimeIntervalRecord = (byte[])msgDataList[0];
            BaseParseUtility.WriteByteArray(stream, TimeIntervalRecord);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadByteArray advances offSet past the array. The array is appended to the end of
            // msgDataList.
            byte[] TimeIntervalRecord = BaseParseUtility.ReadByteArray(bytes, ref offSet);
            msgDataList.Add(TimeIntervalRecord);
        }
    }
}
