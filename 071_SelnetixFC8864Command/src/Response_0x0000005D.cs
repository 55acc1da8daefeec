using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes the authorization download reply to request 93: the cards the controller rejected,
    /// laid out as the request sends them (a reversed 32-bit count, then that many
    /// AuthorizeCardInfo64), as BM's 0x107D. 0x105A and 0x1061 carry the same list.
    /// </summary>
    internal class Response_0x0000005D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public virtual int MsgID
        {
            get { return 0x105D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<AuthorizeCardInfo64> errorList = new List<AuthorizeCardInfo64>();
            int cardNum = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);
            for (int i = 0; i < cardNum; i++)
            {
                errorList.Add(BaseParseUtility.ReadClassV2<AuthorizeCardInfo64>(bodyByteArray, ref offSet));
            }
            // Only the list is returned: CU5816AServerHandler reads it at MessageData[0].
            paramDatas.Add(errorList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
