/*
 * Sends command 0x1012 with the identifiers of every device in DeviceList, but only shows the
 * doors of the device that was selected when Invoke ran. The reply callback clears QueryDoorList.
 * If the first data item is a dictionary from device identifier to door list, it adds each door of
 * the matching device as an identifier-to-location pair. The call passes 8000 and null as extra
 * arguments to SendMessageBag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using Selnetix.DataStructure;
using System.Windows.Forms;

namespace SDKDemo
{
    public class _0x1012GetAllDoorInfo : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x1012>获取设备下的所有门信息"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x1012; }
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

            // Captured before sending, so changing the selection while waiting does not change
            // which device's doors are shown.
            IdentityGUID selectedDevice = tmpWindow.SelectedDevice;

            // Every known device is requested, not only the selected one.
            List<IdentityGUID> deviceGuids = tmpWindow.DeviceList.Select(c => c.Key).ToList();

            YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
            msgBag.MessageData.Add(deviceGuids);
            sendCallbak(msgBag);

            YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) =>
            {
                // Cleared on every reply, so a timeout or an unexpected payload leaves the door
                // list empty.
                tmpWindow.QueryDoorList.Clear();

                if (!timeout && msgRnd.MessageData.Count > 0 && msgRnd.MessageData[0] is Dictionary<IdentityGUID, List<Door_SDK>>)
                {
                    Dictionary<IdentityGUID, List<Door_SDK>> doorList = msgRnd.MessageData[0] as Dictionary<IdentityGUID, List<Door_SDK>>;
                    foreach (KeyValuePair<IdentityGUID, List<Door_SDK>> pair in doorList)
                    {
                        // If the reply has no entry for the selected device, QueryDoorList stays
                        // empty.
                        if (pair.Key.Equals(selectedDevice))
                        {
                            foreach (Door_SDK door in pair.Value)
                            {
                                // The key is the door identifier and the value is its location
                                // text.
                                tmpWindow.QueryDoorList.Add(new KeyValuePair<IdentityGUID, string>(door.DoorGuid, door.Location));
                            }
                        }
                    }
                }
                // Called after QueryDoorList is filled, whether or not the call timed out.
                resultAction(timeout, msgRnd, msgRst);
            }, 8000, null);
        }
    }
}
