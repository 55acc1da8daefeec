/*
 * Derives from AuthorizeRecord and adds no members, so it behaves exactly as its base.
 */
namespace Selnetix.YKT.Windows
{
    public class F398AuthorizeRecord : AuthorizeRecord
    {
    }
}
