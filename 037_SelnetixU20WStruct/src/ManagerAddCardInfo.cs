/*
 * Builds the payload for a manager-issued card: a 32-bit authorize code, the level byte, a YMDH
 * validity date, then the number and authorize bytes. Read consumes nothing.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;


namespace Selnetix.U20W.Struct
{
    public class ManagerAddCardInfo : IStructSerializable
    {
        public int AuthorizeCode { get; set; }

        public CardLevel Level { get; set; }

        public DateTime ValidityTime { get; set; }

        public byte Number { get; set; }

        public byte Authorize { get; set; }

        public byte[] Write()
        {
            MemoryStream ntMessage = new MemoryStream();


            byte[] dateBuffer = FormatConvertHelper.ConvertToByteArrayV2(this.ValidityTime, DateTimeType.YMDH);
            // Unlike AddCardInfo, the record starts with the int code rather than a function-type
            // byte, and its date uses the YMDH form where AddCardInfo uses YM.
            BaseParseUtility.WriteObject(ntMessage, this.AuthorizeCode);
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
