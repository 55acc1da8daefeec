/*
 * Maps F390 door nodes to the shared YKT menu actions, adding no commands.
 */
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// F390_Door菜单处理
    /// </summary>
    public class F390DoorMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID { get { return ObjectType.F390CommDoor; } }
    }
}
