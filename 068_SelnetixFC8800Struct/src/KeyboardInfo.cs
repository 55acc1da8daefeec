using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 键盘信息
    /// </summary>
    public class KeyboardInfo : IStructSerializable
    {
        /// <summary>
        /// 读头信息枚举字符
        /// </summary>
        public List<bool> ReadHeadList { get; set; }

        /// <summary>
        /// 读头类型
        /// </summary>
        public KeyboardHeadType Head { get; set; }

        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            // One byte is written. ReadHeadList is never serialized.
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)Head);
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
            // Read takes only the head type byte and leaves ReadHeadList untouched, which may be
            // null.
            this.Head =  (KeyboardHeadType)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
