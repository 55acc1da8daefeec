/*
 * Sends command 0x100F with the selected person's ID to fetch that person's card authorizations.
 * The reply callback first empties both authorization lists on the window. A timeout or an
 * unexpected payload therefore leaves them empty. When the first data item is a
 * List<CardAuthorize_SDK>, that list becomes AuthorizeList, and QueryAuthorizeList gets one
 * ID-to-text pair per authorization. The first pair is then selected. resultAction is always
 * called at the end.
 */
using System;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using Selnetix.DataStructure;

namespace SDKDemo
{
    public class _0x100FGetPersonnelAuthorize : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x100F>获取人员权限"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x100F; }
        }

        /// <summary>
        /// 获取请求参数类型
        /// </summary>
        protected override Type ParamType
        {
            get { return typeof(BaseNotifyPropertyChanged); }
        }

        /// <summary>
        /// 获取结果参数类型
        /// </summary>
        protected override Type ResultType
        {
            get { return typeof(BaseNotifyPropertyChanged); }
        }

        /// <summary>
        /// 调用请求
        /// </summary>
        /// <param name="sendCallbak">发送前的回调</param>
        /// <param name="resultAction">得到结果后的回调</param>
        public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
        {
            MainWindow tmpWindow = objects[0] as MainWindow;

            YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
            msgBag.MessageData.Add(tmpWindow.SelectedPersonnel);
            sendCallbak(msgBag);

            YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // Cleared before any check, so entries from an earlier query never survive a
                // failed one.
                tmpWindow.QueryAuthorizeList.Clear();
                tmpWindow.AuthorizeList.Clear();
                // The is test is also false when the item is null, so the cast below cannot
                // produce null.
                if (!timeout && msgRnd.MessageData.Count > 0 && msgRnd.MessageData[0] is List<CardAuthorize_SDK>)
                {
                    List<CardAuthorize_SDK> authorizeList = msgRnd.MessageData[0] as List<CardAuthorize_SDK>;
                    tmpWindow.AuthorizeList = authorizeList;
                    // Guards the [0] access. With an empty list, SelectedAuthorize keeps its
                    // previous value.
                    if (authorizeList.Count > 0)
                    {
                        foreach (CardAuthorize_SDK personnelAuthorize in authorizeList)
                        {
                            // The display text combines person name, card number and door
                            // identifier. The key is the authorization ID.
                            tmpWindow.QueryAuthorizeList.Add(new KeyValuePair<int, string>(personnelAuthorize.ID, string.Format("姓名：{0}，卡号：{1}，门标识：{2}", personnelAuthorize.PersonnelName, personnelAuthorize.CardNo, personnelAuthorize.DoorGuid.ToString())));
                        }
                        tmpWindow.SelectedAuthorize = tmpWindow.QueryAuthorizeList[0].Key;
                    }
                }
                resultAction(timeout, msgRnd, msgRst);
            });
        }
    }
}
