using System;
using System.Net.Sockets;

namespace Selnetix.Communication.Sockets
{
    /// <summary>
    /// Socket通讯状态类
    /// </summary>
    internal class SocketCommunicationState
    {
        /// <summary>
        /// 初始化Socket通讯状态类
        /// </summary>
        /// <param name="comSocket">客户端Socket</param>
        /// <param name="bufferLength">缓冲区长度</param>
        public SocketCommunicationState(Socket comSocket, int bufferLength)
        {
            this.ComSocket = comSocket;
            this.BufferLength = bufferLength;
            // A negative length leaves Buffer null. Zero gives an empty array.
            if (this.BufferLength >= 0)
            {
                this.Buffer = new byte[this.BufferLength];
            }
            this.BufferOffSet = 0;
        }

        /// <summary>
        /// 获取本会话的客户端Socket
        /// </summary>
        public Socket ComSocket { get; private set; }

        /// <summary>
        /// 获取用于数据收发的缓冲区
        /// </summary>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// 获取缓冲区长度
        /// </summary>
        public int BufferLength { get; private set; }

        /// <summary>
        /// 用于Buffer缓冲的偏移量
        /// </summary>
        public int BufferOffSet { get; set; }
    }
}
