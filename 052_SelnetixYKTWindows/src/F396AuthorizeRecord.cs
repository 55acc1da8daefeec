/*
 * Declares an AuthorizeRecord subclass that adds only a parameterless constructor.
 */
namespace Selnetix.YKT.Windows
{
    ///<summary>
    ///授权记录
    ///</summary>
    public class F396AuthorizeRecord : AuthorizeRecord
    {
        public F396AuthorizeRecord()
            : base()
        {

        }
    }
}
