/*
 * Handles menu commands for DK402_SP serial-port door devices: editing the device, three emergency
 * door commands, and opening the video wall. Each emergency command wraps the focused object in a
 * DevBaseInfo and sends it through YKTCmdHelper.Excute with its own label and command code. It
 * then reports success or failure from the result code in the reply header.
 */
using System.Text;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// DK402_SP菜单处理
    /// </summary>
    public class DK402SPMenuHandle : YKTMenuHandler
    {
        public override ObjectType TID { get { return ObjectType.DK402_SP; } }

        #region 设备管理
        public void OnModify()
        {
            // Opens the serial-port device editor in modify mode for the focused node, passing
            // TID, the DK402_SP type.
            EditMJSerialPortDeviceDialog dialog = new EditMJSerialPortDeviceDialog(BusinessType.Modify, FocusNode, TID);
            dialog.ShowDialog();
        }
        #endregion

        #region 权限操作
        public void OnUrgentOpenDoor()
        {
            // FocusNode must be set, since its ObjectInfo is read at once. The other two emergency
            // commands follow the same pattern and differ from this one only in label, command
            // code and message keys.
            DevBaseInfo devBaseInfo = new DevBaseInfo();
            devBaseInfo.Device = FocusNode.ObjectInfo;
            YKTCmdHelper.Excute("DK402 紧急开门", 0x00040227, delegate(YKTMessageBag rndMsgbag)
            {
                // Success is judged from the reply header's ResultCode; the failure message does
                // not include the result code text.
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1356));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1357));
                }
            }, devBaseInfo);
        }

        public void OnUrgentCloseDoor()
        {
            DevBaseInfo devBaseInfo = new DevBaseInfo();
            devBaseInfo.Device = FocusNode.ObjectInfo;
            YKTCmdHelper.Excute("DK402 紧急关门", 0x00040228, delegate(YKTMessageBag rndMsgbag)
            {
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1358));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1359));
                }
            }, devBaseInfo);
        }

        public void OnFinishState()
        {
            DevBaseInfo devBaseInfo = new DevBaseInfo();
            devBaseInfo.Device = FocusNode.ObjectInfo;
            YKTCmdHelper.Excute("DK402 结束紧急状态", 0x00040229, delegate(YKTMessageBag rndMsgbag)
            {
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1360));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1361));
                }
            }, devBaseInfo);
        }

        public void OnRemoveAppointAuthorize()
        {
 
        }

        public void OnDeleteSomeDayAgoRecord()
        {
 
        }

        public void OnDeleteAllRecord()
        {
 
        }
        #endregion

        #region 视频墙
        public void OnVideoWall()
        {
            // The video wall dialog opens only after OK, for the node that is focused when the
            // user answers.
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
