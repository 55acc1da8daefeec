/*
 * Context-menu handler for CloudService nodes, which the TID override reports; its one action
 * starts adding a police entry.
 */
using Selnetix.CustomControl;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    public class CloudMenuHandle : YKTMenuHandler
    {
        #region 重写事件

        public override ObjectType TID
        {
            get
            {
                return ObjectType.CloudService;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 增加民警
        /// </summary>
        public void OnAddPolice()
        {
            // BusinessType.Add opens the police editor in add mode; PoliceMenuHandle opens the
            // same dialog with Modify.
            EditPoliceDialog dlg = new EditPoliceDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        #endregion
    }
}
