/*
 * Sends command 0x100B to look up one person by personnel code. Invoke takes the MainWindow passed
 * as the first argument and converts its selected personnel ID to a code with GetPCode. It sends
 * that code as the only item of the bag. When the reply comes, it passes the timeout flag and the
 * two bags to resultAction. Parameter and result types are the plain base type.
 */
using System;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using Selnetix.DataStructure;

namespace SDKDemo
{
    public class _0x100BGetPersonnelByPCode : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x100B>根据工号获取人员"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x100B; }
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
            // objects[0] must be the MainWindow. If it is not, the cast gives null and the next
            // line throws.
            MainWindow tmpWindow = objects[0] as MainWindow;

            string personCode = tmpWindow.GetPCode(tmpWindow.SelectedPersonnel);

            YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
            msgBag.MessageData.Add(personCode);
            // Called before sending, so the caller sees the request bag before any reply can
            // arrive.
            sendCallbak(msgBag);

            // Maps the five-argument send callback to resultAction, keeping only timeout and the
            // two bags, in that order.
            YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) => resultAction(timeout, msgRnd, msgRst));
        }
    }
}
