/*
 * Menu handler for local-police nodes. It inherits the confirmed cloud delete from LKMenuHandler
 * and adds editing, which opens EditLocalPoliceDialog in modify mode on the focused node.
 */
using Selnetix.CustomControl;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    public class LocalPoliceMenuHandle : LKMenuHandler
    {
        #region 重写事件

        public override ObjectType TID
        {
            get
            {
                return ObjectType.LocalPolice;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 修改指定民警
        /// </summary>
        public void OnModify()
        {
            EditLocalPoliceDialog dlg = new EditLocalPoliceDialog(BusinessType.Modify, FocusNode);
            dlg.ShowDialog();
        }

        #endregion
    }
}
