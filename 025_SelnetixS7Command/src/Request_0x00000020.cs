using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x20 (Msg0x00000020Handler, a main user card): the card's number and name, as
    /// Response_0x00000020 reads them. 0x21 and 0x22 begin with the same two fields.
    /// </summary>
    class Request_0x00000020 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x20; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            CardInfo cardInfo = paramDatas[0] as CardInfo;
            WriteCardNoAndName(stream, cardInfo);
        }
        #endregion

        /// <summary>
        /// The number as the 10 ASCII characters ReadASCII reads, padded on the left with '0' (the
        /// device sends card numbers so, e.g. "0000012345"); the name as the 10 bytes ReadASCIIV2
        /// reads, in the default encoding, cut at 10 bytes or padded with NUL bytes.
        /// </summary>
        internal static void WriteCardNoAndName(Stream stream, CardInfo cardInfo)
        {
            BaseParseUtility.WriteObjectASCII(stream, cardInfo.CardNo.PadLeft(10, '0'));
            WriteASCIIV2(stream, cardInfo.Name, 10);
        }

        /// <summary>
        /// The bytes WriteObjectASCIIV2 writes for str, cut or padded with NUL bytes to the count
        /// of bytes ReadASCIIV2 reads back; a null str gives count NUL bytes.
        /// </summary>
        internal static void WriteASCIIV2(Stream stream, string str, int count)
        {
            byte[] buffer = new byte[count];
            byte[] strBytes = Encoding.Default.GetBytes(str ?? string.Empty);
            Array.Copy(strBytes, buffer, Math.Min(strBytes.Length, count));
            BaseParseUtility.WriteByteArrayV2(stream, buffer);
        }
    }
}
