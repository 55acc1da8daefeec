/*
 * Holds the state of one pipe read: the PipeStream, a byte buffer of BufferLength bytes and the
 * offset into that buffer, which callers advance as data arrives.
 */
using Selnetix.Comm;
using System;
using System.IO.Pipes;
using System.Net.Sockets;
using System.Security.Principal;

namespace Selnetix.Communication.Pipes
{
    /// <summary>
    /// 管道流回调状态
    /// </summary>
    internal class PipeStreamCommunicationState
    {
        /// <summary>
        /// 管道流管理对像
        /// </summary>
        public PipeStream PipeStream { get; private set; }
        /// <summary>
        /// 缓冲区
        /// </summary>
        public byte[] Buffer { get; private set; }
        /// <summary>
        /// 缓冲区长度
        /// </summary>
        public int BufferLength { get; private set; }
        /// <summary>
        /// 缓冲区偏移量
        /// </summary>
        public int BufferOffSet { get; set; }

        /// <summary>
        /// A negative bufferLength leaves Buffer null, and zero gives an empty array. The offset
        /// always starts at 0.
        /// </summary>
        public PipeStreamCommunicationState(PipeStream pipeStream, int bufferLength)
        {
            this.PipeStream = pipeStream;
            this.BufferLength = bufferLength;
            if (this.BufferLength >= 0)
            {
                this.Buffer = new byte[this.BufferLength];
            }
            this.BufferOffSet = 0;
        }
    }
}
