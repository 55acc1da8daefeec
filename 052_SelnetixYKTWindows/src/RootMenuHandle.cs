/*
 * Handles context-menu actions for the tree root, whose TID is ObjectType.DeviceServer. It opens
 * the same edit and add dialogs as the group handler. Every edit and add action here has two
 * gates, in order. First, CheckPrivilege for ModuleType must pass, and a failure just returns.
 * Second, the current operator must be a super admin, otherwise PrivilegeHelper.Single.ShowMsg is
 * called and the action stops. Serial-port search needs only the Add privilege, and the video wall
 * needs only a Yes answer.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class RootMenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// The root is identified as DeviceServer, not Group, even though its edit reuses the group
        /// dialog.
        /// </summary>
        public override ObjectType TID
        {
            get
            {
                return ObjectType.DeviceServer;
            }
        }

        #region 右键菜单响应函数
        /// <summary>
        /// The root is edited with EditGroupDialog in Modify mode on FocusNode, and only by a super
        /// admin.
        /// </summary>
        public void OnModify()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify))
            {
                return;
            }
            // This second gate runs only after CheckPrivilege has passed, so ShowMsg is never
            // reached for an operator who already lacks the module privilege.
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditGroupDialog window = new EditGroupDialog(CustomControl.BusinessType.Modify, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// Adding anything directly under the root requires both the Add privilege and super-admin
        /// status.
        /// </summary>
        public void OnAddGroup()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditGroupDialog window = new EditGroupDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }

        public void OnAddArea()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditAreaDialog window = new EditAreaDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        /// <summary>
        /// Like the group handler, the root can receive buildings and floors, but here only super
        /// admins may add them.
        /// </summary>
        public void OnAddBuilding()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditBuildingDialog window = new EditBuildingDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        public void OnAddFloor()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditFloorDialog window = new EditFloorDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        public void OnAddRoom()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            EditRoomDialog window = new EditRoomDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// Both gates come before the cast, so a refused operator never reaches the type dispatch.
        /// A passing call opens the MJNetDevice editor for a subtype, or the U20C search for U20C.
        /// Any other type leaves nothing on screen.
        /// </summary>
        public void OnAddDevice(object devType)
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // The unboxing cast throws InvalidCastException for a devType that is not an
            // ObjectType or its underlying integer.
            ObjectType et = (ObjectType)devType;
            if (BaseObject.IsSubclassOf(et, ObjectType.MJNetDevice))
            {
                EditMJNetDeviceDialog window = new EditMJNetDeviceDialog(CustomControl.BusinessType.Add, FocusNode, (ObjectType)devType);
                window.ShowDialog();
            }
            else
            {
                if (et == ObjectType.U20C)
                {
                    // Without a focused node the U20C search is not opened and no message is
                    // shown.
                    if (FocusNode != null)
                    {
                        SearchU20CDialog window = new SearchU20CDialog(FocusNode.Identity);
                        window.ShowDialog();
                    }
                }
            }
        }

        public void OnAddLED()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            if (!PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
            {
                PrivilegeHelper.Single.ShowMsg();
                return;
            }

            // Same Add business type as the other handlers, written unqualified because
            // CustomControl is imported.
            EditLEDDialog window = new EditLEDDialog(BusinessType.Add, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// Unlike the other root actions, this one does not require super-admin status; the Add
        /// privilege alone lets an operator open the serial-port search.
        /// </summary>
        public void OnSearchDevice()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            SearchSerialPortDeviceDialog window = new SearchSerialPortDeviceDialog();
            window.ShowDialog();
        }

        public void OnVideoWall()
        {
            // Neither privilege nor super-admin status is checked. The localized confirmation
            // alone decides, and only Yes creates the video-wall dialog for FocusNode.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.Yes | MessageBoxButtons.NO, (dialogResult) =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    VideoWallDialog window = new VideoWallDialog(FocusNode);
                    window.ShowDialog();
                }
            });
        }
        #endregion
    }
}
