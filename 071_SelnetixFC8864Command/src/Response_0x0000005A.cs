using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes one part of the authorization read reply to request 90: a reversed 32-bit count,
    /// then that many AuthorizeCardInfo64, as 0x105D. The closing part 0x105B carries no cards.
    /// </summary>
    internal class Response_0x0000005A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x105A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            List<AuthorizeCardInfo64> cardList = new List<AuthorizeCardInfo64>();
            int cardNum = BaseParseUtility.ReadInt32Rev(bodyByteArray, ref offSet);
            for (int i = 0; i < cardNum; i++)
            {
                cardList.Add(BaseParseUtility.ReadClassV2<AuthorizeCardInfo64>(bodyByteArray, ref offSet));
            }
            // Only the list is returned: CU5816AServerHandler reads it at MessageData[0].
            paramDatas.Add(cardList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
