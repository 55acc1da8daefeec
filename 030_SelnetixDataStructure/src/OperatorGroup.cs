/*
 * OperatorGroup and its subclass AdministratorGroup are Containers that differ only in the
 * ObjectType they report. Both override the rest-data read and write with empty bodies.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 操作员组
    /// </summary>
    [Serializable]
    public class OperatorGroup : Container
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.OperatorGroup;
            }
        }

        /// <summary>
        /// The empty override does not call base, so Container's own rest data is not written here
        /// and is not read back in ReadRestData. The pair stays symmetric.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        { }

        protected override void ReadRestData(byte[] fullData, ref Int32 offSet)
        { }
    }

    /// <summary>
    /// 管理员组
    /// </summary>
    public class AdministratorGroup : OperatorGroup
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.AdministratorGroup;
            }
        }

        /// <summary>
        /// AdministratorGroup repeats the empty pair, with the same effect: nothing beyond the
        /// caller's own data is written or read.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        { }

        protected override void ReadRestData(byte[] fullData, ref Int32 offSet)
        { }
    }
}
