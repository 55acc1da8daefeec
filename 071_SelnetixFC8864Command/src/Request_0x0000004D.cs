/*
 * Request 0x4D (MsgID 77) writes a count of HolidayInfo entries and then each entry through
 * WriteClassV2, in list order.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 修改节假日信息
    /// </summary>
    class Request_0x0000004D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 77; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A parameter that is not a List<HolidayInfo> makes infos null, and reading Count then
            // throws NullReferenceException.
            var infos = paramDatas[0] as List<HolidayInfo>;
            // The int Count goes first, so the entries that follow can be counted; for three
            // holidays it writes 3, then three serialized HolidayInfo objects.
            stream.WriteObjectRev(infos.Count);
            foreach (var info in infos)
            {
                stream.WriteClassV2(info);
            }
        }

        #endregion
    }
}
