/*
 * Declares MC5848T, MC5824T and MC5812T, BHCommDevice subclasses that differ only in their
 * ObjectType value. All three report BHCommDoor as their door type, and their serialization
 * overrides call only the base, so each record carries just the BHCommDevice fields with nothing
 * appended.
 */
using System;

using Selnetix.Comm;
using Selnetix.Language;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class MC5848T : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.MC5848T; }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.BHCommDoor;
            }
        }

        /// <summary>
        /// No fields follow the base data. A new field must be added here and in ReadRestData in
        /// the same relative order, after the base call.
        /// </summary>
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
    public class MC5824T : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.MC5824T; }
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
    public class MC5812T : BHCommDevice
    {
        /// <summary>
        /// Returning ObjectType.MC5812T is what identifies this model, since the rest of its body
        /// is identical to its two siblings.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.MC5812T; }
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
