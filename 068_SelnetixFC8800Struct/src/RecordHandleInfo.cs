/*
 * Converts the storage counters of a record area to and from bytes: maximum count, last index and
 * first index as signed 32-bit values, then the mode byte. Write and Read both use that order, so
 * 13 bytes are consumed when the Rev helpers use four bytes per Int32.
 */
using Selnetix.Comm;
using System.IO;
using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 记录控制信息、条数信息
    /// </summary>
    public class RecordHandleInfo : IStructSerializable
    {
        /// <summary>
        /// 最大存储条数
        /// </summary>
        public Int32 MaxCount { get; set; }
        /// <summary>
        /// 当前存储的最后1条记录索引
        /// 值-1代表记录中没有存储内容
        /// </summary>
        public Int32 LastIndex { get; set; }

        /// <summary>
        /// 第1条记录索引
        /// 值-1代表记录中没有存储内容
        /// </summary>
        public Int32 FirstInde { get; set; }

        /// <summary>
        /// 存储记录满时处理方式
        /// </summary>
        public SaveRecordMode LoopMode { get; set; }

        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // The field order is MaxCount, LastIndex, then FirstInde, so the last index comes
            // before the first. Read relies on this order.
            BaseParseUtility.WriteObjectRev(ms, MaxCount);
            BaseParseUtility.WriteObjectRev(ms, LastIndex);
            BaseParseUtility.WriteObjectRev(ms, FirstInde);
            ms.WriteByte((byte)LoopMode);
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
            // The values are read as signed, so a stored -1 comes back as -1 rather than a large
            // unsigned number.
            MaxCount = BaseParseUtility.ReadInt32Rev(buffer, ref offSet);
            LastIndex = BaseParseUtility.ReadInt32Rev(buffer, ref offSet);
            FirstInde = BaseParseUtility.ReadInt32Rev(buffer, ref offSet);
            // The mode byte is cast without validation, so an undefined byte still produces a
            // SaveRecordMode value.
            LoopMode = (SaveRecordMode)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
