/*
 * Context-menu actions for a DK402 controller node. The three emergency actions share one shape.
 * Each wraps the focused node's object as the device in a DevBaseInfo, sends a TX code through
 * YKTCmdHelper.Excute, and picks a success or failure message from the reply's result code.
 * Editing and video-wall setup open dialogs instead, and the video wall only after a Yes/No
 * prompt.
 */
using System.Text;
using Selnetix.CustomControl;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class DK402MenuHandle : YKTMenuHandler
    {
        #region 重写事件

        public override ObjectType TID
        {
            get
            {
                return ObjectType.DK402;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 修改
        /// </summary>
        public void OnModify()
        {
            // TID, which is DK402 here, goes to the network-device editor together with the
            // focused node.
            EditMJNetDeviceDialog dlg = new EditMJNetDeviceDialog(BusinessType.Modify, FocusNode, TID);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 紧急开门
        /// </summary>
        public void OnUrgentOpenDoor()
        {
            // Unlike the door-level open in DK402DoorMenuHandle, no SDID is set. The command
            // targets the controller itself, taken from the focused node rather than from its
            // parent.
            DevBaseInfo dbi = new DevBaseInfo();
            dbi.Device = FocusNode.ObjectInfo;

            // The first argument is a descriptive string. TX1610 selects the command, and dbi is
            // passed last as its device info.
            YKTCmdHelper.Excute("DK402 紧急开门", (int)TXCode.TX1610_MJUrgentOpenDoor, rndMsgbag =>
            {
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1356));
                } //开门指令下发成功
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1357));
                }//开门指令下发失败
            }, dbi);
        }

        /// <summary>
        /// 紧急关门
        /// </summary>
        public void OnUrgentCloseDoor()
        {
            DevBaseInfo dbi = new DevBaseInfo();
            dbi.Device = FocusNode.ObjectInfo;

            // Same flow as emergency open, with TX1613; key 1358 reports success and key 1359 any
            // other result.
            YKTCmdHelper.Excute("DK402 紧急关门", (int)TXCode.TX1613_MJUrgentCloseDoor, rndMsgbag =>
            {
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1358));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1359));
                }
            }, dbi);
        }

        /// <summary>
        /// 结束紧急状态
        /// </summary>
        public void OnFinishState()
        {
            DevBaseInfo dbi = new DevBaseInfo();
            dbi.Device = FocusNode.ObjectInfo;

            // Same flow with TX1616; success shows key 1360 and any other result shows key 1361.
            YKTCmdHelper.Excute("DK402 结束紧急状态", (int)TXCode.TX1616_MJFinishSatus, rndMsgbag =>
            {
                if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1360));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1361));
                }
            }, dbi);
        }

        /// <summary>
        /// 删除指定权限
        /// </summary>
        public void OnRemoveAppointAuthorize()
        {
        }

        /// <summary>
        /// 删除刷卡记录
        /// </summary>
        public void OnDeleteSomeDayAgoRecord()
        {
        }

        /// <summary>
        /// 删除所有刷卡记录
        /// </summary>
        public void OnDeleteAllRecord()
        {
        }

        /// <summary>
        /// 视屏墙配置
        /// </summary>
        public void OnVideoWall()
        {

            // This prompt uses YesNO buttons, so the callback tests for Yes instead of OK; any
            // other answer skips the dialog.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1337), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    VideoWallDialog dlg = new VideoWallDialog(FocusNode);
                    dlg.ShowDialog();
                }
            });
        }

        #endregion

    }
}
