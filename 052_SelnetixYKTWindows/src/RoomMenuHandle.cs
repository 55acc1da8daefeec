/*
 * Handles context-menu actions for a room node, whose TID is ObjectType.Room. Each action builds a
 * modal dialog around the inherited FocusNode. A room offers fewer add actions than a group:
 * group, area, device and LED, but no building, floor or room. Edit and add actions stop at a
 * failed CheckPrivilege for ModuleType; the video-wall and personnel import, export and ID-card
 * actions do not call it.
 */
using System;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class RoomMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Room;
            }
        }

        #region 右键菜单
        /// <summary>
        /// Modifies the focused room, which is why the Modify privilege is checked here.
        /// </summary>
        public void OnModify()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify))
            {
                return;
            }

            EditRoomDialog window = new EditRoomDialog(CustomControl.BusinessType.Modify, FocusNode);
            window.ShowDialog();
        }

        /// <summary>
        /// Groups and areas can be added under a room; the new item's context is FocusNode.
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

        /// <summary>
        /// Two kinds of type are handled. Anything deriving from MJNetDevice gets the editor for
        /// that exact type. U20C gets a search by the room's Identity. A different type is accepted
        /// and ignored.
        /// </summary>
        public void OnAddDevice(object devType)
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add))
            {
                return;
            }

            // Casting from object throws InvalidCastException when devType is not a boxed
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
                    // A null FocusNode stops the U20C search quietly.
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

            // This serial-port search does not use the focused room.
            SearchSerialPortDeviceDialog window = new SearchSerialPortDeviceDialog();
            window.ShowDialog();
        }

        public void OnVideoWall()
        {
            // Asks a localized yes/no question; the video wall opens for FocusNode only on Yes.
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
        /// Import is scoped to FocusNode, while the export dialog below is built with no node.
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
        /// Opens the card reader with no privilege check and no node.
        /// </summary>
        public void OnIDCard()
        {
            IDCardReaderDialog window = new IDCardReaderDialog();
            window.ShowDialog();
        }
        #endregion
    }
}
