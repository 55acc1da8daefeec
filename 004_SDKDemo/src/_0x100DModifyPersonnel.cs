/*
 * Sends command 0x100D with the whole Personnel_SDK record of the selected person, so the service
 * can update it. The record comes from the window's PersonnelList, matched by ID. If it is not
 * there, a message asks the user to fetch all personnel first and nothing is sent. The reply is
 * forwarded unchanged to resultAction.
 */
using System;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using System.Windows;
using Selnetix.DataStructure;

namespace SDKDemo
{
    public class _0x100DModifyPersonnel : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x100D>修改人员"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x100D; }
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

            // List.Find returns the first record whose ID matches, or null when none does.
            Personnel_SDK person = tmpWindow.PersonnelList.Find(c => c.ID == tmpWindow.SelectedPersonnel);

            if (person != null)
            {
                YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
                // The record object itself is the single data item of the request.
                msgBag.MessageData.Add(person);
                sendCallbak(msgBag);

                YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) => resultAction(timeout, msgRnd, msgRst));
            }
            else
            {
                // On this path neither sendCallbak nor resultAction is called.
                MessageBox.Show("未找到人员，请先获取全部人员");
            }
        }
    }
}
