/*
 * Sends command 0x1010 to grant the selected person access to the selected door of the selected
 * device, valid for two hours from now. Invoke checks the selections, looks up the person and the
 * device, and needs at least one card number. It builds one CardAuthorize_SDK from the first card
 * and sends the person ID with a one-element list. Each failing check returns without sending or
 * calling resultAction. Only the first two checks show a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using System.Windows.Forms;
using Selnetix.DataStructure;
using System.Runtime.CompilerServices;

namespace SDKDemo
{
    public class _0x1010SetAuthorize : BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public override string CmdDescript
        {
            get { return "<0x1010>设置权限（实时）"; }
        }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public override int CmdNum
        {
            get { return 0x1010; }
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
            // A personnel ID of 0 means no person is selected, and IdentityGUID.Empty means no
            // door is selected.
            if (tmpWindow.SelectedPersonnel == 0 || tmpWindow.SelectedDoor == IdentityGUID.Empty)
            {
                MessageBox.Show("请选择设备，需要授权的人员，授权的门");
                return;
            }

            Personnel_SDK person = tmpWindow.PersonnelList.Find(c => c.ID == tmpWindow.SelectedPersonnel);
            Device_SDK device;
            // The device is only looked up when the person was found. Past this check both person
            // and device are assigned.
            if (!(person != null && tmpWindow.DeviceList.TryGetValue(tmpWindow.SelectedDevice, out device)))
            {
                MessageBox.Show("未找到选择的人员或选择的设备");
                return;
            }

            // Returns silently, with no message, when the person has no cards.
            if (person.CardNoList == null || person.CardNoList.Count <= 0)
            {
                return;
            }

            CardAuthorize_SDK cardAuthorize = new CardAuthorize_SDK();
            // Only the first card is authorized; a person with cards A and B gets an authorization
            // for A only.
            cardAuthorize.CardNo = person.CardNoList[0];
            cardAuthorize.DeviceGuid = device.DeviceGuid;
            cardAuthorize.DoorGuid = tmpWindow.SelectedDoor;
            // Local time; invoked at 09:30, the authorization is valid until 11:30.
            cardAuthorize.ValidityTime = DateTime.Now.AddHours(2);

            cardAuthorize.PersonnelID = person.ID;
            cardAuthorize.PersonnelName = person.Name;

            YKTMessageBag msgBag = new YKTMessageBag(this.CmdNum);
            // Bag order is person ID first, then the authorization list.
            msgBag.MessageData.Add(tmpWindow.SelectedPersonnel);
            msgBag.MessageData.Add(new List<CardAuthorize_SDK>() { cardAuthorize });
            sendCallbak(msgBag);

            YKTCmdHelper.Communication.SendMessageBag(msgBag, (comm, msgRnd, msgRst, timeout, data) => resultAction(timeout, msgRnd, msgRst));
        }
    }
}
