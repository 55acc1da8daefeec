using System;
using System.Net.Sockets;
using Selnetix.Communication.Sockets;

namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// TCP客户端连接管理器
    /// </summary>
    public class TcpClientManagerG7 : TcpClientManager<MessageHead_S7, MessageBag_S7, TcpClient_S7, TcpServerG7>
    {
        EventHandler<TcpClientConnectedEventArgs> m_TcpClientConnected;
        EventHandler<TcpClientDisConnectedEventArgs> m_TcpClientDisConnected;

        public TcpClientManagerG7()
        {
            base.TcpClientConnected += TcpClientManagerG7_TcpClientConnected;
        }

        /// <summary>
        ///   创建客户端 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TcpClientManagerG7_TcpClientConnected(object sender, TcpClientManager<MessageHead_S7, MessageBag_S7, TcpClient_S7, TcpServerG7>.TcpClientEventArgs e)
        {
            // The Closed hook is attached for every client, whether or not a Connected subscriber
            // exists, so a disconnect event is raised for each client that drops.
            if (m_TcpClientConnected != null)
            {
                m_TcpClientConnected(this, new TcpClientConnectedEventArgs(e.TcpClient));
            }
            e.TcpClient.Closed += TcpClient_Closed;
        }

        /// <summary>
        ///  关闭客户端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TcpClient_Closed(object sender, EventArgs e)
        {
            // Senders of other types are ignored.
            if (sender is TcpClient_S7)
            {
                if (m_TcpClientDisConnected != null)
                    m_TcpClientDisConnected(this, new TcpClientDisConnectedEventArgs(sender as TcpClient_S7));
            }
        }


        /// <summary>
        /// 客户端接入事件
        /// </summary>
        public event EventHandler<TcpClientConnectedEventArgs> G7TcpClientConnected
        {
            add
            {
                m_TcpClientConnected += value;
            }

            remove
            {
                m_TcpClientConnected -= value;
            }
        }

        /// <summary>
        /// 客户端断开事件
        /// </summary>
        public event EventHandler<TcpClientDisConnectedEventArgs> G7TcpClientDisConnected
        {
            add
            {
                m_TcpClientDisConnected += value;
            }

            remove
            {
                m_TcpClientDisConnected -= value;
            }
        }
    }
}
