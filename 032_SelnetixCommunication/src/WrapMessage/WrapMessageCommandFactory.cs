/*
 * Declares a public factory class that has only an empty parameterless constructor.
 */
using Selnetix.Comm;

namespace Selnetix.Communication.WrapMessage
{
    public class WrapMessageCommandFactory
    {
        public WrapMessageCommandFactory()
        { 
        }

    }
}
