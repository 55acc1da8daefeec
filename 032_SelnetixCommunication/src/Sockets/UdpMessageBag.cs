/*
 * A message bag with a remote endpoint: the destination UdpCommunicator sends to, or, on received
 * bags, the sender it recorded.
 */
namespace Selnetix.Communication.Sockets
{
    using System.Net;

    public abstract class UdpMessageBag<TMessageBagHead> : MessageBag<TMessageBagHead>
        where TMessageBagHead : MessageBagHead
    {
        public IPEndPoint RemoteIPEndPoint { get; set; }

        public UdpMessageBag()
            : base()
        {

        }

        protected UdpMessageBag(TMessageBagHead messageBagHead)
            : base(messageBagHead)
        {

        }
    }
}
