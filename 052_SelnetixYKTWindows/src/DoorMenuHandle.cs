/*
 * Menu handler for plain door nodes (ObjectType.Door); both actions open an editor in Modify mode
 * on the focused node, one for the door's video link and one for the door itself.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 门菜单处理器
    /// </summary>
    public class DoorMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Door;
            }
        }
        public void OnAddVideo()
        {
            EditVideoDialog setting = new EditVideoDialog(BusinessType.Modify, base.FocusNode);
            setting.ShowDialog();
        }

        public void OnModify()
        {
            EditDoorDialog setting = new EditDoorDialog(BusinessType.Modify, base.FocusNode);
            setting.ShowDialog();
        }
    }
}
