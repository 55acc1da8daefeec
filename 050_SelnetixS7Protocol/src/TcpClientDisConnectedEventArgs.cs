/*
 * Carries the TcpClient_S7 that has just closed, raised by TcpClientManagerG7's
 * G7TcpClientDisConnected event.
 */
using System;

namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// TCP断开事件
    /// </summary>
    public class TcpClientDisConnectedEventArgs : EventArgs
    {
        public TcpClientDisConnectedEventArgs(TcpClient_S7 m_TcpClientG7)
        {
            this.TcpClient_S7 = m_TcpClientG7;
        }

        public TcpClient_S7 TcpClient_S7 { get; set; }
    }
}
