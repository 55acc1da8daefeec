/*
 * Decodes the reply with ID 0x1003 by reading one IPInfo object from the body at offSet and adding
 * it to paramDatas as the only entry. ToBytes is empty, so this type writes nothing to the stream.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// IP地址读取应答
    /// </summary>
    class Response_0x00000003 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1003;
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
            // The body must hold a complete IPInfo starting at offSet, because this method does no
            // length check of its own before or after ReadClassV2.
            IPInfo ipInfo = BaseParseUtility.ReadClassV2<IPInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(ipInfo);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
