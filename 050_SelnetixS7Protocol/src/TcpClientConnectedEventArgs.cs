/*
 * Carries the TcpClient_S7 that has just connected, raised by TcpClientManagerG7's
 * G7TcpClientConnected event.
 */
using System;

namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// TCP连接事件
    /// </summary>
    public class TcpClientConnectedEventArgs : EventArgs
    {
        public TcpClientConnectedEventArgs(TcpClient_S7 m_TcpClientG7)
        {
            this.TcpClient_S7 = m_TcpClientG7;
        }

        public TcpClient_S7 TcpClient_S7 { get; set; }
    }
}
