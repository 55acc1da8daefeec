/*
 * Encodes and decodes request 0x00490005, whose body is one byte array. The array is read from
 * slot 0 of msgDataList when writing and appended to the list when reading.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x04900005 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490005;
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
            // A null slot passes this cast as null. A value of any other type throws
            // InvalidCastException.
            byte[] ParamHashValue = (byte[])msgDataList[0];
            BaseParseUtility.WriteByteArray(stream, ParamHashValue);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadByteArray moves offSet past the array. The array is then appended at the end of
            // msgDataList.
            byte[] ParamHashValue = BaseParseUtility.ReadByteArray(bytes, ref offSet);
            msgDataList.Add(ParamHashValue);
        }
    }
}
