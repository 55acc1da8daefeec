/*
 * Converts one port's any-card-opens-door and auto-register settings to and from a fixed four-byte
 * record: port, the two flags as 1 or 0, then the register order byte. Write and Read use the same
 * field order, so a record made by Write reads back to the same values.
 */
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 任意卡开门信息
    /// </summary>
    public class AllCardOpenDoorInfo:IStructSerializable
    {
        /// <summary>
        /// The byte order here must match Read exactly; moving one field shifts every later field
        /// on the other side.
        /// </summary>
        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteByte(this.Port);
            ms.WriteByte(this.UseAllCardOpenDoor ? (byte)1 : (byte)0);
            ms.WriteByte(this.UseAutoRegister ? (byte)1 : (byte)0);
            ms.WriteByte(this.AutoRegisterOrder);
            return ms.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            Port = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Only a byte of exactly 1 turns a flag on; any other value, such as 2 or 0xFF, reads
            // as false.
            UseAllCardOpenDoor = BaseParseUtility.ReadByte(buffer, ref offSet)==1;
            UseAutoRegister = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            AutoRegisterOrder = BaseParseUtility.ReadByte(buffer, ref offSet);
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// 启用任意卡开BYTE
        /// </summary>
        public bool UseAllCardOpenDoor { get; set; }

        /// <summary>
        /// 启用自动登记
        /// </summary>
        public bool UseAutoRegister { get; set; }

        /// <summary>
        /// 自动光电登记顺序
        /// </summary>  
        public byte AutoRegisterOrder { get; set; }
    }
}
