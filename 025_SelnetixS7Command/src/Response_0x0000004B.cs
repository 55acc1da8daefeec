/*
 * Reads a single byte from the 0x4B response, casts it to HolidayFuncType and appends that mode to
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 功能假日组运行模式  
    /// </summary>
    class Response_0x0000004B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // No range check is made, so a byte outside the names of HolidayFuncType is kept as
            // its number.
            HolidayFuncType modeTag = (HolidayFuncType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(modeTag);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
