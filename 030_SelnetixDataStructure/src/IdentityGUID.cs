/*
 * IdentityGUID is a value key made of an ObjectType, an ID and a ServiceID, and two instances are
 * equal only when all three match. Write packs the three fields as Int32 values in that order.
 * Read unpacks them at a running offset and treats ServiceID as optional at the end of the buffer.
 * Empty and IsEmpty describe the all-default value (Unknown, 0, 0).
 */
using System;
using System.Linq;
using Selnetix.Comm;
using Newtonsoft.Json;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 标识
    /// </summary>
    [Serializable]
    public struct IdentityGUID : IStructSerializable
    {
        /// <summary>
        /// 类型标识
        /// </summary>
        public ObjectType TypeID { get; set; }

        /// <summary>
        /// 对象唯一ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 对象所属的ID
        /// </summary>
        public int ServiceID { get; set; }

        /// <summary>
        /// 空的Identity
        /// </summary>
        public static IdentityGUID Empty
        {
            get
            {
                return new IdentityGUID(ObjectType.Unknown, 0, 0);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="typeID"></param>
        /// <param name="id"></param>
        public IdentityGUID(ObjectType typeID, int id, int serviceID = 0)
            : this()
        {
            // Chaining to this() zero-initializes the struct so the auto-properties can be
            // assigned here. serviceID defaults to 0, so new IdentityGUID(ObjectType.Area, 5)
            // equals new IdentityGUID(ObjectType.Area, 5, 0).
            this.TypeID = typeID;
            this.ID = id;
            this.ServiceID = serviceID;
        }

        /// <summary>
        /// 为空的GUID
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty
        {
            get
            {
                return this.TypeID == ObjectType.Unknown && this.ID == 0 && this.ServiceID == 0;
            }
        }

        /// <summary>
        /// ==
        /// </summary>
        /// <param name="guid1"></param>
        /// <param name="guid2"></param>
        /// <returns></returns>
        public static bool operator ==(IdentityGUID guid1, IdentityGUID guid2)
        {
            return guid1.TypeID == guid2.TypeID && guid1.ID == guid2.ID && guid1.ServiceID == guid2.ServiceID;
        }

        /// <summary>
        /// !=
        /// </summary>
        /// <param name="guid1"></param>
        /// <param name="guid2"></param>
        /// <returns></returns>
        public static bool operator !=(IdentityGUID guid1, IdentityGUID guid2)
        {
            return !(guid1 == guid2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            // Any object that is not a boxed IdentityGUID compares false. Otherwise the result is
            // the same three-field check as ==.
            if (!(obj is IdentityGUID)) { return false; }
            IdentityGUID guid2 = (IdentityGUID)obj;
            return this == guid2;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For new IdentityGUID(ObjectType.Area, 5) this yields "TypeID: Area，ID:
            // 5，ServiceID：0", with the enum shown by name.
            return string.Format("TypeID: {0}，ID: {1}，ServiceID：{2}", TypeID, ID, ServiceID);
        }

        /// <summary>
        /// 获取byte[]
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

            // TypeID is cast to Int32 so it is written as a plain integer, and Read casts it back.
            // The field order here must match Read.
            BaseParseUtility.WriteObject(memoryStream, (Int32)TypeID);
            BaseParseUtility.WriteObject(memoryStream, ID);
            BaseParseUtility.WriteObject(memoryStream, ServiceID);

            return memoryStream.ToArray();
        }

        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref Int32 offSet)
        {
            TypeID = (ObjectType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // When the buffer ends right after ID, ServiceID is not read past the end and keeps
            // the value it had before the call.
            if (buffer.Length > offSet)
            {
                ServiceID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            }
        }
    }
}
