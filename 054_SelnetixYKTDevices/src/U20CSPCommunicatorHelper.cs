/*
 * Implements the serial-port helper for the MessageHeadU20C/MessageBagU20C protocol. State polling
 * sends the same unaddressed request once per registered device. It marks each device online or
 * offline by whether a reply arrived, and it skips the whole pass while IsBusy is set. Incoming
 * card-read reports are raised as ReadCardEventArgs on the first device in DevServerDic.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Search;
using Selnetix.U20C.Protocol;
using Selnetix.U20C.Struct;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public class U20CSPCommunicatorHelper : BaseSPCommunicatorHelper<MessageHeadU20C, MessageBagU20C>
    {
        #region 构造方法
        /// <summary>
        /// The port name goes to the constructor and is set again with SetPortName before opening.
        /// If opening fails, the base reconnect timer retries it.
        /// </summary>
        public U20CSPCommunicatorHelper(int com, Dictionary<int, BaseDeviceServerHandler> devServerDic)
            : base(com, devServerDic)
        {
            string msg = string.Empty;
            string sp_name = string.Format("COM{0}", com);
            this.Comm = new U20CSerialPortCommunicator(sp_name); //实例化接收器
            this.Comm.SetPortName(sp_name);
            this.Comm.OpenSerialPort(out msg);
        }
        #endregion
        #region 属性
        public override ObjectType TypeID
        {
            get { return ObjectType.U20C; }
        }
        #endregion
        #region 获取门状态
        protected override void OnGetStateProcess(Action callback)
        {
            // While IsBusy is true the pass is skipped, but callback still runs, so the base timer
            // keeps rescheduling polls.
            if (!this.IsBusy)//如果没有搜索设备
            {
                if (this.DevServerDic != null&&this.DevServerDic.Count>0)
                {
                    List<BaseDeviceServerHandler> devList = this.DevServerDic.Values.ToList();
                    // Devices are handled one at a time. Each branch calls nextAction once, and
                    // the final lambda calls callback to restart the state timer.
                    CommFunction.AsynForeachList<BaseDeviceServerHandler>(devList, (devItem, nextAction) =>
                    {
                        //如果串口处于连接状态
                        if (this.Comm.IsOpen)
                        {
                            //找卡指
                            MessageBagU20C msgSend = new MessageBagU20C((byte)MessageIDU20C.RST_U20C_0x00000060);
                            //发送
                            this.Comm.SendMessageBag(msgSend, (comm, msgRnd, msgRst, timeout, data) =>
                            {
                                // The request carries no device address, so with several devices
                                // each one is sent the identical request and marked Online by any
                                // timely reply. A timeout of TimeOutMillSec (6000 ms) sets
                                // tmpState to Offline and raises OnDeviceDisConnect.
                                if (!timeout)
                                {
                                    DeviceStateInfo m_StateInfo = new DeviceStateInfo();
                                    // Only State is set; no door sensor list is filled for this
                                    // protocol.
                                    m_StateInfo.State = DeviceState.Online;
                                    //属性
                                    devItem.StateInfo = m_StateInfo;
                                    (devItem as SP_U20CServerHandler).tmpState = DeviceState.Online;
                                    //事件处理
                                    devItem.OnDoorState(new DeviceEventArgs(devItem));
                                }
                                else
                                {
                                    //属性
                                    (devItem as SP_U20CServerHandler).tmpState = DeviceState.Offline;
                                    //事件
                                    devItem.OnDeviceDisConnect(new DeviceEventArgs(devItem));
                                }
                                nextAction();//执行下一个
                            }, TimeOutMillSec, null);
                        }
                        else//如果串口已经断开连接
                        {

                            DeviceStateInfo m_StateInfo = new DeviceStateInfo();
                            // With the port closed the device keeps its previous state in
                            // StateInfo, while tmpState is forced to Offline.
                            m_StateInfo.State = devItem.State;
                            //属性
                            devItem.StateInfo = m_StateInfo;
                            (devItem as SP_U20CServerHandler).tmpState = DeviceState.Offline;
                            //事件
                            devItem.OnDoorState(new DeviceEventArgs(devItem));
                            nextAction();//执行下一个
                        }
                    }, () =>
                    {
                        callback();
                    });

                }
                else
                {
                    callback();
                }
            }
            else
            {
                callback();
            }
        }
        #endregion
        #region 消息处理
        protected override void OnMessageBagReceived(object sender, MessageBagEventArgs<MessageHeadU20C, MessageBagU20C> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    case (byte)MessageIDU20C.RND_U20C_0x00000063:

                        // An empty data list is ignored. Otherwise the first item is cast to a
                        // uint card number.
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            uint cardNo = (uint)e.MessageBag.MessageData[0];
                            // The card is always attributed to the first entry of DevServerDic.
                            // First throws InvalidOperationException if the dictionary is empty.
                            var device = this.DevServerDic.First().Value;
                            device.OnReadCard(new ReadCardEventArgs(cardNo));
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
