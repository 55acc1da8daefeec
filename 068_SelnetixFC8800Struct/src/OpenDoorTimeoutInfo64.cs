/*
 * Holds whether the door-open timeout is enabled and its duration, serialized as a status byte
 * followed by the timeout value.
 */
using Selnetix.Comm;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 开门超时信息
    /// </summary>
    public class OpenDoorTimeoutInfo64 : IStructSerializable 
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 超时时间
        /// </summary>
        public ushort TimeoutSecond { get; set; }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Status goes out as 1 or 0, and Read accepts only 1 as true; the timeout follows
            // through WriteObjectRev, matched by ReadUInt16Rev.
            stream.WriteByte((byte)(Status?1:0));
            BaseParseUtility.WriteObjectRev(stream, TimeoutSecond);
            return stream.ToArray();
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            Status = BaseParseUtility.ReadByte(buffer, ref offSet)==1;
            TimeoutSecond = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
        }
    }
}
