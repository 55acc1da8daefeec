/*
 * Declares the callback type that takes a communicator and one of its message bags.
 */
using Selnetix.MelnoNex.Protocol;

namespace Selnetix.MelnoNex.Handler
{
    public delegate void CommonMessageBagHandler(DHCommunication communicator, DHMessageBag messageBag);
}
