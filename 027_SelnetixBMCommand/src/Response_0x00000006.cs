/*
 * Decodes the reply with ID 0x1006 by reading a RunInfo object from the body and adding it to
 * paramDatas as its single entry. The encoding side is empty and writes nothing to the stream.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询运行状态应答
    /// </summary>
    class Response_0x00000006 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1006;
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
            // RunInfo is filled starting at offSet through the shared by-reference position. No
            // length check is done here, so the body must already contain the whole object.
            RunInfo runInfo = BaseParseUtility.ReadClassV2<RunInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(runInfo);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {

            
        }

        #endregion
    }
}
