/*
 * Handles menu commands for CU5816A door controllers: editing the device, opening the video wall,
 * and managing access authorizations. Each command opens a dialog or sends a device command
 * through YKTCmdHelper, and reports the outcome in a localized message box from its callback.
 * Copying and pasting authorizations spans two menu calls: OnCopyAuthorize records the focused
 * node in the static CopyNode, and OnPasteAllAuthorize later reads it to pair a source device with
 * a target device. Clearing all authorizations first needs the current operator's password, then a
 * Yes answer.
 */
using System;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// CU5816A菜单处理
    /// </summary>
    public class CU5816AMenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// Source node of a pending authorization copy. Because it is static, every instance of
        /// this handler shares it, and it stays set after a paste, so one copy can be pasted onto
        /// several devices in turn.
        /// </summary>
        public static BaseViewNode CopyNode = null;

        public override ObjectType TID { get { return ObjectType.CU5816A; } }

        #region 视频墙
        public void OnVideoWall()
        { 
        
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337),MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
            { 
                if(dialogResult==DialogResultEx.OK)
                {
                    VideoWallDialog dialog = new VideoWallDialog(FocusNode);
                    dialog.ShowDialog();
                }
            });
        }
        #endregion

        public void OnModify()
        {
            //权限检查
            if (!PrivilegeHelper.Single.CheckPrivilege(this.ModuleType, PrivilegeTag.Modify))
                return;
            // Reached only when the operator holds the Modify privilege for this module; the edit
            // dialog is given TID, the CU5816A type.
            EditMJNetDeviceDialog dialog = new EditMJNetDeviceDialog(BusinessType.Modify, FocusNode, TID);
            dialog.ShowDialog();
        }
        #region 权限管理
        public void OnRemoveAllAuthorize()
        {
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.CurrentOperator.Password);
            // The callback checks dialog.IsSuccessed rather than the dialog result. Only a
            // matching password leads on to the Yes/No confirmation and then to the device
            // command.
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResult)
            {
                if (dialog.IsSuccessed)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1351), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult2)
                    {
                        if (dialogResult2 == DialogResultEx.Yes)
                        {
                            // Clears authorizations over every area (AreaType.All) of the focused
                            // device. On failure, the localized result code is formatted into the
                            // message text.
                            YKTCmdHelper.Cmd0x58160033(delegate(YKTResultCode resultCode)
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1352));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1353), LanguageManager.GetString(resultCode)));
                                }
                            }, FocusNode.ObjectInfo as MJNetDevice, Selnetix.FC8800.Struct.AreaType.All);
                        }
                    });
                }
            });
        }

        public void OnCopyAuthorize()
        {
            // Accepts the CU5816A type and its subclasses. With no focused node, it shows the same
            // message as pasting when nothing was copied.
            if (FocusNode != null && BaseObject.IsSubclassOf((ObjectType)FocusNode.TypeID, ObjectType.CU5816A))
            {
                CopyNode = FocusNode;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1882));
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1796));
            }
        }

        public void OnPasteAllAuthorize()
        {
            if (CopyNode != null)
            {
                if (FocusNode != null)
                {
                    if (CopyNode.ObjectInfo is MJNetDevice && FocusNode.ObjectInfo is MJNetDevice)
                    {
                        // The copied node and the target node must have exactly the same TypeID,
                        // so a subclass device cannot be pasted onto its base type, or the
                        // reverse.
                        if (CopyNode.TypeID == FocusNode.TypeID)
                        {
                            PasteAuthorizeDialog dialog = new PasteAuthorizeDialog(CopyNode.ObjectInfo as MJNetDevice, FocusNode.ObjectInfo as MJNetDevice);
                            dialog.ShowDialog();
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1793));
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1794));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1795));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1796));
            }
        }

        public void OnDownLoadAuthorize()
        {
            // Authorizations are queried only after a Yes; the dialog gets the node that is
            // focused when the user answers.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1338), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    QueryAuthorizeCU5816Dialog queryAuthorizeDialog = new QueryAuthorizeCU5816Dialog(this.FocusNode);
                    queryAuthorizeDialog.ShowDialog();
                }
            });
        }
        #endregion
    }
}
