/*
 * Decodes response 0x4A into a door index and a holiday function type, one byte each, and adds
 * them to paramDatas in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置公共节假日1
    /// </summary>
    class Response_0x0000004A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The second byte is cast directly to HolidayFuncType with no range check, so unnamed
            // values pass through.
            HolidayFuncType doorHolidayFunType = (HolidayFuncType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
            paramDatas.Add(doorHolidayFunType);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
