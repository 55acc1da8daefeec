/*
 * Handles menu commands for F390 communication devices: editing the device, setting the door
 * state, clearing users or records, and opening the video wall. The door and clear commands act
 * only when there is a focused node with a parent. They take the node's F390CommDevice, send a
 * YKTCmdHelper command addressed by its IP, and report the result in a localized message box.
 * Clearing users or records asks for Yes/No confirmation before anything is sent. Failure messages
 * append the localized result code to a fixed prefix text instead of formatting it in.
 */
using System;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// F390菜单处理
    /// </summary>
    public class F390MenuHandle : YKTMenuHandler
    {
        public override Selnetix.DataStructure.ObjectType TID { get { return DataStructure.ObjectType.F390CommDevice; } }

        #region 设备管理
        public void OnModify()
        {
            //权限检查
            if (!PrivilegeHelper.Single.CheckPrivilege(this.ModuleType, DataStructure.PrivilegeTag.Modify))
                return;
            // The editor opens only after the Modify privilege check passes; TID is the F390
            // communication device type.
            EditMJNetDeviceDialog dialog = new EditMJNetDeviceDialog(BusinessType.Modify, FocusNode, TID);
            dialog.ShowDialog();
        }
        #endregion

        #region 权限操作
        public void OnRemoteOpenDoor()
        {
            // Nodes without a parent are ignored with no message. ObjectInfo must be an
            // F390CommDevice: otherwise the as cast gives null, and reading IP then throws a
            // NullReferenceException.
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                DataStructure.F390CommDevice f390Device = this.FocusNode.ObjectInfo as DataStructure.F390CommDevice;
                // Sends the door-state command with DoorState.COMMNAD. The normally-open and close
                // handlers send the same command with OPEND and CLOSED, and otherwise differ only
                // in message keys.
                YKTCmdHelper.Cmd0xF3900015(f390Device.IP, Selnetix.F370_390.SDK.DoorState.COMMNAD, delegate(YKTResultCode resultCode)
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                    }
                    else
                    {
                        // The localized result code is appended directly after the prefix text,
                        // with no separator added here.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1362) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }

        public void OnNormallyOpenDoor()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                DataStructure.F390CommDevice f390Device = this.FocusNode.ObjectInfo as DataStructure.F390CommDevice;
                YKTCmdHelper.Cmd0xF3900015(f390Device.IP, Selnetix.F370_390.SDK.DoorState.OPEND, delegate(YKTResultCode resultCode)
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1363));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1364) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }

        public void OnCloseDoor()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                DataStructure.F390CommDevice f390Device = this.FocusNode.ObjectInfo as DataStructure.F390CommDevice;
                YKTCmdHelper.Cmd0xF3900015(f390Device.IP, Selnetix.F370_390.SDK.DoorState.CLOSED, delegate(YKTResultCode resultCode)
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1365));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1366) + LanguageManager.GetString(resultCode));
                    }
                });
            }
        }
        #endregion

        #region 清除操作
        public void OnClearUser()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                // The device is taken before the confirmation appears. The command therefore goes
                // to the device that was focused when the menu was chosen, even if focus moves
                // while the dialog is open.
                Selnetix.DataStructure.F390CommDevice f390Device = this.FocusNode.ObjectInfo as Selnetix.DataStructure.F390CommDevice;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1367), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        // Sent only after Yes. The record-clearing handler below has the same
                        // shape, with Cmd0xF3900014 and its own message keys.
                        YKTCmdHelper.Cmd0xF3900013(f390Device.IP, delegate(YKTResultCode resultCode)
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1368));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1369) + LanguageManager.GetString(resultCode));
                            }
                        });
                    }
                });
            }
        }

        public void OnClearRecord()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                // As in OnClearUser, the device is captured before asking, and nothing is sent
                // unless the user answers Yes.
                Selnetix.DataStructure.F390CommDevice f390Device = this.FocusNode.ObjectInfo as Selnetix.DataStructure.F390CommDevice;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1370), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
                {
                    if (dialogResult == DialogResultEx.Yes)
                    {
                        YKTCmdHelper.Cmd0xF3900014(f390Device.IP, delegate(YKTResultCode resultCode)
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1371));
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1372) + LanguageManager.GetString(resultCode));
                            }
                        });
                    }
                });
            }
        }
        #endregion

        #region 视频墙
        public void OnVideoWall()
        {
            // The video wall opens only after OK.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    VideoWallDialog dialog = new VideoWallDialog(FocusNode);
                    dialog.ShowDialog();
                }
            });
        }
        #endregion
    }
}
