/*
 * Holds one verification log entry (personnel number, verification mode, in/out state and
 * timestamp) and serializes it through BaseParseUtility in that field order.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 刷卡记录结构
    /// </summary>
    public class CardRecord : IStructSerializable
    {
        /// <summary>
        /// 登记号
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 验证方式
        /// </summary>
        public VerifyMode VerifyMode { get; set; }

        /// <summary>
        /// 进出状态
        /// </summary>
        public InOutMode IOMode { get; set; }

        /// <summary>
        /// 日期时间
        /// </summary>  
        public DateTime CreateTime { get; set; }

        #region IStructSerializable 成员

        public void Read(byte[] buffer, ref int offSet)
        {
            this.PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Both enums travel as 32-bit integers and are cast back without range checks, so an
            // unknown number from the buffer becomes an undefined enum value rather than an error.
            this.VerifyMode = (VerifyMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.IOMode = (InOutMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
        }

        /// <summary>
        /// Mirrors Read and writes the enums as int, so the byte layout matches.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.PersonnelID);
            BaseParseUtility.WriteObject(stream, (int)this.VerifyMode);
            BaseParseUtility.WriteObject(stream, (int)this.IOMode);
            BaseParseUtility.WriteObject(stream, this.CreateTime);
            return stream.ToArray();
        }

        #endregion
    }
}
