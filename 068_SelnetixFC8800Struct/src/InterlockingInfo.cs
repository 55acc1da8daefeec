/*
 * Maps four door flags to four bytes, one per door in order. Write and Read must keep the same
 * order.
 */
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 联锁信息
    /// </summary>
    public class InterlockingInfo : IStructSerializable
    {
        /// <summary>
        /// 1门
        /// </summary>
        public bool DoorLock1 { get; set; }

        /// <summary>
        /// 2门
        /// </summary>
        public bool DoorLock2 { get; set; }

        /// <summary>
        /// 3门
        /// </summary>
        public bool DoorLock3 { get; set; }

        /// <summary>
        /// 4门
        /// </summary>
        public bool DoorLock4 { get; set; }

        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // Writes each flag as 1 or 0, so Write always returns exactly 4 bytes.
            ms.WriteByte((byte)(DoorLock1 ? 1 : 0));
            ms.WriteByte((byte)(DoorLock2 ? 1 : 0));
            ms.WriteByte((byte)(DoorLock3 ? 1 : 0));
            ms.WriteByte((byte)(DoorLock4 ? 1 : 0));
            return ms.ToArray();
        }

        /// <summary>
        /// 把字节数组反序列化为对应的结构体对象，不足的字节数据要报错
        /// </summary>
        /// <param name="buffer">需要反序列化的数据</param><param name="offSet">开始进行反序列化的偏移量</param>
        /// <returns>
        /// 反序列化后对应的对象
        /// </returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Only a byte of exactly 1 reads as true, so 2 or 255 reads as false. Each call
            // advances offSet by one byte, leaving it just past the fourth door.
            DoorLock1 = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            DoorLock2 = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            DoorLock3 = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            DoorLock4 = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
        }
    }
}
