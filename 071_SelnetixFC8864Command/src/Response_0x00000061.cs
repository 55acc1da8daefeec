using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes the sorted-area download reply to request 96: the cards the controller rejected, a
    /// reversed 32-bit count, then that many AuthorizeCardInfo64, as 0x105D.
    /// </summary>
    internal class Response_0x00000061 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1061; }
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
