/*
 * Describes the authorization parameters of one card: open-door interval, validity date, open
 * count, privilege, holiday limit, loss status and password. Write packs the seven properties into
 * a byte array in a fixed order. Read takes them back in that same order from a shared buffer,
 * moving the caller's offset.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class BLAuthorizeParamsInfo : IStructSerializable
    {
        public BLAuthorizeParamsInfo()
        { 
        
        }

        /// <summary>
        /// 开门时间
        /// </summary>
        public Int32 OpenDoorTimeInterval { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime ValidityTime { get; set; }
        /// <summary>
        /// 开门次数
        /// </summary>
        public Int32 OpenDoorCount { get; set; }
        /// <summary>
        /// 权限
        /// </summary>
        public Int32 Privilege { get; set; }
        /// <summary>
        /// 假日限制
        /// </summary>
        public Boolean HolidayLimit { get; set; }

        /// <summary>
        /// 挂失状态
        /// </summary>
        public Int32 Status { get; set; }

        /// <summary>
        /// 密码,博联门禁独有,用于CardAuthrorize表
        /// </summary>
        public Int32 Password { get; set; }

        #region IStructSerializable 成员

        /// <summary>
        /// The order of the WriteObject calls is the wire layout, and Read relies on it, so add,
        /// remove or reorder fields in Write and Read together.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteObject(OpenDoorTimeInterval);
            stream.WriteObject(ValidityTime);
            stream.WriteObject(OpenDoorCount);
            stream.WriteObject(Privilege);
            stream.WriteObject(HolidayLimit);
            stream.WriteObject(Status);
            stream.WriteObject(Password);
            // ToArray copies only the bytes written, not the unused capacity of the stream's
            // buffer.
            return stream.ToArray();
        }

        /// <summary>
        /// Reads start at offSet, and offSet is left just past Password, so the caller can keep
        /// reading whatever follows in the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref Int32 offSet)
        {
            OpenDoorTimeInterval = buffer.ReadInt32(ref offSet);
            ValidityTime = buffer.ReadDateTime(ref offSet);
            OpenDoorCount = buffer.ReadInt32(ref offSet);
            Privilege = buffer.ReadInt32(ref offSet);
            HolidayLimit = buffer.ReadBoolean(ref offSet);
            Status = buffer.ReadInt32(ref offSet);
            Password = buffer.ReadInt32(ref offSet);
        }

        #endregion

        /// <summary>
        /// 初始化默认值
        /// </summary>
        public void InitDefaultValue()
        {
            // A constructed instance holds zeros, false and DateTime.MinValue until this runs,
            // which sets an interval of 1, a validity date far in the future, 65535 opens and zero
            // for the rest.
            OpenDoorTimeInterval = 1;
            ValidityTime = new DateTime(2088, 12, 30, 23, 59, 59);
            OpenDoorCount = 65535;
            Privilege = 0;
            HolidayLimit = false;
            Status = 0;
            Password = 0;
        }
    }
}
