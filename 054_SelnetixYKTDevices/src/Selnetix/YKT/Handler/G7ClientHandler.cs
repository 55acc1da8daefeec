/*
 * Wraps one connected S7 TCP client in a ServerComHandlerS7; it subscribes to no messages, so it
 * never learns a model or serial.
 */
using Selnetix.S7.Protocol;
using Selnetix.Communication.Sockets;

namespace Selnetix.YKT.Handler
{
    public class G7ClientHandler
    {

        public G7ClientHandler(TcpClient_S7 m_TcpClientS7)
        {
            this.ComHandler = new ServerComHandlerS7(m_TcpClientS7);
        }

        public ServerComHandlerS7 ComHandler { get; set; }


        public const int SN_LENGTH = 16;

    }
}
