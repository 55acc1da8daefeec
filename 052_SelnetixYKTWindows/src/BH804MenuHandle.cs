/*
 * Routes context-menu commands on the focused tree node either to dialogs or to commands sent to a
 * door device. Each door command builds a four-entry byte mask, one entry per door in order 1 to
 * 4, and passes it with a DoorAction to YKTCmdHelper.Cmd0x804001A. A result callback then shows a
 * localized success or failure message. Copying and pasting card authorizations share the static
 * CopyNode, so OnCopyAuthorize must run before OnPasteAllAuthorize can get past its first check.
 * Removing all authorizations goes through a password dialog, then a yes/no confirmation, and only
 * then sends its command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// Every public On* method here works on base.FocusNode, the node the base handler tracks. Most
    /// of them return silently when that node or its parent is null.
    /// </summary>
    public class BH804MenuHandle : YKTMenuHandler
    {
        /// <summary>
        /// Static, so one copied node is shared by every instance of this handler. OnCopyAuthorize
        /// is the only method here that sets it and OnPasteAllAuthorize is the only one that reads
        /// it; nothing here clears it, so a copy stays available until the next copy overwrites it.
        /// </summary>
        public static BaseViewNode CopyNode;
        /// <summary>
        /// Ties this handler to ObjectType.BH804; OnModify passes this value to the edit dialog as
        /// the device type.
        /// </summary>
        public override ObjectType TID
        {
            get
            {
                return ObjectType.BH804;
            }
        }

        /// <summary>
        /// Asks for confirmation first and opens the video wall dialog only when the user answers
        /// OK; Cancel, or closing the box, does nothing.
        /// </summary>
        public void OnVideoWall()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // base.FocusNode is read inside the callback, so the dialog gets whatever node
                    // is focused when the user answers, not the node focused when the method was
                    // called.
                    VideoWallDialog videoDialog = new VideoWallDialog(base.FocusNode);
                    videoDialog.ShowDialog();
                }
                return;
            });

        }
        //多门控
        public void OnMutilFQH()
        {
            // Needs no focused node and does no privilege check; the dialog is created and shown
            // on its own.
            MutilDoorFQHManagerDialog dialog = new MutilDoorFQHManagerDialog();
            dialog.ShowDialog();
        }
        //主动锁
        public void OnMutilLocked()
        {
            // Like OnMutilFQH, this opens a manager dialog without looking at the focused node.
            MutilDoorLockManagerDialog dialog = new MutilDoorLockManagerDialog();
            dialog.ShowDialog();
        }

        #region 修改

        public void OnModify()
        {
            // Returns before any dialog is built when the current operator lacks the Modify
            // privilege for this module.
            if (!PrivilegeHelper.Single.CheckPrivilege(this.ModuleType, PrivilegeTag.Modify, true))
            {
                return;
            }
            // The dialog receives the focused node and TID, so the edit applies to the selected
            // BH804 entry.
            EditMJNetDeviceDialog dialog = new EditMJNetDeviceDialog(BusinessType.Add, base.FocusNode, this.TID);
            dialog.ShowDialog();
        }
        #endregion

        #region 门1,2,3,4全部开门


        /// <summary>
        /// Sends the OpenDoor action to all four doors in one command. The other door methods below
        /// follow the same steps and differ only in the mask, the DoorAction and the pair of
        /// message keys.
        /// </summary>
        public void OnAllOpenDoor()
        {
            // Both the focused node and its parent must exist; otherwise the method returns
            // without any message, so the user gets no feedback.
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                // The device object carried by the node is the target that Cmd0x804001A receives.
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                              // Position i of the mask stands for door i+1, and a 1 includes that
                              // door. Here all four are 1, so every door gets the action; a
                              // single-door method sets just one position, for example {0, 0, 1,
                              // 0} for door 3.
                              List<byte> doorList = new List<byte>(4) { 1, 1, 1, 1 };

                              // The command takes the device, the door mask, the action and a
                              // callback, and the callback receives the result code.
                              YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.OpenDoor, (resultCode) =>
                              {
                                  // IsOK alone decides which message appears; the result code
                                  // itself is not shown to the user here.
                                  if (YKTResultCodeHelper.IsOK(resultCode))
                                  {
                                      // Opening all doors uses its own message pair, 1339 and
                                      // 1340, while the single-door opens share 1341 and 1342.
                                      MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1339));
                                  }
                                  else
                                  {
                                      MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1340));
                                  }
                              });
            }
        }

        #endregion

        #region 门1 开门

        /// <summary>
        /// Opens door 1 only; the 1 sits in the first position of the mask.
        /// </summary>
        public void OnOpenDoor1()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;
                                // Only the first entry is 1, so doors 2 to 4 are left out of the
                                // command.
                                List<byte> doorList = new List<byte>(4) { 1, 0, 0, 0 };

                                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.OpenDoor, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // Keys 1341 and 1342 are shared by all four single-door
                                        // open methods, so the message does not say which door was
                                        // opened.
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1342));
                                    }
                                });
            }
        }

        #endregion


        #region 门2 开门

        /// <summary>
        /// Same as OnOpenDoor1 except that the second mask position is set, so door 2 is addressed.
        /// </summary>
        public void OnOpenDoor2()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;
                                List<byte> doorList = new List<byte>(4) { 0, 1, 0, 0 };

                                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.OpenDoor, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1342));
                                    }
                                });
            }
        }

        #endregion

        #region 门3 开门

        /// <summary>
        /// Opens door 3 only; the third mask entry is the one set.
        /// </summary>
        public void OnOpenDoor3()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;
                                List<byte> doorList = new List<byte>(4) { 0, 0, 1, 0 };

                                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.OpenDoor, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1342));
                                    }
                                });
            }
        }

        #endregion

        #region 门4 开门

        /// <summary>
        /// Opens door 4 only; the last mask entry is the one set.
        /// </summary>
        public void OnOpenDoor4()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;
                                List<byte> doorList = new List<byte>(4) { 0, 0, 0, 1 };

                                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.OpenDoor, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1341));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1342));
                                    }
                                });
            }
        }

        #endregion

        #region 门1,2,3,4全部关门


        /// <summary>
        /// Closes all four doors. Unlike opening, the all-doors and single-door close methods share
        /// one message pair, 1343 and 1344.
        /// </summary>
        public void OnAllCloseDoor()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                // All four entries are 1, so the CloseDoor action reaches each door in the same
                // command.
                List<byte> doorList = new List<byte>(4) { 1, 1, 1, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1343));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1344));
                    }
                });
            }
        }

        #endregion

        #region 门1 关门

        /// <summary>
        /// Sends CloseDoor with only the first mask entry set, so only door 1 is addressed.
        /// </summary>
        public void OnCloseDoor1()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 1, 0, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1343));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1344));
                    }
                });
            }
        }

        #endregion

        #region 门2 关门

        /// <summary>
        /// Closes door 2 only; same flow as OnCloseDoor1 with the second entry set.
        /// </summary>
        public void OnCloseDoor2()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 1, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1343));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1344));
                    }
                });
            }
        }

        #endregion

        #region 门3 关门

        /// <summary>
        /// Closes door 3 only; the third mask entry selects it.
        /// </summary>
        public void OnCloseDoor3()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 1, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1343));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1344));
                    }
                });
            }
        }

        #endregion

        #region 门4 关门

        /// <summary>
        /// Closes door 4 only; the fourth mask entry selects it.
        /// </summary>
        public void OnCloseDoor4()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 0, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.CloseDoor, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1343));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1344));
                    }
                });
            }
        }

        #endregion

        #region 门1,2,3,4正常常开


        /// <summary>
        /// Puts all four doors into the NormallyOpen state. The all-doors and single-door variants
        /// share message keys 1345 and 1346.
        /// </summary>
        public void OnAllNormallyOpenDoor()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                // A full mask of 1s applies NormallyOpen to doors 1 to 4 together.
                List<byte> doorList = new List<byte>(4) { 1, 1, 1, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.NormallyOpen, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1345));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1346));
                    }
                });
            }
        }
        #endregion

        #region 门1正常常开


        /// <summary>
        /// NormallyOpen for door 1 alone; the mask is {1, 0, 0, 0}.
        /// </summary>
        public void OnNormallyOpenDoor1()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 1, 0, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.NormallyOpen, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1345));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1346));
                    }
                });
            }
        }
        #endregion

        #region 门2正常常开

        /// <summary>
        /// NormallyOpen for door 2 alone; the mask is {0, 1, 0, 0}.
        /// </summary>
        public void OnNormallyOpenDoor2()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 1, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.NormallyOpen, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1345));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1346));
                    }
                });
            }
        }
        #endregion

        #region 门3正常常开

        /// <summary>
        /// NormallyOpen for door 3 alone; the mask is {0, 0, 1, 0}.
        /// </summary>
        public void OnNormallyOpenDoor3()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 1, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.NormallyOpen, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1345));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1346));
                    }
                });
            }
        }
        #endregion

        #region 门4正常常开

        /// <summary>
        /// NormallyOpen for door 4 alone; the mask is {0, 0, 0, 1}.
        /// </summary>
        public void OnNormallyOpenDoor4()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 0, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.NormallyOpen, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1345));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1346));
                        return;
                    }
                });
            }
        }

        #endregion

        #region 门1,2,3,4锁定


        /// <summary>
        /// Sends the Lock action to all four doors. All lock variants report with keys 1347 and
        /// 1348.
        /// </summary>
        public void OnAlllock()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                // Every entry is 1, so the lock covers each of the four doors.
                List<byte> doorList = new List<byte>(4) { 1, 1, 1, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Lock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1347));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1348));
                    }
                });
            }
        }
        #endregion

        #region 门1锁定


        /// <summary>
        /// Locks door 1 only, following the same guard, mask, command and callback steps as the
        /// other door methods.
        /// </summary>
        public void OnLock1()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 1, 0, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Lock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1347));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1348));
                    }
                });
            }
        }
        #endregion

        #region 门2锁定

        /// <summary>
        /// Locks door 2 only; the second mask entry selects it.
        /// </summary>
        public void OnLock2()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 1, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Lock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1347));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1348));
                    }
                });
            }
        }
        #endregion

        #region 门3锁定

        /// <summary>
        /// Locks door 3 only; the third mask entry selects it.
        /// </summary>
        public void OnLock3()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 1, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Lock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1347));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1348));
                    }
                });
            }
        }
        #endregion

        #region 门4锁定

        /// <summary>
        /// Locks door 4 only; the fourth mask entry selects it.
        /// </summary>
        public void OnLock4()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 0, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Lock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1347));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1348));
                    }
                });
            }
        }
        #endregion

        #region 门1,2,3,4解锁


        /// <summary>
        /// Sends the Unlock action to all four doors. All unlock variants report with keys 1349 and
        /// 1350.
        /// </summary>
        public void OnAllUnlock()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                // A full mask, so the unlock reaches doors 1 to 4 in one command.
                List<byte> doorList = new List<byte>(4) { 1, 1, 1, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Unlock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1349));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1350));
                    }
                });
            }
        }
        #endregion

        #region 门1解锁

        /// <summary>
        /// Unlocks door 1 only; the mask is {1, 0, 0, 0}.
        /// </summary>
        public void OnUnlock1()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 1, 0, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Unlock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1349));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1350));
                    }
                });
            }
        }
        #endregion

        #region 门2解锁


        /// <summary>
        /// Unlocks door 2 only; the mask is {0, 1, 0, 0}.
        /// </summary>
        public void OnUnlock2()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 1, 0, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Unlock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1349));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1350));
                    }
                });
            }
        }
        #endregion

        #region 门3解锁


        /// <summary>
        /// Unlocks door 3 only; the mask is {0, 0, 1, 0}.
        /// </summary>
        public void OnUnlock3()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 1, 0 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Unlock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1349));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1350));
                    }
                });
            }
        }
        #endregion

        #region 门4解锁


        /// <summary>
        /// Unlocks door 4 only; the mask is {0, 0, 0, 1}.
        /// </summary>
        public void OnUnlock4()
        {
            if (base.FocusNode != null && base.FocusNode.Parent != null)
            {
                BHCommDevice device = base.FocusNode.ObjectInfo as BHCommDevice;

                List<byte> doorList = new List<byte>(4) { 0, 0, 0, 1 };
                YKTCmdHelper.Cmd0x804001A(device, doorList, DoorAction.Unlock, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1349));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1350));
                    }
                });
            }
        }
        #endregion

        #region 清除所有卡片授权
        /// <summary>
        /// 清除所有卡片授权
        /// </summary>
        public void OnRemoveAllAuthorize()
        {
            // The dialog is given the current operator's stored password, so the user must
            // re-enter that operator's password before anything is removed.
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.CurrentOperator.Password);
            // The close callback captures the dialog variable so it can read IsSuccessed once the
            // dialog has closed.
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResult)
            {
                // Success is judged by the dialog's IsSuccessed flag, not by the
                // DialogResultEventArgs value the callback receives.
                if (dialog.IsSuccessed)
                {
                    // This is a second gate: the command goes out only if the user also answers
                    // Yes here, and No ends the flow with no message.
                    MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1351), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult2)
                    {
                        if (dialogResult2 == DialogResultEx.Yes)
                        {
                            // The callback comes first and the device and area follow. The device
                            // is the focused node's ObjectInfo cast to MJNetDevice, read when the
                            // user answers Yes, and AreaType.All is passed as the area.
                            YKTCmdHelper.Cmd0x8040033((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1352));
                                }
                                else
                                {
                                    // On failure, the result code is looked up as a language key,
                                    // and that text is inserted into the key-1353 message through
                                    // String.Format.
                                    MessageBoxEx.ShowDialog(String.Format(Language.LanguageManager.GetString(CommKey.Comm_Key1353), Language.LanguageManager.GetString(resultCode)));
                                }
                            }, base.FocusNode.ObjectInfo as MJNetDevice, AreaType.All);
                        }
                    });
                }
            });
        }
        #endregion


        #region 复制对某设备的卡片授权
        /// <summary>
        /// 右键鼠标对目录对象的菜单
        /// </summary>
        public void OnCopyAuthorize()
        {
            // Accepts BH804 nodes and nodes of any type that IsSubclassOf places under BH804. The
            // type is checked here, but the ObjectInfo type is only checked later, when pasting.
            if (base.FocusNode != null && BaseObject.IsSubclassOf((ObjectType)base.FocusNode.TypeID, ObjectType.BH804))
            {
                // Only the node reference is stored; the authorizations are read later, when the
                // paste dialog opens.
                CopyNode = base.FocusNode;
                MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1882));
            }
            else
            {
                // Shares key 1796 with the nothing-copied branch of OnPasteAllAuthorize.
                MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1796));
            }
        }
        #endregion

        #region 粘贴对某设备的卡片授权
        /// <summary>
        /// 右键鼠标对目录对象的菜单
        /// </summary>
        public void OnPasteAllAuthorize()
        {
            // The checks run from outside in: a copied node must exist, then a focused node, then
            // both must carry MJNetDevice objects, then both must have the same TypeID. Each
            // failure shows its own message key.
            if (CopyNode != null)
            {
                if (base.FocusNode != null)
                {
                    // The is-tests guarantee that the as-casts in the dialog constructor below
                    // yield non-null devices.
                    if (CopyNode.ObjectInfo is MJNetDevice && base.FocusNode.ObjectInfo is MJNetDevice)
                    {
                        // TypeIDs must match exactly, so a subclass node copied by OnCopyAuthorize
                        // cannot be pasted onto a plain BH804 node. In that case the key-1793
                        // message is shown.
                        if (CopyNode.TypeID == base.FocusNode.TypeID)
                        {
                            // The first argument is the copy source and the second is the paste
                            // target; the dialog does the actual transfer.
                            PasteAuthorizeDialog dialog = new PasteAuthorizeDialog(CopyNode.ObjectInfo as MJNetDevice, base.FocusNode.ObjectInfo as MJNetDevice);
                            dialog.ShowDialog();
                        }
                        else
                        {
                            // Reached when both devices are MJNetDevice but their node TypeIDs
                            // differ.
                            MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1793));
                        }
                    }
                    else
                    {
                        // Reached when either node's ObjectInfo is not an MJNetDevice.
                        MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1794));
                    }
                }
                else
                {
                    // Reached when something has been copied but no node is focused.
                    MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1795));
                }
            }
            else
            {
                // Reached when OnCopyAuthorize has not yet stored a node.
                MessageBoxEx.ShowDialog(Language.LanguageManager.GetString(CommKey.Comm_Key1796));
            }
        }
        #endregion
    }
}
