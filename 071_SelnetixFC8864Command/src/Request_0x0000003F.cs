/*
 * Defines request 0x3F (MsgID 63) with no payload. ToBody and ToBytes both leave their arguments
 * unchanged, so any parameters passed are ignored.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000003F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 63; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Nothing is written, so the stream stays at its current length.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }

        #endregion
    }
}
