/*
 * Holds a four-part location (area, building, floor, room) and moves it to and from a buffer in
 * that order. Write uses the plain object writer, while Read uses the ASCII-form byte reader.
 */
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.U20W.Struct
{
    public class LocationInfo : IStructSerializable
    {
        public LocationInfo()
        {

        }

        public LocationInfo(byte area, byte building, byte floor, byte room)
        {
            this.Area = area;
            this.Building = building;
            this.Floor = floor;
            this.Room = room;
        }

        public byte Area { get; set; }

        public byte Building { get; set; }

        public byte Floor { get; set; }

        public byte Room { get; set; }

        #region IStructSerializable 成员

        public byte[] Write()
        {
            MemoryStream ntMessage = new MemoryStream();
            BaseParseUtility.WriteObject(ntMessage, this.Area);
            BaseParseUtility.WriteObject(ntMessage, this.Building);
            BaseParseUtility.WriteObject(ntMessage, this.Floor);
            BaseParseUtility.WriteObject(ntMessage, this.Room);
            return ntMessage.ToArray();
        }

        /// <summary>
        /// The shared offSet moves past each part, so the four reads must stay in the same order as
        /// Write.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Area = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Building = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Floor = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
            this.Room = BaseParseUtility.ReadByteASCII(buffer, ref offSet);
        }

        #endregion

        /// <summary>
        /// Returns true only when all four parts are 0, which is what the parameterless constructor
        /// leaves.
        /// </summary>
        public bool IsEmpty()
        {
            return this.Area == 0 && this.Building == 0 && this.Floor == 0 && this.Room == 0;
        }
    }
}
