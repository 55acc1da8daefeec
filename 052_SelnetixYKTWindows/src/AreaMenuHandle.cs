/*
 * Menu commands for an area node. Each handler opens a dialog tied to the currently focused node,
 * most of them only after the privilege check for the handler's ModuleType passes. Adding checks
 * the Add privilege and modifying checks Modify. Video wall, personnel import and export, and
 * ID-card reading open without any check. Every dialog is built fresh on each call and shown with
 * ShowDialog(null), and the Add dialogs get BusinessType.Add plus the focus node as the place the
 * new object belongs.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using System;

    public class AreaMenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// Fixed at Area for every instance of this handler.
        /// </summary>
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Area;
            }
        }

        /// <summary>
        /// Uses the same area dialog as OnAddArea; only the BusinessType and the privilege tag
        /// differ, with Modify in place of Add.
        /// </summary>
        public void OnModify()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Modify, true))
            {
                EditAreaDialog dialog = new Selnetix.YKT.Windows.EditAreaDialog(BusinessType.Modify, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// EditGroupDialog sends the new group with the focus node's Identity, and shows an error
        /// instead of sending when the focus node is null.
        /// </summary>
        public void OnAddGroup()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditGroupDialog dialog = new Selnetix.YKT.Windows.EditGroupDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        public void OnAddArea()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditAreaDialog dialog = new Selnetix.YKT.Windows.EditAreaDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        public void OnAddBuilding()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditBuildingDialog dialog = new Selnetix.YKT.Windows.EditBuildingDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        public void OnAddFloor()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditFloorDialog dialog = new Selnetix.YKT.Windows.EditFloorDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        public void OnAddRoom()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditRoomDialog dialog = new Selnetix.YKT.Windows.EditRoomDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// devType must be a boxed ObjectType; a null or a value of another type makes the unboxing
        /// cast below throw before any dialog opens.
        /// </summary>
        public void OnAddDevice(object devType)
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                ObjectType objectType = (ObjectType)devType;
                // Any type derived from MJNetDevice opens the network door-controller dialog with
                // that exact type. U20C instead opens a search for U20C devices under the focused
                // node, and needs a focus node because it uses its Identity. Any other type does
                // nothing.
                if (BaseObject.IsSubclassOf(objectType, ObjectType.MJNetDevice))
                {
                    EditMJNetDeviceDialog dialog = new Selnetix.YKT.Windows.EditMJNetDeviceDialog(BusinessType.Add, base.FocusNode, (ObjectType)devType);
                    dialog.ShowDialog(null);
                }
                else if ((objectType == ObjectType.U20C) && (base.FocusNode != null))
                {
                    SearchU20CDialog dialog2 = new SearchU20CDialog(base.FocusNode.Identity);
                    dialog2.ShowDialog(null);
                }
            }
        }

        public void OnAddLED()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditLEDDialog dialog = new EditLEDDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// This is guarded by the Add privilege even though it only opens a search, and unlike the
        /// other entries it takes no focus node.
        /// </summary>
        public void OnSearchDevice()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                SearchSerialPortDeviceDialog dialog = new SearchSerialPortDeviceDialog();
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// There is no privilege check here; the user confirms through an OK/Cancel box first, and
        /// Cancel does nothing. The callback reads FocusNode when the box closes, not when the
        /// command fired, so a focus change in between changes which node the video wall dialog
        /// receives.
        /// </summary>
        public void OnVideoWall()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.OKCancel, delegate (DialogResultEx dialogResult) {
                if (dialogResult == DialogResultEx.OK)
                {
                    VideoWallDialog dialog = new VideoWallDialog(base.FocusNode);
                    dialog.ShowDialog(null);
                }
            });
        }

        public void OnAddPersonnel()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Add, true))
            {
                EditPersonnelDialog dialog = new EditPersonnelDialog(BusinessType.Add, base.FocusNode);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// Import and export skip the privilege check. Import targets the focused node, while
        /// export and the ID-card reader take no node at all.
        /// </summary>
        public void OnImportPersonnel()
        {
            ImportPersonnelDialog dialog = new ImportPersonnelDialog(base.FocusNode);
            dialog.ShowDialog(null);
        }

        public void OnExportPersonnel()
        {
            ExportPersonnelDialog dialog = new ExportPersonnelDialog();
            dialog.ShowDialog(null);
        }

        public void OnIDCard()
        {
            IDCardReaderDialog dialog = new IDCardReaderDialog();
            dialog.ShowDialog(null);
        }
    }
}
