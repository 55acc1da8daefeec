using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// One packet of the open-door time periods: a 16-bit group index, then a fixed 7 × 8 grid of
    /// TimeIntervalInfoV2 (seven days of eight periods).
    /// </summary>
    internal class Response_0x00000055 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1055; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<TimeIntervalInfoV2> timeIntervalInfos = new List<TimeIntervalInfoV2>();
            // The index is boxed as a ushort: the caller unboxes it with that type.
            ushort index = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);
            for (int i = 0; i < 7 * 8; i++)
            {
                timeIntervalInfos.Add(BaseParseUtility.ReadClassV2<TimeIntervalInfoV2>(bodyByteArray, ref offSet));
            }
            paramDatas.Add(index);
            paramDatas.Add(timeIntervalInfos);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
