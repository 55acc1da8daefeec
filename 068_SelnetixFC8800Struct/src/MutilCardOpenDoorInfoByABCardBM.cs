/*
 * Converts a list of A/B group card numbers: Write emits a fixed leading byte of 1 followed by
 * 9-byte cards. Read skips the leading byte and takes as many whole 9-byte cards as remain in the
 * buffer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// AB组卡结构
    /// </summary>
    public class MutilCardOpenDoorInfoByABCardBM : IStructSerializable
    {
        public MutilCardOpenDoorInfoByABCardBM()
        {
            CardNoList = new List<ulong>();
        }

        public List<ulong> CardNoList { get; set; }

        public int Count { get; set; }

        public byte[] Write()
        {
            var ms = new MemoryStream() { };
            // The leading byte is always 1; Read skips it without checking its value.
            ms.WriteByte(1);
            CardNoList.ForEach(cc => {
                FormatConvertHelper.CardNoToByteArrayBM(ms, cc.ToString());
            });
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            CardNoList = new List<ulong>();
            // This byte is read only to move offSet past it.
            BaseParseUtility.ReadByte(buffer, ref offSet);
            // The cards fill the rest of the body, 9 bytes each.
            this.Count = (buffer.Length - offSet) / 9;
            // Example: 40 bytes remaining after the skipped byte gives Count 4; the last 4 bytes
            // are never read and offSet stops before them.
            for (int i = 0; i < this.Count; i++)
            {
                string card = FormatConvertHelper.ByteArrayToCardNoBM(buffer, ref offSet, 9);
                CardNoList.Add(ulong.Parse(card));
            }
        }
    }
}
