/*
 * Police is a serializable Container tagged with the Police object type. It adds no fields, so its
 * write and read overrides pass straight to Container.
 */
using Selnetix.Comm;
using System.IO;
namespace Selnetix.DataStructure
{
    /// <summary>
    /// 警务站
    /// </summary>
    [System.SerializableAttribute()]
    public class Police : Container
    { 
        public Police()
        {
        }

        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.Police;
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
