/*
 * Runs the commands offered for building-tree nodes. Most handlers first ask PrivilegeHelper
 * whether ModuleType allows Add or Modify, and return without opening anything when refused. They
 * then open an edit or search dialog, passing the inherited FocusNode and a BusinessType that says
 * whether to add or modify. The video-wall command asks a yes/no question first, and the personnel
 * import/export and ID-card handlers open their dialogs directly.
 */
using System;
using System.Windows.Forms;

using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class BuildingMenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// Overrides the base property so this handler is identified with ObjectType.Building.
        /// </summary>
        public override ObjectType TID
        {
            get
            {
                return ObjectType.Building;
            }
        }

        public void OnModify()
        {
            // Modify is checked here rather than Add; on refusal the method returns before any
            // dialog is built.
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }

            // Same dialog class as OnAddBuilding; only BusinessType.Modify instead of Add tells it
            // to edit the focused node rather than create a child under it.
            EditBuildingDialog dialog = new EditBuildingDialog(BusinessType.Modify, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddGroup()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            // FocusNode is passed unchecked here, as in every add handler except the U20C branch
            // of OnAddDevice.
            EditGroupDialog dialog = new EditGroupDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddArea()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditAreaDialog dialog = new EditAreaDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddBuilding()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditBuildingDialog dialog = new EditBuildingDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddFloor()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditFloorDialog dialog = new EditFloorDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddRoom()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditRoomDialog dialog = new EditRoomDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnAddDevice(Object devType)
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            // devType arrives as object, so it is unboxed here; a null or unrelated boxed value
            // makes this cast throw before either branch is tried.
            ObjectType device = (ObjectType)devType;
            // The Device-subtype test runs first, so a type that passes it always gets the generic
            // device dialog, even if it also matches the branch below.
            if (BaseObject.IsSubclassOf(device, ObjectType.Device))
            {
                EditMJNetDeviceDialog dialog = new EditMJNetDeviceDialog(BusinessType.Add, FocusNode, (ObjectType)devType);
                dialog.ShowDialog();
            }
            else if (device == ObjectType.U20C && FocusNode != null)
            {
                // Reached only for U20C with a focused node; the search dialog gets just
                // FocusNode.Identity, not the node itself. Any other type that is neither a Device
                // subtype nor U20C falls through and nothing opens.
                SearchU20CDialog dialog = new SearchU20CDialog(FocusNode.Identity);
                dialog.ShowDialog();
            }
        }

        public void OnAddLED()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditLEDDialog dialog = new EditLEDDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnSearchDevice()
        {
            // Searching serial-port devices is gated by the Add privilege like the add handlers,
            // and the dialog receives no node.
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            SearchSerialPortDeviceDialog dialog = new SearchSerialPortDeviceDialog();
            dialog.ShowDialog();
        }
        public void OnVideoWall()
        {

            // Shows a localized Yes/No question; the result is handled in the callback rather than
            // returned.
            MessageBoxEx.ShowDialog(
                          LanguageManager.GetString(CommKey.Comm_Key1337), Selnetix.CustomControl.MessageBoxButtons.YesNO,
                          delegate(DialogResultEx dialogResult)
                          {
                              if (dialogResult == DialogResultEx.Yes)
                              {
                                  // FocusNode is read when the callback runs, and only a Yes
                                  // answer reaches this line.
                                  VideoWallDialog dialog = new VideoWallDialog(FocusNode);
                                  dialog.ShowDialog();
                              }
                          }
                          );
        }
        public void OnAddPersonnel()
        {
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, PrivilegeTag.Add, true))
            {
                return;
            }

            EditPersonnelDialog dialog = new EditPersonnelDialog(BusinessType.Add, FocusNode);
            dialog.ShowDialog();
        }

        public void OnImportPersonnel()
        {
            // Import receives the focused node, while export and ID-card reading below are opened
            // without one.
            ImportPersonnelDialog dialog = new ImportPersonnelDialog(FocusNode);
            dialog.ShowDialog();
        }

        public void OnExportPersonnel()
        {
            ExportPersonnelDialog dialog = new ExportPersonnelDialog();
            dialog.ShowDialog();
        }
        public void OnIDCard()
        {
            IDCardReaderDialog dialog = new IDCardReaderDialog();
            dialog.ShowDialog();
        }
    }
}
