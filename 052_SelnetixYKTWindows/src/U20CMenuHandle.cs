/*
 * Menu handler for U20C nodes that only reports ObjectType.U20C through TID and defines no menu
 * actions of its own.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// U20C菜单处理器
    /// </summary>
    public class U20CMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.U20C;
            }
        }
    }
}
