/*
 * Holds one bell setting as three raw bytes (enable flag, hour and minute) and serializes them in
 * that order.
 */
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 指纹机响铃结构体
    /// </summary>
    public class BellInfo : IStructSerializable
    {
        /// <summary>
        /// 使能标志： 有效=1，无效=0
        /// </summary>
        public byte Enabled { get; set; }

        /// <summary>
        /// 响铃时间_时
        /// </summary>
        public byte Hour { get; set; }

        /// <summary>
        /// 响铃时间_分
        /// </summary>
        public byte Minute { get; set; }

        #region IStructSerializable 成员

        /// <summary>
        /// Each value is read as a single byte and offSet advances past each one, so Write must
        /// keep the same field order.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Enabled = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Hour = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Minute = BaseParseUtility.ReadByte(buffer, ref offSet);
        }

        /// <summary>
        /// Mirrors Read field for field, so any added field must go at the same position in both
        /// methods.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.Enabled);
            BaseParseUtility.WriteObject(stream, this.Hour);
            BaseParseUtility.WriteObject(stream, this.Minute);
            return stream.ToArray();
        }

        #endregion
    }
}
