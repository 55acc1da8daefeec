using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class DKAuthorizeParamsInfo : IStructSerializable
    {
        /// <summary>
        /// 授权类型
        /// 0代表仅刷卡
        /// 1代表PIN+刷卡
        /// </summary>
        public Int32 AuthorizeType { get; set; }

        /// <summary>
        /// 节假日限制
        /// 0代表 关闭
        /// 1代表 启用
        /// </summary>
        public Int32 HolidayLimit { get; set; }

        /// <summary>
        /// 权限限制
        /// 0代表普通卡
        /// 1代表VIP卡
        /// 2代表 禁止通行
        /// </summary>
        public Int32 PermissionLimit { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public UInt32 Password { get; set; }

        /// <summary>
        /// 写结构
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Three Int32 values then a UInt32, sixteen bytes in all if WriteObject writes native
            // sizes; Read must keep this order.
            stream.WriteObject(AuthorizeType);
            stream.WriteObject(HolidayLimit);
            stream.WriteObject(PermissionLimit);
            stream.WriteObject(Password);
            return stream.ToArray();
        }

        /// <summary>
        /// 读结构
        /// </summary>
        public void Read(byte[] buffer, ref Int32 offSet)
        {
            AuthorizeType = buffer.ReadInt32(ref offSet);
            HolidayLimit = buffer.ReadInt32(ref offSet);
            PermissionLimit = buffer.ReadInt32(ref offSet);
            Password = buffer.ReadUInt32(ref offSet);
        }
    }
}
