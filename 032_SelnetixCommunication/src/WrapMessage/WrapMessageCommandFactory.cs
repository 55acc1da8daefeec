using Selnetix.Comm.Impls.MessageBag;
using Selnetix.Comm;
using Selnetix.Comm.Impls;

namespace Selnetix.Communication.WrapMessage
{
    public class WrapMessageCommandFactory
    {
        public WrapMessageCommandFactory()
        { 
        }

    }
}
