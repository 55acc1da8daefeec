using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// F390授权记录
    /// </summary>
    public class F390AuthorizeRecord : AuthorizeRecord
    {
    }
}
