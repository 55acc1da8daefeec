/*
 * Builds a 0x1015 request holding two fixed strings, shows it through the send callback, then
 * sends it over the shared YKTCmdHelper channel and passes the reply to the result callback.
 * Invoke expects a MainWindow as its first argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;

namespace SDKDemo
{

    /// <summary>
    /// CmdNum supplies the code that tags each outgoing message bag.
    /// </summary>
    public class _0x1015F395Authorize : BaseCommand
    {
        public override string CmdDescript { get { return "<0x1015>F395撤权"; } }
        /// <summary>
        /// 命令类型
        /// </summary>
        public override int CmdNum { get { return 0x1015; } }

        /// <summary>
        /// 命令的发送流程
        /// </summary>
        /// <param name="sendCallbak">发送请求回调</param>
        /// <param name="resultAction">结果回调</param>
        /// <param name="objects">请求参数</param>
        public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
        {
            // objects[0] must be a MainWindow. Any other type gives null here, and the next line
            // then throws.
            var mainWindow = objects[0] as MainWindow;//取得普通参数
            var selectedDevice = mainWindow.SelectedDevice;
            bool isBtnAction=false;
            List<IdentityGUID> Deviceids = mainWindow.DeviceList.Select(c => c.Key).ToList();
            YKTMessageBag yktMessageBag;
            yktMessageBag = new YKTMessageBag(this.CmdNum);
            // The two fixed strings are added in this order and make up the whole request payload.
            yktMessageBag.MessageData.Add("5A279544-D23A-4043-A25C-D447AEDB35C4");
            yktMessageBag.MessageData.Add("57FC20992DC34C5F");

            sendCallbak(yktMessageBag);//通过回调立即显示发送的请求
            //发送请求，处理回复
            YKTCmdHelper.Communication.SendMessageBag(yktMessageBag, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // Runs when the reply arrives or the 8000 wait ends. The timeout flag becomes the
                // bool argument, passed along with both message bags.
                resultAction(timeout, msgRnd, msgRst);
            }, 8000, null);

        }

        #region 参数和返回值类型
        /// <summary>
        /// 参数类型
        /// </summary>
        protected override Type ParamType {get { return typeof(BaseNotifyPropertyChanged); }}
        /// <summary>
        /// 返回值类型
        /// </summary>
        protected override Type ResultType {get { return typeof(BaseNotifyPropertyChanged); }}
        #endregion
    }
}
