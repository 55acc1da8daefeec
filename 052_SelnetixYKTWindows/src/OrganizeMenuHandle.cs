/*
 * Context-menu actions for organization nodes: editing a group, adding groups, areas, buildings,
 * floors, rooms and personnel, importing and exporting personnel, and an ID card reader. Every
 * action except OnIDCard must pass two gates in order. The first is CheckPrivilege for the Modify
 * right in this ModuleType. The second is a super-admin check on the current operator, which calls
 * PrivilegeHelper's ShowMsg when it fails. Only after both gates pass does the matching dialog
 * open, in most cases with the focused node.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class OrganizeMenuHandle : YKTMenuHandler
    {
        #region 重写属性

        public override ObjectType TID
        {
            get
            {
                return ObjectType.Organize;
            }
        }

        #endregion


        #region 方法

        /// <summary>
        /// 编辑组织
        /// </summary>
        public void OnModify()
        {
            // First gate: the operator needs the Modify privilege for ModuleType; a false result
            // ends the action here with no further message from this method.
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            // Second gate: even with Modify rights, only a super administrator gets past this
            // point, and ShowMsg is called for anyone else.
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // Modify mode works on the focused group; OnAddGroup opens the same dialog in Add
            // mode.
            EditGroupDialog dlg = new EditGroupDialog(BusinessType.Modify, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 增加分组
        /// </summary>
        public void OnAddGroup()
        {
            // Same two gates as OnModify. Each add method below repeats them before its dialog
            // opens, so a change to the rule must be made in every copy.
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditGroupDialog dlg = new EditGroupDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }
        
        /// <summary>
        /// 添加区
        /// </summary>
        public void OnAddArea()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // Each add action picks its dialog by the kind of item (area, building, floor, room)
            // and passes the focused node.
            EditAreaDialog dlg = new EditAreaDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 添加楼栋
        /// </summary>
        public void OnAddBuilding()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditBuildingDialog dlg = new EditBuildingDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 添加楼层
        /// </summary>
        public void OnAddFloor()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditFloorDialog dlg = new EditFloorDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 添加房间号
        /// </summary>
        public void OnAddRoom()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditRoomDialog dlg = new EditRoomDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 添加人员
        /// </summary>
        public void OnAddPersonnel()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditPersonnelDialog dlg = new EditPersonnelDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 导入人员
        /// </summary>
        public void OnImportPersonnel()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // Import receives the focused node.
            ImportPersonnelDialog dlg = new ImportPersonnelDialog(FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 导出人员
        /// </summary>
        public void OnExportPersonnel()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // The export dialog is created without the focused node.
            ExportPersonnelDialog dlg = new ExportPersonnelDialog();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the ID card reader with no privilege checks and no node, unlike every other action
        /// in this class.
        /// </summary>
        public void OnIDCard()
        {
            IDCardReaderDialog dlg = new IDCardReaderDialog();
            dlg.ShowDialog();
        }
        #endregion

    }
}
