/*
 * Serves context-menu actions for a group node (TID is ObjectType.Group), opening a modal dialog
 * per action against the inherited FocusNode. A group can receive every child kind used by the
 * handlers shown: group, area, building, floor, room, device and LED. Each of those add actions,
 * and the group edit, returns early when CheckPrivilege for ModuleType refuses Add or Modify. The
 * video-wall, import, export and ID-card actions skip that check.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class GroupMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Group;
            }
        }

        #region 右键菜单
        /// <summary>
        /// Edits the focused group in place, so the Modify privilege is checked instead of Add.
        /// </summary>
        public void OnModify()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify))
            {
                return;
            }

            EditGroupDialog window = new EditGroupDialog(CustomControl.BusinessType.Modify, FocusNode);
            window.ShowDialog();
        }

        public void OnAddGroup()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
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

            EditAreaDialog window = new EditAreaDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        /// <summary>
        /// Building and floor can be added under a group but not under a floor or room, because
        /// only this handler and the root handler define these methods.
        /// </summary>
        public void OnAddBuilding()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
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

            EditFloorDialog window = new EditFloorDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        public void OnAddRoom()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            EditRoomDialog window = new EditRoomDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// The dialog is chosen by device type. Every MJNetDevice subtype shares one editor, which
        /// gets the concrete type so it knows what to create. U20C units are found through a search
        /// dialog keyed by the group's Identity. All other types fall through without feedback.
        /// </summary>
        public void OnAddDevice(object devType)
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            // This unbox requires devType to hold an ObjectType (or its underlying integer);
            // anything else throws before any dialog opens.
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
                    // If no node is focused, the U20C search is skipped without a message.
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

            EditLEDDialog window = new EditLEDDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }

        public void OnSearchDevice()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }
            // The serial-port search dialog is created without the focused group, so the group
            // plays no part in it.
            SearchSerialPortDeviceDialog window = new SearchSerialPortDeviceDialog();
            window.ShowDialog();
        }

        public void OnVideoWall()
        {
            // Confirmation replaces the privilege check here; the dialog is built inside the
            // callback, so it reads FocusNode as it is when the answer arrives.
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

        #region 人员
        public void OnAddPersonnel()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            EditPersonnelDialog window = new EditPersonnelDialog(CustomControl.BusinessType.Add, FocusNode);
            window.ShowDialog();
        }
        /// <summary>
        /// Import is the only personnel action that hands the focused node on.
        /// </summary>
        public void OnImportPersonnel()
        {
            ImportPersonnelDialog window = new ImportPersonnelDialog(FocusNode);
            window.ShowDialog();
        }
        public void OnExportPersonnel()
        {
            ExportPersonnelDialog window = new ExportPersonnelDialog();
            window.ShowDialog();
        }
        /// <summary>
        /// The ID-card reader opens with no privilege check and no node.
        /// </summary>
        public void OnIDCard()
        {
            IDCardReaderDialog window = new IDCardReaderDialog();
            window.ShowDialog();
        }
        #endregion
    }
}
