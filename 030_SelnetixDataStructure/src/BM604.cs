/*
 * Marks a BHCommDevice as the BM604 model with BHCommDoor doors; it stores nothing extra, so its
 * serialized form is exactly the base class layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BM604 : BHCommDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.BM604; }
        }

        public override ObjectType DoorType
        {
            get { return ObjectType.BHCommDoor; }
        }


        #region Write

        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);
     
        }
        #endregion

        #region Read
        /// <summary>
        /// Mirrors WriteRestData: both defer wholly to the base, so offSet advances by base fields
        /// only.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
        #endregion
    }
}
