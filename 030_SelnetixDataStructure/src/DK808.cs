/*
 * Door station device on MJNetDevice that only supplies its own object type DK808 and door type
 * DK808Door; it adds no fields, so its serialized form is identical to the base class.
 */
using System.IO;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门口机
    /// </summary>
    public class DK808 : MJNetDevice
    {
        public override ObjectType ObjectType
        {
            get { return Selnetix.DataStructure.ObjectType.DK808; }
        }

        public override ObjectType DoorType
        {
            get { return Selnetix.DataStructure.ObjectType.DK808Door; }
        }

        protected override void WriteRestData(Stream stream)
        {
            //写入基类中的数据
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            //读取基类中的数据
            base.ReadRestData(fullData, ref offSet);
        }
    }    
}
