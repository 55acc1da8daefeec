/*
 * Binds the generic TcpServer to the S7 head, bag and client types, passing on the address, the
 * port and a backlog that defaults to 10.
 */
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.S7.Protocol
{
    public class TcpServerG7 : TcpServer<MessageHead_S7, MessageBag_S7, TcpClient_S7>
    {
        public TcpServerG7(string ipAddress, int listenPort, int backBlog = 10)
            : base(ipAddress, listenPort, backBlog)
        {

        }
    }
}
