/*
 * Socket state plus a remote endpoint, which UdpCommunicator's receive loop starts as any address
 * with port 0.
 */
namespace Selnetix.Communication.Sockets
{
    using System.Net;
    using System.Net.Sockets;

    internal class UdpSocketCommunicationState : SocketCommunicationState
    {
        public EndPoint RemoteEndPoint { get; set; }

        public UdpSocketCommunicationState(Socket comSocket, int bufferLength)
            : base(comSocket, bufferLength)
        {

        }
    }
}
