/*
 * Request 0x4F (MsgID 79 in decimal) has no payload, and both methods leave their arguments
 * unchanged.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    //QueryFixTimeRecordInfo42
    class Request_0x0000004F: IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get{ return 0x4F; } }

        public MsgType MsgType { get { return MsgType.Request; } }
         
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// The stream receives no bytes, whatever paramDatas holds.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }
}
