/*
 * A U20 serial-port device that extends MJSerialPortDevice with a list of CPU card password
 * records. The list is serialized after all the base serial-port fields. It reports U20C as its
 * ObjectType and Unknown as its DoorType.
 */
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 微耕U20
    /// </summary>
    public class U20C: MJSerialPortDevice
    {
        #region 属性

        public U20C():base()
        {
            // The base constructor runs first; the list starts empty so it can be serialized
            // before any Read.
            this.PasswordList = new List<CpuPwdRecord>();
        }
        public override ObjectType ObjectType
        {
            get { return ObjectType.U20C; }
        }

        public override ObjectType DoorType
        {
            get { return ObjectType.Unknown; }
        }
        #endregion

        #region 序列化

        /// <summary>
        /// 写字节流,如果基类此方法有执行过程，该方法前必须执行基类方法
        /// </summary>
        /// <returns></returns>
        protected override void WriteRestData(Stream stream)
        {
            // The base fields are written first, then the password list as a counted collection of
            // CpuPwdRecord entries.
            base.WriteRestData(stream);
            //写入CPU密码个数
            BaseParseUtility.WriteClassList<List<CpuPwdRecord>, CpuPwdRecord>(stream, this.PasswordList);
        }

        /// <summary>
        /// 读字节流,如果基类此方法有执行过程，该方法前必须执行基类方法
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // Replaces the list with the decoded one, read after the base fields so offsets line
            // up.
            this.PasswordList = BaseParseUtility.ReadClassList<List<CpuPwdRecord>, CpuPwdRecord>(fullData, ref offSet);
        }

        #endregion

        /// <summary>
        /// CPU密码列表
        /// </summary>
        public List<CpuPwdRecord> PasswordList { get; set; }


    }
}
