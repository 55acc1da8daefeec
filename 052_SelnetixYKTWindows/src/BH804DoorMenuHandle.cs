/*
 * Menu handler for BH804 communication-door nodes: TID reports ObjectType.BHCommDoor, and the
 * single action asks a yes/no question before opening the authorization query dialog for the
 * focused node.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// BH804门菜单处理器
    /// </summary>
    public class BH804DoorMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.BHCommDoor;
            }
        }
        public void OnDownLoadAuthorize()
        {
            // Only a Yes answer opens the dialog, and FocusNode is read inside the callback, so
            // the node used is the one focused when the user answers.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1338), MessageBoxButtons.YesNO, delegate (DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    QueryAuthorizeBLDialog setting = new QueryAuthorizeBLDialog(base.FocusNode);
                    setting.ShowDialog();
                }
            });
        }
    }
}
