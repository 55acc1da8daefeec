/*
 * Fills the body of request 0x47 entirely from a DoorWorkModeInfo instance and leaves its byte
 * layout to BaseParseUtility.WriteClassV2; no separate door byte is written here.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000047 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x47; }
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
            // The info must be the first parameter; any other type becomes null through as.
            DoorWorkModeInfo info = paramDatas[0] as DoorWorkModeInfo;

            BaseParseUtility.WriteClassV2(stream, info);
        }

        #endregion
    }
}
