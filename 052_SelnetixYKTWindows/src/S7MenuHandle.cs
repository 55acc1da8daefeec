/*
 * Menu handler for S7 controller nodes, using the focused node's own ObjectInfo as the target
 * device. Three actions send the same state command with different State values and fixed success
 * or failure texts. The record deletions first require the communication password and report
 * through callbacks. Modify and video wall only open dialogs.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// S7菜单处理器
    /// </summary>
    public class S7MenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.S7;
            }
        }
        /// <summary>
        /// There is no privilege check here, unlike the F39x Modify actions; the editor is given
        /// TID, which is ObjectType.S7.
        /// </summary>
        public void OnModify()
        {
            EditMJNetDeviceDialog setting = new EditMJNetDeviceDialog(BusinessType.Modify, base.FocusNode, TID);
            setting.ShowDialog();
        }
        /// <summary>
        /// Sends Cmd0xS700022 with State 50; OnUrgentCloseDoor uses 49 and OnFinishState uses 48,
        /// so the three differ only in that value and in the message keys.
        /// </summary>
        public void OnUrgentOpenDoor()
        {
            // Device is the S7 node itself, not a parent as in the door handler.
            S7CommInfo urgentInfo = new S7CommInfo
            {
                Device = base.FocusNode.ObjectInfo,
                State = 50
            };
            YKTCmdHelper.Cmd0xS700022(urgentInfo, delegate (YKTResultCode resultCode)
            {
                if (resultCode.IsOK())
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1356));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1357));
                }
            });
        }
        public void OnUrgentCloseDoor()
        {
            S7CommInfo urgentInfo = new S7CommInfo
            {
                Device = base.FocusNode.ObjectInfo,
                State = 49
            };
            YKTCmdHelper.Cmd0xS700022(urgentInfo, delegate (YKTResultCode resultCode)
            {
                if (resultCode.IsOK())
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1358));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1359));
                }
            });
        }
        /// <summary>
        /// State 48, with keys 1360 and 1361; the value is passed unchanged to the command helper.
        /// </summary>
        public void OnFinishState()
        {
            S7CommInfo urgentInfo = new S7CommInfo
            {
                Device = base.FocusNode.ObjectInfo,
                State = 48
            };
            YKTCmdHelper.Cmd0xS700022(urgentInfo, delegate (YKTResultCode resultCode)
            {
                if (resultCode.IsOK())
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1360));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1361));
                }
            });
        }
        /// <summary>
        /// Three nested steps: a password check, then a date chosen in AddHolidayDialog, then
        /// Cmd0xS70000A with that date as StartTime. Both result messages insert the same date
        /// formatted as yyyy-MM-dd, so any time of day held in HolidayTime is not shown.
        /// </summary>
        public void OnDeleteSomeDayAgoRecord()
        {
            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            dialog.ShowDialog(delegate (DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    AddHolidayDialog dialog2 = new AddHolidayDialog();
                    dialog2.ShowDialog(delegate (DialogResultEventArgs dialogResult)
                    {
                        // Only an OK result from the date dialog builds and sends the request;
                        // cancelling ends the chain with no message.
                        if (dialogResult.DialogResult == DialogResultEx.OK)
                        {
                            S7CommInfo urgentInfo = new S7CommInfo
                            {
                                Device = base.FocusNode.ObjectInfo,
                                StartTime = dialog2.HolidayTime
                            };
                            // The callback captures dialog2, so the date in the message is read
                            // from the dialog when the result arrives.
                            Action<YKTResultCode> callback = delegate (YKTResultCode resultCode)
                            {
                                if (resultCode.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1379), dialog2.HolidayTime.ToString("yyyy-MM-dd")));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1380), dialog2.HolidayTime.ToString("yyyy-MM-dd")));
                                }
                            };
                            YKTCmdHelper.Cmd0xS70000A(urgentInfo, callback);
                        }
                    });
                }
            });
        }
        /// <summary>
        /// After the password check succeeds, Cmd0xS700009 is sent with only Device set, with no
        /// date or confirmation step in between.
        /// </summary>
        public void OnDeleteAllRecord()
        {

            ValidataPasswordDialog dialog = new ValidataPasswordDialog(YKTCmdHelper.Communication.Password);
            // As in the other password-gated actions, the callback tests dialog.IsSuccessed and
            // ignores the event arguments.
            dialog.ShowDialog(delegate (DialogResultEventArgs dialogResultArgs)
            {
                if (dialog.IsSuccessed)
                {
                    S7CommInfo urgentInfo = new S7CommInfo
                    {
                        Device = base.FocusNode.ObjectInfo
                    };
                    YKTCmdHelper.Cmd0xS700009(urgentInfo, delegate (YKTResultCode resultCode)
                    {
                        if (resultCode.IsOK())
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1381));
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1382));
                        }
                    });
                }
            });

        }
        public void OnVideoWall()
        {
            // The video wall dialog opens only on OK; Cancel does nothing.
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
