/*
 * Encodes and decodes request 0x0049000A, whose body is a byte array taken from slot 0 of
 * msgDataList. ToBody reads it back with ReadByteArray and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490000A : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049000A;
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
            // Slot 0 is cast directly to byte[], so any other type throws InvalidCastException.
            byte[] TimeIntervalRecord = (byte[])msgDataList[0];
            BaseParseUtility.WriteObject(stream, TimeIntervalRecord);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadByteArray moves offSet past the array so any following field starts in the right
            // place.
            byte[] TimeIntervalRecord = BaseParseUtility.ReadByteArray(bytes, ref offSet);
            msgDataList.Add(TimeIntervalRecord);
        }
    }
}
