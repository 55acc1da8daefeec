/*
 * Serialises request 0x73 as an item count followed by each PwdInfoBM in index order, using
 * WriteObjectRev for the count and WriteClassV2 for every record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000073 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x73; }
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
            List<PwdInfoBM> infos = paramDatas[0] as List<PwdInfoBM>;
            // The int count precedes the records, so an empty list writes just this value and no
            // records.
            BaseParseUtility.WriteObjectRev(stream, infos.Count);
            for (int i = 0; i < infos.Count; i++)
            {
                BaseParseUtility.WriteClassV2(stream, infos[i]);
            }
        }

        #endregion
    }
}
