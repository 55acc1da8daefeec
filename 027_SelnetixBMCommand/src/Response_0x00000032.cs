/*
 * Decodes the reply with ID 0x1032 by reading a PortStatusInfo object from the body at offSet and
 * adding it to paramDatas as its only entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询端口连接状态应答
    /// </summary>
    class Response_0x00000032 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1032;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // offSet is shared by reference with the caller. No bounds check happens here, so the
            // full PortStatusInfo must be present in the body.
            PortStatusInfo portStatusInfo = BaseParseUtility.ReadClassV2<PortStatusInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(portStatusInfo);

        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
