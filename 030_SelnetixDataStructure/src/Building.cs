/*
 * Building is a serializable Container tagged with the Building object type. Its write and read
 * overrides only call Container's, so the AddressCode property is not written or read by these
 * overrides.
 */
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    [System.SerializableAttribute()]
    public class Building : Container
    {
        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.Building;
            }
        }

        public string AddressCode  { get; set; }

        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
