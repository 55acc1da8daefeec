/*
 * Holds a set of authorization parameters and converts them to and from bytes. Write emits Name,
 * AuthorizeType, HolidayLimit, PermissionLimit, ValidityTime and NumOfTime in that order. Read
 * consumes the same order from a shared buffer, so the two methods must change together.
 */
using System;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.F398.Struct;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 授权参数
    /// </summary>
    public class S7AuthorizeParamsInfo : IStructSerializable
    {
        public String Name { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public Int32 AuthorizeType { get; set; }
        /// <summary>
        /// 假期限制
        /// </summary>
        public Int32 HolidayLimit { get; set; }
        /// <summary>
        /// 外出限制
        /// </summary>
        public Int32 PermissionLimit { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime ValidityTime { get; set; }
        /// <summary>
        /// 次数
        /// </summary>
        public Byte NumOfTime { get; set; }

        /// <summary>
        /// The record carries no overall length prefix, so a reader must know where it begins; the
        /// using block disposes the stream after ToArray has copied the bytes.
        /// </summary>
        public Byte[] Write()
        {
            using (MemoryStream mStream = new MemoryStream())
            {
                //4.Name
                BaseParseUtility.WriteObject(mStream, Name);
                //5.AuthorizeType
                BaseParseUtility.WriteObject(mStream, AuthorizeType); 
                //6.HolidayLimit
                BaseParseUtility.WriteObject(mStream, HolidayLimit); 
                //7.PermissionLimit
                BaseParseUtility.WriteObject(mStream, PermissionLimit); 
                //8.ValidityTime
                BaseParseUtility.WriteObject(mStream, ValidityTime);
                //9.NumOfTime
                BaseParseUtility.WriteObject(mStream, NumOfTime);

                return mStream.ToArray();
            }
        }

        /// <summary>
        /// Advances offSet past each field, leaving it at the first byte after this record so the
        /// caller can go on reading; NumOfTime is read as one byte, giving a range of 0 to 255.
        /// </summary>
        public void Read(Byte[] buffer, ref Int32 offSet)
        {
            //4.Name
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet); 
            //5.AuthorizeType
            this.AuthorizeType = BaseParseUtility.ReadInt32(buffer, ref offSet); 
            //6.HolidayLimit
            this.HolidayLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //7.PermissionLimit
            this.PermissionLimit = BaseParseUtility.ReadInt32(buffer, ref offSet); 
            //8.ValidityTime
            this.ValidityTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            //9.NumOfTime
            this.NumOfTime = BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
