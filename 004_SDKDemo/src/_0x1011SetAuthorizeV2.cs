/*
 * Sends command 0x1011, a delayed authorization that names the person by name and the device by
 * serial number instead of by IDs. After these two it adds the current time and the integer 2. The
 * checks resemble 0x1010 but need no door or card. Each failure shows a message and returns
 * without sending or calling resultAction. The reply is forwarded unchanged to resultAction.
 */
using System;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using Selnetix.DataStructure;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace SDKDemo
{
    public class _0x1011SetAuthorizeV2 : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x1011>设置权限（延迟）"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x1011; }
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

            var deviceGuid = tmpWindow.SelectedDevice;
            // Only the personnel selection is tested here. A missing or unknown device is caught
            // by the lookup below.
            if (tmpWindow.SelectedPersonnel == 0)
            {
                MessageBox.Show("请选择设备，需要授权的人员");
                return;
            }

            Personnel_SDK person = tmpWindow.PersonnelList.Find(c => c.ID == tmpWindow.SelectedPersonnel);
            Device_SDK device;
            // DeviceList is keyed by device identifier. An unmatched SelectedDevice makes
            // TryGetValue fail and stops the send.
            if (!(person != null && tmpWindow.DeviceList.TryGetValue(tmpWindow.SelectedDevice, out device)))
            {
                MessageBox.Show("未找到选择的人员或选择的设备");
                return;
            }

            YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
            // The four items are added in this order: name, serial number, current local time,
            // then 2.
            msgBag.MessageData.Add(person.Name);
            msgBag.MessageData.Add(device.SerialNumber);
            msgBag.MessageData.Add(DateTime.Now);
            msgBag.MessageData.Add(2);
            sendCallbak(msgBag);

            YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) => resultAction(timeout, msgRnd, msgRst));
        }
    }
}
