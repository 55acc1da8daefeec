/*
 * Handles context-menu actions for a floor node: TID reports ObjectType.Floor, and each public On…
 * method opens a modal dialog bound to the inherited FocusNode. Edit and add actions first call
 * PrivilegeHelper.Single.CheckPrivilege with ModuleType and Modify or Add, and return without
 * opening anything when it fails. The video-wall action is gated by a yes/no question instead. The
 * import, export and ID-card actions open with no check at all.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class FloorMenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// Tells which node type this handler serves: Floor here, and Group, Room and DeviceServer
        /// in the sibling handlers.
        /// </summary>
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Floor;
            }
        }

        #region 右键菜单响应函数
        /// <summary>
        /// Edits the focused floor itself, so it checks Modify rather than Add.
        /// </summary>
        public void OnModify()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify))
            {
                return;
            }

            EditFloorDialog window = new EditFloorDialog(CustomControl.BusinessType.Modify, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// Each add action passes FocusNode to the dialog as the context for the new child.
        /// </summary>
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
        /// A subtype of MJNetDevice opens the network-device editor for that type. U20C opens a
        /// search keyed by the focused node's Identity. Any other type passes the privilege check
        /// and then does nothing.
        /// </summary>
        public void OnAddDevice(object devType)
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            // The unboxing cast throws InvalidCastException when devType holds an unrelated type,
            // so callers must pass an ObjectType value.
            ObjectType et = (ObjectType)devType;
            if (BaseObject.IsSubclassOf(et, ObjectType.MJNetDevice))
            {
                EditMJNetDeviceDialog window = new EditMJNetDeviceDialog(CustomControl.BusinessType.Add, FocusNode, (ObjectType)devType);
                window.ShowDialog();
            }
            else
            {
                if (et == ObjectType.U20C )
                {
                    // Only this branch tests FocusNode for null, and a null node skips the search
                    // silently; the MJNetDevice branch passes FocusNode as it is.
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

            // The serial-port search gets no node, so which floor is focused makes no difference
            // to it.
            SearchSerialPortDeviceDialog window = new SearchSerialPortDeviceDialog();
            window.ShowDialog();
        }

        public void OnVideoWall()
        {
            // The localized question is answered through the callback; only Yes opens the video
            // wall for FocusNode, and any other result does nothing.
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
        /// Only the import dialog receives FocusNode; the export and ID-card dialogs get no node.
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
        public void OnIDCard()
        {
            IDCardReaderDialog window = new IDCardReaderDialog();
            window.ShowDialog();
        }
        #endregion
    }
}
