/*
 * Context-menu handler for personnel nodes. Editing needs only the Modify privilege for
 * ModuleType, without the super-admin check that OrganizeMenuHandle adds. It opens
 * EditPersonnelDialog in modify mode on the focused node.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class PersonnelMenuHandle : YKTMenuHandler
    {
        #region 重写属性

        public override ObjectType TID
        {
            get
            {
                return ObjectType.Personnel;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 修改人员
        /// </summary>
        public void OnModify()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            // OrganizeMenuHandle uses this same dialog in Add mode; here Modify edits the selected
            // person.
            EditPersonnelDialog dlg = new EditPersonnelDialog(BusinessType.Modify, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 删除授权
        /// </summary>
        public void OnRemoveAuthorize()
        {
        }

        /// <summary>
        /// 删除所有授权
        /// </summary>
        public void OnRemoveAllAuthorize()
        {
        }

        #endregion
    }
}
