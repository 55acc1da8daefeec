/*
 * Decodes a card's stored data from a buffer into properties. Read takes the fields in wire order
 * through one shared offSet cursor: a status byte, seven single-byte fields, a 32-bit authorize
 * code, a YMDH validity date and a number byte.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.U20W.Struct
{
    public class ICCardInfo : IStructSerializable
    {
        public CardState State
        {
            get;
            set;
        }
        public byte MachineNum { get; set; }
        public CardLevel Level { get; set; }
        public byte AgentNo { get; set; }
        public byte EngineerNo { get; set; }
        public byte EngineeringCode { get; set; }
        public byte Area { get; set; }

        public byte Building { get; set; }

        public byte Floor { get; set; }

        public byte Room { get; set; }

        public int AuthorizeCode { get; set; }

        public DateTime ValidityTime { get; set; }
        public byte Number { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            byte v = BaseParseUtility.ReadByte(buffer, ref offSet);
            // The upper four bits give the state: for example, 0xA7 >> 4 = 0x0A, which is
            // SettingCard1. Values with no CardState member still cast without error.
            this.State = (CardState)(v >> 4);
            if (this.State == CardState.SettingCard1 || this.State == CardState.SettingCard2)
            {
                // For setting cards, shifting left by 3 and then right by 3, each result truncated
                // to a byte, keeps the low five bits, so 0xA7 gives machine number 7. Level is not
                // touched on this path.
                byte v1 = (byte)(v << 3);
                byte v2 = (byte)(v1 >> 3);
                this.MachineNum = v2;
            }
            else
            {
                // Otherwise the same trick with 4 keeps the low nibble as the level, so 0x53 gives
                // Level3, and MachineNum keeps its previous value.
                byte v1 = (byte)(v << 4);
                byte v2 = (byte)(v1 >> 4);
                this.Level = (CardLevel)v2;
            }
            this.AgentNo = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.EngineerNo = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.EngineeringCode = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Area = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Building = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Floor = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Room = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.AuthorizeCode = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.ValidityTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDH, ref offSet);
            this.Number = BaseParseUtility.ReadByte(buffer, ref offSet);
        }

        public byte[] Write()
        {
            return null;
        }
    }

    public enum CardState
    {
        InvalidFunction = 0x04,
        NumberValid = 0x05,
        BlackList = 0x08,
        SettingCard1 = 0x0a,
        SettingCard2 = 0x0b,
        AddCard = 0x0e,
        Illegal = 0x0f
    }
}
