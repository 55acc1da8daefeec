/*
 * Builds the byte payload for adding a card. Write emits the function type and card level as
 * single bytes, then the validity time in YM form, then the number and authorize bytes, in that
 * fixed order. Read consumes nothing.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.U20W.Struct
{
    public class AddCardInfo : IStructSerializable
    {
        public FunctionType Type { get; set; }
        public CardLevel Level { get; set; }
        public DateTime ValidityTime { get; set; }
        public byte Number { get; set; }
        public byte Authorize { get; set; }

        public byte[] Write()
        {
            MemoryStream ntMessage = new MemoryStream();
            byte[] dateBuffer = FormatConvertHelper.ConvertToByteArrayV2(this.ValidityTime, DateTimeType.YM);
            // Each enum value is cast straight to one byte, so FunctionType goes out as 0x30 or
            // 0x31.
            ntMessage.WriteByte((byte)this.Type);
            ntMessage.WriteByte((byte)this.Level);
            BaseParseUtility.WriteByteArrayV2(ntMessage, dateBuffer);
            ntMessage.WriteByte(this.Number);
            ntMessage.WriteByte(this.Authorize);
            return ntMessage.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {

        }
    }
}
