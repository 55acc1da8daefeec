/*
 * Decodes the reply with ID 0x1049 by reading a LockedInfo object from the body at offSet and
 * adding it to paramDatas as its single entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 已锁上查询
    /// </summary>
    class Response_0x00000049 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1049;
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
            // offSet is shared by reference with the caller. The full LockedInfo must be present,
            // because nothing here checks the remaining length.
            LockedInfo info = BaseParseUtility.ReadClassV2<LockedInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(info);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
           
        }

        #endregion
    }
}
