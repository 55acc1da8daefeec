/*
 * Keeps bytes in an array that grows as data is appended, with DataLength marking how many bytes
 * at its start are valid. WriteData appends at DataLength and reports the offset where the new
 * block starts; GetBuffer copies a range back out after checking that it lies inside the valid
 * data. Clear only resets DataLength and keeps the array for reuse.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.Communication.Sockets.SAEA
{
    /// <summary>
    /// 动态缓冲区管理器
    /// </summary>
    public class BufferManager
    {
        /// <summary>
        /// 获取或设置数据长度
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// 获取或设置数据缓冲区
        /// </summary>
        public byte[] DataBuffer { get; private set; }

        /// <summary>
        /// 初始化<see cref="BufferManager"/>类的新实例
        /// </summary>
        /// <param name="bufferLength">缓冲区长度</param>
        public BufferManager(int bufferLength)
        {
            // A zero length is allowed; the first write then allocates an array of exactly the
            // written size.
            DataBuffer = new byte[bufferLength];
            DataLength = 0;
        }

        /// <summary>
        /// 获取缓存数据
        /// </summary>
        /// <param name="offSet">偏移量</param>
        /// <param name="length">长度</param>
        /// <returns>存放数据的数组</returns>
        public byte[] GetBuffer(int offSet, int length)
        {
            byte[] buffer = new byte[length];
            GetBuffer(buffer, offSet, length);

            return buffer;
        }

        /// <summary>
        /// 从偏移位置0读取数据
        /// </summary>
        /// <returns>存放数据的数组</returns>
        public byte[] GetBuffer()
        {
            // Copies every valid byte, from offset 0 up to DataLength.
            return GetBuffer(0, DataLength);
        }

        /// <summary>
        /// 获取缓存数据
        /// </summary>
        /// <param name="buffer">用于接收数据的数组</param>
        /// <param name="offSet">偏移量</param>
        /// <param name="length">长度</param>
        public void GetBuffer(byte[] buffer, int offSet, int length)
        {
            if (offSet < 0)
            {
                throw new ArgumentOutOfRangeException(string.Format("获取缓存数据偏移不正确, offSet: {0}", offSet));
            }
            if (length < 0)
            {
                throw new ArgumentException(string.Format("获取缓存数据长度不正确, length: {0}", length));
            }

            int dataLength = DataLength;

            // The range must end inside the valid data: with DataLength 10, offSet 8 and length 3
            // end at 11 and throw. The second test catches a DataLength set above the array size
            // through the public setter.
            if (offSet + length > dataLength || dataLength > DataBuffer.Length)
            {
                throw new ArgumentException(
                    string.Format("获取缓存数据参数不正确, offSet: {0}, length: {1}, 实际数据长度: {2}, 缓冲区长度: {3}", offSet, length, dataLength, DataBuffer.Length));
            }

            // A null or too short destination is only logged and left unchanged, unlike the range
            // errors above, which throw.
            if (buffer == null || buffer.Length < length)
            {
                Log.WriteLog(string.Format(
                    "获取缓存数据失败, 原因: buffer为空({0}), buffer的长度小于length({1})", buffer == null, buffer == null || buffer.Length < length), LogLevel.Error);
                return;
            }

            try
            {
                // A zero length copies nothing.
                if (offSet >= 0 && length > 0)
                {
                    System.Buffer.BlockCopy(DataBuffer, offSet, buffer, 0, length);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("从缓冲区读取数据失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 往缓存写入数据
        /// </summary>
        /// <param name="data">需要写入的数据</param>
        /// <param name="offSet">写入的数据偏移</param>
        public void WriteData(byte[] data, out int offSet)
        {
            // Stays -1 when data is null or empty, so callers can tell that nothing was written.
            offSet = -1;

            if (data != null && data.Length > 0)
            {
                try
                {
                    int dataLength = DataLength;
                    int bufferLength = DataBuffer.Length;

                    //追加到末尾
                    offSet = dataLength;

                    // Growth allocates exactly the size needed: with 10 of 16 bytes used, writing
                    // 8 bytes creates an 18-byte array, copies the 10 old bytes and puts the new
                    // ones at offset 10.
                    if (data.Length + dataLength > bufferLength)
                    {
                        byte[] newBuffer = new byte[data.Length + dataLength];
                        System.Buffer.BlockCopy(DataBuffer, 0, newBuffer, 0, dataLength);
                        System.Buffer.BlockCopy(data, 0, newBuffer, offSet, data.Length);

                        DataBuffer = newBuffer;
                    }
                    else
                    {
                        System.Buffer.BlockCopy(data, 0, DataBuffer, offSet, data.Length);
                    }

                    // Only reached after the copy succeeds, so a failed write leaves DataLength
                    // unchanged even though offSet has already been set.
                    DataLength += data.Length;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("写数据到缓冲区失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // The array is kept, so later writes overwrite the old bytes from offset 0 and only
            // reallocate once they exceed its size.
            DataLength = 0;
        }
    }
}
