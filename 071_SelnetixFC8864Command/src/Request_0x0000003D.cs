/*
 * Writes request 0x3D (MsgID 61). Its payload is the LockedInfo object taken from the first
 * parameter and written with WriteClassV2, and ToBody does nothing.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000003D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 61; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Only the first list entry is read and any further entries are ignored; a value that
            // is not a LockedInfo becomes null through as.
            var lockedInfo = paramDatas[0] as LockedInfo;
            stream.WriteClassV2(lockedInfo);
        }

        #endregion
    }
}
