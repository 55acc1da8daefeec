/*
 * Specializes the generic TcpServer to the BM head, bag and client types, passing the address, the
 * port and a listen backlog that defaults to 10 straight to the base.
 */
using Selnetix.Communication.Sockets;

namespace Selnetix.BM.Protocol
{
 /// <summary>
    /// 基站的TCP服务器
    /// </summary>
    public class TcpServerBM : TcpServer<MessageHeadBM, MessageBagBM, TcpClientBM>
    {

        public TcpServerBM(string ipAddress, int listenPort, int backBlog = 10)
            : base(ipAddress, listenPort, backBlog)
        {

        }
    }
}
