/*
 * Serialises request 0x6D as an item count followed by each HolidayInfo in list order, writing the
 * count through WriteObjectRev and the records through WriteClassV2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x0000006D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x6D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            // The list must be non-null, because Count is read next; a different type becomes null
            // through as and then throws NullReferenceException there.
            List<HolidayInfo> infos = paramDatas[0] as List<HolidayInfo>;
            // Count is an int, so it goes out at int width ahead of the records; an empty list
            // writes only this count.
            BaseParseUtility.WriteObjectRev(stream, infos.Count);
            foreach (var p in infos)
            {
                BaseParseUtility.WriteClassV2(stream, p);
            }
        }

        #endregion
    }
}
