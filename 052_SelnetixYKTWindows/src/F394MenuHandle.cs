/*
 * Menu handler for F394 devices, identified through TID as ObjectType.F394Device. Modify is
 * privilege-gated and opens the network device editor with that TID. Remote open reads the focused
 * node's info as an F396Device and sends the F396 door command to its IP. Video wall asks
 * OK/Cancel first. Results of the door command appear only as message boxes built from localized
 * keys.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// F394菜单处理器
    /// </summary>
    public class F394MenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.F394Device;
            }
        }
        public void OnModify()
        {
            //输入管理权限验证小窗口
            if ((!PrivilegeHelper.Single.CheckPrivilege(base.ModuleType, PrivilegeTag.Modify, true)))
            {
                // When the check fails, returning here means no editor is created.
                return;
            }
            EditMJNetDeviceDialog editDialog = new EditMJNetDeviceDialog(BusinessType.Modify, base.FocusNode, TID);
            editDialog.ShowDialog(null);

        }
        public void OnRemoteOpenDoor()
        {

            // Both the node and its parent must exist; otherwise the method returns without
            // sending anything or showing a message.
            if ((object)base.FocusNode != null && base.FocusNode.Parent != null)
            {
                var info = base.FocusNode.ObjectInfo as Selnetix.DataStructure.F396Device;

                YKTCmdHelper.Cmd0xF396000F(info.IP, Selnetix.F396.Struct.DoorStatus.OpenClose, delegate (YKTResultCode resultCode)
                {
                    if (resultCode.IsOK())
                    {
                        // Failure appends the localized result code to the generic failure text.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }

        public void OnVideoWall()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.OKCancel, delegate (DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    VideoWallDialog setting = new VideoWallDialog(base.FocusNode);
                    setting.ShowDialog();

                }
            });
        }
    }
}
