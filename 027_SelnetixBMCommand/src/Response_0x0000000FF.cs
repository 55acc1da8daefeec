/*
 * Handles the reply with ID 0x10FF, whose decoding and encoding methods are both empty, so the
 * message yields no decoded values.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 清配置失败应答
    /// </summary>
    class Response_0x0000000FF : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x10FF;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        /// <summary>
        /// Nothing is read, so offSet stays where the caller left it and paramDatas gains no
        /// entries. Any body bytes are ignored.
        /// </summary>
        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
          
        }

        #endregion
    }
}
