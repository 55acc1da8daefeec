/*
 * Menu handler for LED screen nodes (ObjectType.LED); its single Modify action opens the LED
 * editor on the focused node in Modify mode, with no privilege check or confirmation.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// LED屏菜单处理器
    /// </summary>
    public class LEDMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.LED;
            }
        }
        public void OnModify()
        {
            EditLEDDialog setting = new EditLEDDialog(BusinessType.Modify, base.FocusNode);
            setting.ShowDialog();
        }
    }
}
