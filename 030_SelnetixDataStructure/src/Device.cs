/*
 * A container that reports itself as a Device and keeps the container's binary form unchanged,
 * because both overrides only pass through to the base.
 */
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class Device : Container
    {
        public override ObjectType ObjectType
        {
            get { return DataStructure.ObjectType.Device; }
        }

        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref  int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
