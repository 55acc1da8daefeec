/*
 * Decodes the reply with ID 0x101D by reading a PersonnelCountInfo object from the body at offSet
 * and adding it to paramDatas as the only entry. Encoding is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询人数统计应答
    /// </summary>
    class Response_0x0000001D:IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x101d;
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
            // offSet is passed by reference and shared with the caller. The body must hold the
            // whole PersonnelCountInfo from that point, since nothing here checks its length.
            PersonnelCountInfo info = BaseParseUtility.ReadClassV2<PersonnelCountInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(info);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
