/*
 * Menu handler for S7 door nodes, whose parent node holds the S7 controller that receives
 * commands. Opening the door and the three authorization wipes build a request from the parent's
 * ObjectInfo, send it through YKTCmdHelper and report the result in a message box from the
 * callback. Each wipe chains three steps in order: a password check against the communication
 * password, a yes/no confirmation, then the command. A refusal at any step ends the chain with no
 * message. Editing, video linking, authorization query and swipe-record query only open dialogs.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// S7门菜单处理器
    /// </summary>
    public class S7DoorMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.S7Door;
            }
        }
        public void OnOpenDoor()
        {
            // The parent check matters because the request targets the parent's device, not the
            // door node; with no parent, nothing is sent.
            if ((object)base.FocusNode != null && base.FocusNode.Parent != null)
            {
                S7CommInfo changeS7Info = new S7CommInfo
                {
                    Device = base.FocusNode.Parent.ObjectInfo
                };
                // Success and failure each show a fixed localized text; unlike the F39x handlers,
                // the result code is not shown.
                YKTCmdHelper.Cmd0xS700021(changeS7Info, delegate (YKTResultCode resultCode)
                {
                    if (resultCode.IsOK())
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1342));
                    }
                });
            }
        }
        /// <summary>
        /// Opens the video editor in Modify mode, not an add mode, bound to the door node.
        /// </summary>
        public void OnAddVideo()
        {
            EditVideoDialog setting = new EditVideoDialog(BusinessType.Modify, base.FocusNode);
            setting.ShowDialog();
        }
        public void OnModify()
        {

            EditDoorDialog setting = new EditDoorDialog(BusinessType.Modify, base.FocusNode);

            setting.ShowDialog();
        }
        public void OnDownLoadAuthorize()
        {
            // Only a Yes answer opens the S7 authorization query dialog for the focused node.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1338), MessageBoxButtons.YesNO, delegate (DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    QueryAuthorize_S7Dialog setting = new QueryAuthorize_S7Dialog(base.FocusNode);
                    setting.ShowDialog();
                }
            });
        }
        /// <summary>
        /// Wipes the controller's authorizations with ParamTag 48; the two sibling methods are
        /// identical apart from the tag (49 and 50) and the message keys.
        /// </summary>
        public void OnRemoveAllAuthorize1()
        {

            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            // The callback ignores dialogResultArgs and tests dialog.IsSuccessed; whenever that is
            // false, nothing further happens.
            dialog.ShowDialog(delegate (DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    string message = LanguageManager.GetString(CommKey.Comm_Key1373);
                    MessageBoxButtons button = MessageBoxButtons.YesNO;
                    Action<DialogResultEx> callback = delegate (DialogResultEx dialogResult)
                    {
                        // The focus node is read again when the confirmation returns, so the
                        // parent checked here is the one current at that moment, not at the time
                        // of the menu click.
                        if (dialogResult == DialogResultEx.Yes && (object)base.FocusNode != null && base.FocusNode.Parent != null)
                        {
                            CU_S7 cU_ = base.FocusNode.Parent.ObjectInfo as CU_S7;
                            // SCODE uses the device's stored SysPassword unless it is null, empty
                            // or whitespace, in which case CU_S7.GetSysPassword supplies one from
                            // the device.
                            S7SysInfo s7SysInfo = new S7SysInfo
                            {
                                Device = cU_,
                                ParamTag = 48,
                                SCODE = string.IsNullOrWhiteSpace(cU_.SysPassword) ? CU_S7.GetSysPassword(cU_) : cU_.SysPassword
                            };
                            YKTCmdHelper.Cmd0xS700007(s7SysInfo, delegate (YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1374));
                                }
                                else
                                {
                                    // The failure text is a format string whose placeholder
                                    // receives the localized result code.
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1375), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                    };
                    MessageBoxEx.ShowDialog(message, button, callback);
                }
            });

        }
        /// <summary>
        /// Same chain as OnRemoveAllAuthorize1, but it sends ParamTag 49 and reports with keys 1376
        /// and 1377.
        /// </summary>
        public void OnRemoveAllAuthorize2()
        {

            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(delegate (DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    string message = LanguageManager.GetString(CommKey.Comm_Key1373);
                    MessageBoxButtons button = MessageBoxButtons.YesNO;
                    Action<DialogResultEx> callback = delegate (DialogResultEx dialogResult)
                    {
                        if (dialogResult == DialogResultEx.Yes && (object)base.FocusNode != null && base.FocusNode.Parent != null)
                        {
                            CU_S7 cU_ = base.FocusNode.Parent.ObjectInfo as CU_S7;
                            S7SysInfo s7SysInfo = new S7SysInfo
                            {
                                Device = cU_,
                                ParamTag = 49,
                                SCODE = string.IsNullOrWhiteSpace(cU_.SysPassword) ? CU_S7.GetSysPassword(cU_) : cU_.SysPassword
                            };
                            YKTCmdHelper.Cmd0xS700007(s7SysInfo, delegate (YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1376));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1377), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                    };
                    // The confirmation appears only after a successful password check, and the
                    // command is sent only from its Yes branch.
                    MessageBoxEx.ShowDialog(message, button, callback);
                }
            });

        }

        /// <summary>
        /// Same chain with ParamTag 50; success uses key 1378, while failure shares key 1377 with
        /// OnRemoveAllAuthorize2.
        /// </summary>
        public void OnRemoveAllAuthorize3()
        {

            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(delegate (DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    string message = LanguageManager.GetString(CommKey.Comm_Key1373);
                    MessageBoxButtons button = MessageBoxButtons.YesNO;
                    Action<DialogResultEx> callback = delegate (DialogResultEx dialogResult)
                    {
                        if (dialogResult == DialogResultEx.Yes && (object)base.FocusNode != null && base.FocusNode.Parent != null)
                        {
                            CU_S7 cU_ = base.FocusNode.Parent.ObjectInfo as CU_S7;
                            S7SysInfo s7SysInfo = new S7SysInfo
                            {
                                Device = cU_,
                                ParamTag = 50,
                                SCODE = string.IsNullOrWhiteSpace(cU_.SysPassword) ? CU_S7.GetSysPassword(cU_) : cU_.SysPassword
                            };
                            YKTCmdHelper.Cmd0xS700007(s7SysInfo, delegate (YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1378));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1377), LanguageManager.GetString(resultCode)));
                                }
                            });
                        }
                    };
                    MessageBoxEx.ShowDialog(message, button, callback);
                }
            });

        }
        public void OnQueryRecord()
        {
            // Takes the focus node from the shared device tree helper rather than from
            // base.FocusNode.
            QuerySwingCard_S7Dialog querdDialog = new QuerySwingCard_S7Dialog(DeviceTreeHelper.Single.TreeView.FocusNode);
            querdDialog.ShowDialog();
        }
    }
}
