/*
 * Menu handler for police nodes. It inherits the confirmed cloud delete from LKMenuHandler, edits
 * the police entry, and adds local-police entries with the focused node passed along.
 */
using Selnetix.CustomControl;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    public class PoliceMenuHandle : LKMenuHandler
    {
        #region 重写事件

        public override ObjectType TID
        {
            get
            {
                return ObjectType.Police;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 新增本地民警
        /// </summary>
        public void OnAddLocalPolice()
        {
            // Add mode of the dialog that LocalPoliceMenuHandle opens in Modify mode.
            EditLocalPoliceDialog dlg = new EditLocalPoliceDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 修改指定民警
        /// </summary>
        public void OnModify()
        {
            EditPoliceDialog dlg = new EditPoliceDialog(BusinessType.Modify, FocusNode);
            dlg.ShowDialog();
        }

        #endregion
    }
}
