/*
 * Builds one CardInfo from the 0x22 response by reading its fields in sequence from the shared
 * offSet, then appends it to paramDatas as the only item.
 */
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 注册卡
    /// </summary>
    class Response_0x00000022 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x22; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

            CardInfo cardInfo = new CardInfo();
            // The card type is always set to NumOfTime, whatever the body holds, and is not read
            // from the bytes.
            cardInfo.CardType = UserCardTypeS7.NumOfTime;
            // Field order matters because each read continues from where the previous one left
            // offSet. The card number and the name each use a width of 10, then three single bytes
            // follow for holiday limit, pass authority and count.
            cardInfo.CardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 10);
            cardInfo.Name = BaseParseUtility.ReadASCIIV2(bodyByteArray, ref offSet, 10);
            cardInfo.UseHolidayLimit =(UseType) (int)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            cardInfo.PassAuthority = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            cardInfo.NumOfTime = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(cardInfo);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
