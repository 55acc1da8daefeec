/*
 * Declares BR101, a BHCommDevice subclass that reports ObjectType.BR101 and BHCommDoor as its door
 * type. Its read and write overrides call only the base, so it stores no extra data after the base
 * fields.
 */
using System;

using Selnetix.Comm;
using Selnetix.Language;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BR101 : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.BR101; }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.BHCommDoor;
            }
        }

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
