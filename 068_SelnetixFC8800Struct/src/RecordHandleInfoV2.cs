using Selnetix.Comm;
using System.IO;
using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 记录控制信息、条数信息V2
    /// </summary>
    public class RecordHandleInfoV2 : IStructSerializable
    {
        /// <summary>
        /// 第1条记录索引
        /// 值-1代表记录中没有存储内容
        /// </summary>
        public Int32 FirstIndex { get; set; }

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
            // Five bytes: a 4-byte signed index written in reversed byte order, then one mode
            // byte.
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObjectRev(ms, FirstIndex);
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
            // The index is signed because -1 means nothing is stored, so it must not be read as
            // unsigned.
            FirstIndex = BaseParseUtility.ReadInt32Rev(buffer, ref offSet);
            // The byte is cast straight to the enum, so a value with no matching member is kept as
            // a bare number.
            LoopMode = (SaveRecordMode)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
