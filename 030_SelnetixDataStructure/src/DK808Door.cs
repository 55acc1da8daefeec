/*
 * Describes a door on a DK808 device. It adds no fields of its own, so its serialized form is just
 * the base Door data.
 */
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    public class DK808Door : Door
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.DK808Door; }
        }

        public override ObjectType DeviceType
        {
            get { return ObjectType.DK808; }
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
