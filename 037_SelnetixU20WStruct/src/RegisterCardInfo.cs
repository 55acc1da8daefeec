/*
 * Builds the payload to register a card, in this order: level byte, location, int authorize value,
 * YMDH validity date, number, then the raw time table. Read consumes nothing.
 */
using System;
using System.Linq;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.U20W.Struct
{
    public class RegisterCardInfo : IStructSerializable
    {
        public RegisterCardInfo()
        {
            // The time table starts as 32 zero bytes. Write passes on whatever array is assigned,
            // with no length check.
            this.TimeList = new byte[32];
        }

        public CardLevel Level { get; set; }
        /// <summary>
        /// The constructor does not create this, so it stays null until it is set.
        /// </summary>
        public LocationInfo Location { get; set; }
        public int Authorize { get; set; }
        public DateTime ValidityTime { get; set; }
        public byte Number { get; set; }
        public byte[] TimeList { get; set; }

        public byte[] Write()
        {
            MemoryStream ntMessage = new MemoryStream();
            BaseParseUtility.WriteObject(ntMessage, (byte)this.Level);
            BaseParseUtility.WriteClassV2(ntMessage, this.Location);
            BaseParseUtility.WriteObject(ntMessage, this.Authorize);
            BaseParseUtility.WriteByteArrayV2(ntMessage, FormatConvertHelper.ConvertToByteArrayV2(this.ValidityTime, DateTimeType.YMDH));
            BaseParseUtility.WriteObject(ntMessage, this.Number);
            BaseParseUtility.WriteByteArrayV2(ntMessage, TimeList);
            return ntMessage.ToArray();
        }


        public void Read(byte[] buffer, ref int offSet)
        {

        }
    }
}
