/*
 * Declares FC8940A, FC8920A and FC8910A as BHCommDevice subclasses distinguished only by their
 * ObjectType values. Each returns BHCommDoor as its DoorType, and both serialization overrides
 * delegate to the base class, so none of the three stores data of its own after the base fields.
 */
using System;

using Selnetix.Comm;
using Selnetix.Language;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class FC8940A : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.FC8940A; }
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

        /// <summary>
        /// Reads only the base fields, so offSet ends wherever BHCommDevice stops and matches what
        /// WriteRestData produced.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }

    }

    [Serializable]
    public class FC8920A : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.FC8920A; }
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
    public class FC8910A : BHCommDevice
    {
        /// <summary>
        /// The only member that sets FC8910A apart. The DoorType and serialization members below
        /// are identical to those of its siblings.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.FC8910A; }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.BHCommDoor;
            }
        }

        protected override void  WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void  ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
