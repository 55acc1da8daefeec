/*
 * Bundles the per-connection SAEA state: send and receive SocketAsyncEventArgs, a packet queue for
 * outgoing data and a BufferManager for received data, each sized 10240 bytes. Only the receive
 * args get a buffer at construction. Reset empties both stores so the pool can hand the token to
 * another connection, and it leaves the event args as they are.
 */
using System.Net.Sockets;

namespace Selnetix.Communication.Sockets.SAEA
{
    public class SocketIOToken
    {
        /// <summary>
        /// 发送数据buffer大小
        /// </summary>
        private const int SEND_BUFFER_SIZE = 1024 * 10;

        /// <summary>
        /// 接受数据buffer大小
        /// </summary>
        private const int RECEIVE_BUFFER_SIZE = 1024 * 10;

        /// <summary>
        /// 发送SocketAsyncEventArgs
        /// </summary>
        public SocketAsyncEventArgs SendAsyncEventArgs { get; private set; }

        public PacketBufferManager SendBufferManager { get; private set; }

        /// <summary>
        /// 接受SocketAsyncEventArgs
        /// </summary> 
        public SocketAsyncEventArgs ReceiveAsyncEventArgs { get; private set; }

        /// <summary>
        /// 接受数据缓存
        /// </summary>
        public BufferManager ReceiveBufferManager { get; private set; }


        public SocketIOToken()
        {
            //初始化接受数据的bufffer
            byte[] receiveDataBuffer = new byte[RECEIVE_BUFFER_SIZE];

            this.SendAsyncEventArgs = new SocketAsyncEventArgs();
            this.SendBufferManager = new PacketBufferManager(SEND_BUFFER_SIZE);

            this.ReceiveAsyncEventArgs = new SocketAsyncEventArgs();
            this.ReceiveAsyncEventArgs.SetBuffer(receiveDataBuffer, 0, receiveDataBuffer.Length);
            this.ReceiveBufferManager = new BufferManager(RECEIVE_BUFFER_SIZE);
        }

        /// <summary>
        /// Called by SocketIOTokenPool.Push before a token goes back on the stack.
        /// </summary>
        public void Reset()
        {
            this.ReceiveBufferManager.Clear();

            this.SendBufferManager.Clear();
        }
    }
}
