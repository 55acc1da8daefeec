/*
 * Carries four authorization counters, a capacity and a current count for each of two area kinds,
 * and converts them to and from bytes in a fixed order.
 */
using Selnetix.Comm;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 授权信息操作数量
    /// </summary>
    public class AuthorizeCapacityInfo : IStructSerializable 
    {
        /// <summary>
        /// 有门属区授权容量
        /// </summary> 
        public uint SortAreaCapacity
        {
            get;
            set;
        }

        /// <summary>
        /// 有门属区已授权的数量
        /// </summary>
        public uint SortAreaCurrentCount
        {
            get;
            set;
        }

        /// <summary>
        /// 无门属区授权容量
        /// </summary>
        public uint NoSortAreaCapacity
        {
            get;
            set;
        }

        /// <summary>
        /// 无门属区已授权的数量
        /// </summary>
        public uint NoSortAreaCurrentCount
        {
            get;
            set;
        }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // The values are written in the same order Read consumes them: capacity then count for
            // the first kind, then the same pair for the second. Each uses WriteObjectRev, matched
            // by ReadUInt32Rev.
            BaseParseUtility.WriteObjectRev(stream, SortAreaCapacity);
            BaseParseUtility.WriteObjectRev(stream, SortAreaCurrentCount);
            BaseParseUtility.WriteObjectRev(stream, NoSortAreaCapacity);
            BaseParseUtility.WriteObjectRev(stream, NoSortAreaCurrentCount);
            return stream.ToArray();
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Each ReadUInt32Rev call moves offSet past one 32-bit value, so when this method
            // returns, offSet sits after all four counters.
            SortAreaCapacity = BaseParseUtility.ReadUInt32Rev(buffer,ref offSet);
            SortAreaCurrentCount = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            NoSortAreaCapacity = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
            NoSortAreaCurrentCount = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
        }
    }
}
