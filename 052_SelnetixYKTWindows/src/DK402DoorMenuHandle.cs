/*
 * Context-menu actions for a DK402 door node: remote opening, video and door editing, and queries
 * of authorizations, visitors, people at the door and card swipes. Remote opening is the only
 * action here that sends a command itself. It passes TX1003 through YKTCmdHelper and reports the
 * reply's result code in a message box. The other actions open dialogs built on the focused node.
 * The authorization, visitor and in-door queries first ask for confirmation and open their dialog
 * only when OK is pressed.
 */
using System.Text;
using Selnetix.CustomControl;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class DK402DoorMenuHandle : YKTMenuHandler
    {
        #region 重写属性

        public override ObjectType TID
        {
            get
            {
                return ObjectType.DK402Door;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        ///  远程开门
        /// </summary>
        public void OnOpenDoor()
        {
            // The door node and its parent are both required, because the parent supplies the
            // controller device and the door supplies only its own Tag.
            if (null != FocusNode && null != FocusNode.Parent)
            {
                DevBaseInfo dbi = new DevBaseInfo();
                dbi.Device = FocusNode.Parent.ObjectInfo;
                // The cast assumes the focused node holds a Door; any other ObjectInfo type throws
                // InvalidCastException here. Tag becomes SDID, which picks the door on the parent
                // device.
                dbi.SDID = ((Door)FocusNode.ObjectInfo).Tag;

                // The callback receives the reply packet and inspects only its head result code,
                // so every non-OK code gives the same failure message.
                YKTCmdHelper.Excute("DK402 远程开门", (int)TXCode.TX1003_InitiativeOpenDoor, rndMsgbag =>
                {
                    if (YKTResultCodeHelper.IsOK(rndMsgbag.Head.ResultCode))
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1341));
                    } //开门指令下发成功
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1342));
                    }//开门指令下发失败
                }, dbi);
            }
        }

        /// <summary>
        ///  增加视频
        /// </summary>
        public void OnAddVideo()
        {
            EditVideoDialog dlg = new EditVideoDialog(BusinessType.Add, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 修改
        /// </summary>
        public void OnModify()
        {
            EditDoorDialog dlg = new EditDoorDialog(BusinessType.Modify, FocusNode);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 下载权限
        /// </summary>
        public void OnDownLoadAuthorize()
        {
            // Any answer other than OK opens nothing; the two query methods below follow the same
            // confirm-then-open pattern.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1338), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (DialogResultEx.OK == dialogResult) // 点确定
                {
                    QueryAuthorize_DK402Dialog dlg = new QueryAuthorize_DK402Dialog(FocusNode);
                    dlg.ShowDialog();
                }
            });
        }

        /// <summary>
        /// 查询访客
        /// </summary>
        public void OnQueryVisitor()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1354), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (DialogResultEx.OK == dialogResult) // 点确定
                {
                    QueryVisitor_DK402Dialog dlg = new QueryVisitor_DK402Dialog(FocusNode);
                    dlg.ShowDialog();
                }
            });
        }

        /// <summary>
        /// 查询在门人员
        /// </summary>
        public void OnQueryInDoorUser()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1355), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (DialogResultEx.OK == dialogResult) // 点确定
                {
                    QueryInDoorUser_DK402Dialog dlg = new QueryInDoorUser_DK402Dialog(FocusNode);
                    dlg.ShowDialog();
                }
            });
        }

        /// <summary>
        /// 删除授权
        /// </summary>
        public void OnRemoveAuthorize()
        {
        }

        /// <summary>
        /// 删除所有授权
        /// </summary>
        public void OnRemoveAllAuthorize()
        {
        }

        /// <summary>
        /// 删除所有访客
        /// </summary>
        public void OnRemoveAllVisitor()
        {
        }

        /// <summary>
        /// 查询刷卡记录
        /// </summary>
        public void OnQueryRecord()
        {
            // Unlike the other queries, the swipe-record dialog opens without a confirmation
            // prompt.
            QuerySwingCard_DK402Dialog dlg = new QuerySwingCard_DK402Dialog(FocusNode);
            dlg.ShowDialog();
        }

        #endregion
    }
}
