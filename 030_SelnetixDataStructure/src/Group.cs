/*
 * Group is a Container that also serializes an AddressCode string after the base container data
 * and reads it back only when enough bytes remain.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 组
    /// </summary>
    [Serializable]
    public class Group : Container
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Group()
        {
            AddressCode = string.Empty;
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.Group;
            }
        }

        /// <summary>
        /// 组id
        /// </summary>
        public string AddressCode { get; set; }

        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, AddressCode);
        }

        protected override void ReadRestData(byte[] fullData, ref Int32 offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // AddressCode is read only when more than four bytes lie past the offset. Otherwise it
            // keeps the empty string set in the constructor, so a buffer that ends after the base
            // data still loads.
            if (fullData.Length > offSet + 4)
            {
                AddressCode = BaseParseUtility.ReadString(fullData, ref offSet);
            }
        }
    }
}
