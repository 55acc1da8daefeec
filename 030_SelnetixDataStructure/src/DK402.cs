/*
 * Door controller device that extends MJNetDevice with one integer output signal and reports the
 * DK402 object type and the DK402Door door type.
 */
using System.IO;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门禁控制器
    /// </summary>
    public class DK402 : MJNetDevice
    {
        public override ObjectType ObjectType
        {
            get { return Selnetix.DataStructure.ObjectType.DK402; }
        }

        public override ObjectType DoorType
        {
            get { return Selnetix.DataStructure.ObjectType.DK402Door; }
        }

        /// <summary>
        /// 输出信号
        /// </summary>
        public int OutputSignal { get; set; }

        protected override void WriteRestData(Stream stream)
        {
            //写入基类中的数据
            base.WriteRestData(stream);

            // OutputSignal is appended after all base fields, so ReadRestData must consume the
            // base data first and then exactly one Int32.
            BaseParseUtility.WriteObject(stream, this.OutputSignal);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            //读取基类中的数据
            base.ReadRestData(fullData, ref offSet);

            this.OutputSignal = BaseParseUtility.ReadInt32(fullData, ref offSet);
        }
    }
}
