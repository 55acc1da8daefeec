/*
 * Declares three device models, BH802, BH801 and BH804, as BHCommDevice subclasses that differ
 * only in the ObjectType each returns. All three report BHCommDoor as their door type and hand
 * serialization straight to the base class. They add no fields, so their byte layout is exactly
 * BHCommDevice's.
 */
using System;

using Selnetix.Comm;
using Selnetix.Language;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BH802 : BHCommDevice
    {
        /// <summary>
        /// Returning a model-specific value is what lets shared code tell this class apart from its
        /// siblings, whose bodies are otherwise identical.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.BH802; }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.BHCommDoor;
            }
        }

        /// <summary>
        /// Nothing follows the base fields. Any new field must be written here after the base call
        /// and read back in ReadRestData at the same position.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        /// <summary>
        /// Reads only the base fields, so offSet ends where BHCommDevice leaves it.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }

    [Serializable]
    public class BH801 : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.BH801; }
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

    [Serializable]
    public class BH804 : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.BH804; }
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
