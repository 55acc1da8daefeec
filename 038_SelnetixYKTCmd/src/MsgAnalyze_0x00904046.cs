/*
 * Converts the 0x00904046 response, made of two ushort values, to and from bytes. ToBytes writes
 * the first then the second list item, and ToBody reads them in that order and appends them at the
 * same indices.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;

    public class MsgAnalyze_0x00904046 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904046;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Both casts unbox, so each item must be a boxed ushort. A boxed int here throws
            // InvalidCastException.
            var configAddress = (ushort)msgDataList[0];
            var configSize = (ushort)msgDataList[1];

            BaseParseUtility.WriteObject(stream, configAddress);
            BaseParseUtility.WriteObject(stream, configSize);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The read order must match the write order in ToBytes. Swapping it would exchange the
            // two values.
            var configAddress = BaseParseUtility.ReadUInt16(bytes, ref offSet);
            var configSize = BaseParseUtility.ReadUInt16(bytes, ref offSet);

            msgDataList.Add(configAddress);
            msgDataList.Add(configSize);
        }
    }
}
