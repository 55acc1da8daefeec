/*
 * Sends command 0x100E to delete the selected person by ID. When the reply arrives without timeout
 * and its result code is OK, the person is also removed from the window's PersonnelList and
 * QueryPersonnelList. The selection then moves to the first remaining entry, or to 0 if none
 * remain. resultAction is called for every reply, after these local updates.
 */
using System;
using System.Linq;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using Selnetix.YKT.Comm;

namespace SDKDemo
{
    public class _0x100EDeletePersonnel : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x100E>删除人员"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x100E; }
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
                // msgRnd is only read when the call did not time out.
                if (!timeout)
                {
                    if (YKTResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                    {
                        int findIndex = tmpWindow.PersonnelList.FindIndex(c => c.ID == tmpWindow.SelectedPersonnel);
                        // ToList is only used to get FindIndex. It keeps the order, so the index
                        // is valid for removing from QueryPersonnelList itself.
                        int FindPersonIndx = tmpWindow.QueryPersonnelList.ToList().FindIndex(c => c.Key == tmpWindow.SelectedPersonnel);
                        // Each list is checked separately, so a person missing from one list does
                        // not stop removal from the other.
                        if (findIndex != -1)
                        {
                            tmpWindow.PersonnelList.RemoveAt(findIndex);
                        }
                        if (FindPersonIndx != -1)
                        {
                            tmpWindow.QueryPersonnelList.RemoveAt(FindPersonIndx);
                            // Example: with keys 5 and 7, deleting 5 selects 7, and deleting the
                            // last one selects 0. The selection only changes when the person was
                            // found in QueryPersonnelList.
                            tmpWindow.SelectedPersonnel = tmpWindow.QueryPersonnelList.Count > 0 ? tmpWindow.QueryPersonnelList[0].Key : 0;
                        }
                    }
                }
                // Runs after the lists are updated, so the handler sees the new state.
                resultAction(timeout, msgRnd, msgRst);
            });
        }
    }
}
