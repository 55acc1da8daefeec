/*
 * Implements the serial-port helper for the MessageHead401/MessageBag401 protocol used with DK402
 * devices. State polling walks the registered devices one at a time and queries each by its
 * address. It turns the first reply byte into online state and door sensor states on the device
 * handler. SearchDevice scans an address range while state polling is paused, collecting serial
 * number and version from each device that answers. Unsolicited reports with five message IDs
 * become SwingCardInfo records, which are queued for capture and raised on the matching device.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Mellatro.Protocol;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public class DKSPCommunicatorHelper : BaseSPCommunicatorHelper<MessageHead401, MessageBag401>
    {
        /// <summary>
        /// When the status byte reports a sensor count equal to this value, state polling treats it
        /// as 2 door sensors.
        /// </summary>
        public const int TMP_DK202_DOOR_TAG = 6;
        #region 构造方法
        /// <summary>
        /// If the port fails to open here, the base reconnect timer retries it every
        /// CheckSerialPortMillSec.
        /// </summary>
        public DKSPCommunicatorHelper(int com, Dictionary<int, BaseDeviceServerHandler> devServerDic)
            : base(com, devServerDic)
        {
            string msg = string.Empty;
            this.Comm = new DKSerialPortCommunicator(string.Format("COM{0}", com)); //实例化接收器
            this.Comm.OpenSerialPort(out msg);
        }
        #endregion
        #region 属性
        public override ObjectType TypeID
        {
            get { return ObjectType.DK402_SP; }
        }
        #endregion
        #region 获取门状态
        /// <summary>
        /// 获取门状态
        /// </summary>
        /// <param name="callback"></param>
        protected override void OnGetStateProcess(Action callback)
        {
            // With no devices the callback runs at once, so the base class just schedules the next
            // pass.
            if (this.DevServerDic != null&&this.DevServerDic.Count>0)
            {
                List<BaseDeviceServerHandler> devList = this.DevServerDic.Values.ToList();
                // Each item's lambda calls nextAction exactly once, after reply, timeout or
                // closed-port handling. The last lambda given here calls callback, which restarts
                // the base state timer.
                CommFunction.AsynForeachList<BaseDeviceServerHandler>(devList, (devItem, nextAction) =>
                {
                    //如果串口处于连接状态
                    if (this.Comm.IsOpen)
                    {
                        //发送
                        MessageBag401 msgSend = new MessageBag401(MessageID401.RST_401_0x0000000A, (byte)(devItem.Device as MJSerialPortDevice).Address);
                        // The reply or timeout arrives in this callback. With TimeOutMillSec at
                        // 6000, one silent device holds up the pass for about 6 seconds before the
                        // next device is queried.
                        this.Comm.SendMessageBag(msgSend, (comm, msgRnd, msgRst, timeout, data) =>
                        {
                            if (!timeout)
                            {
                                // An empty reply or a null tuple leaves StateInfo and tmpState
                                // unchanged and raises no event, but nextAction still runs.
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    //通过第一个获取当前设备在线状态
                                    byte onlineVal = (byte)msgRnd.MessageData[0];
                                    // Item1 is used as the door sensor count, and Item2 is indexed
                                    // once per sensor, where the character '0' means closed.
                                    var tuple = ParseUtilityEx.SplitToTuple(onlineVal);

                                    if (tuple != null)
                                    {
                                        //设备个数，门磁状态 
                                        int doorSensorCount = tuple.Item1;

                                        DeviceStateInfo m_StateInfo = new DeviceStateInfo();
                                        m_StateInfo.State = DeviceState.Online;
                                        m_StateInfo.DoorSensorList.Clear();
                                        m_StateInfo.ValueTuple = tuple;
                                        if (doorSensorCount == TMP_DK202_DOOR_TAG)
                                        {
                                            //DK202是5开关和1代表实际一个,考虑到有三个开关的兼容问题暂时未不考虑DK202的5开关
                                            doorSensorCount = 2;
                                        }
                                        // Example: Item1 = 6 becomes 2, and an Item2 of '0','1'
                                        // gives Close then Open. If Item2 is shorter than the
                                        // count, the missing sensors are simply not added.
                                        for (int i = 0; i < doorSensorCount; i++)
                                        {
                                            //设备断开会为0
                                            if (tuple.Item2.Length > i)
                                            {
                                                m_StateInfo.DoorSensorList.Add(tuple.Item2[i] == '0' ? DoorSensorState.Close : DoorSensorState.Open);
                                            }
                                        }
                                        //属性
                                        devItem.StateInfo = m_StateInfo;
                                        (devItem as SP_DK402ServerHandler).tmpState = DeviceState.Online;
                                        //事件处理
                                        devItem.OnDoorState(new DeviceEventArgs(devItem));
                                    }
                                }
                            }
                            else
                            {
                                //属性
                                (devItem as SP_DK402ServerHandler).tmpState = DeviceState.Offline;

                                //事件
                                devItem.OnDeviceDisConnect(new DeviceEventArgs(devItem));
                            }
                            nextAction();//执行下一个
                        }, TimeOutMillSec, null);
                    }
                    else
                    {
                        // With the port closed, no message is sent. StateInfo keeps the device's
                        // current State, tmpState is set to Offline, and OnDoorState is still
                        // raised.
                        DeviceStateInfo m_StateInfo = new DeviceStateInfo();
                        m_StateInfo.State = devItem.State;
                        m_StateInfo.DoorSensorList.ForEach(c =>
                        {
                            c = DoorSensorState.Close;
                        });
                        //属性
                        devItem.StateInfo = m_StateInfo;
                        (devItem as SP_DK402ServerHandler).tmpState = DeviceState.Offline;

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
        #endregion
        #region 搜索设备
        /// <summary>
        /// 搜索设备
        /// </summary>
        /// <param name="processAction"></param>
        public override void SearchDevice(Action<bool, int, SerialPortDeviceInfo> processAction)
        {
            // If the port is closed the search ends at once: the error is logged, processAction is
            // told the search finished with address 0, and state polling is restarted.
            if (this.Comm.IsOpen)
            {
                List<int> searchList = new List<int>();
                // With the default range this builds addresses 1 through 254, one query each.
                for (int i = this.SearchMin; i <= this.SearchMax; i++)
                {
                    searchList.Add(i);
                }
                // State polling is paused so its queries do not interleave with the scan on the
                // same port. It restarts only in the completion lambda.
                this.StopGetStateTime();
                CommFunction.AsynForeachList<int>(searchList, (address, nextAction) =>
                {
                    SerialPortDeviceInfo m_SerialPortDeviceInfo = null;
                    m_SerialPortDeviceInfo = new SerialPortDeviceInfo();
                    //发送
                    MessageBag401 msgSend1 = new MessageBag401(MessageID401.RST_401_0x0000000A, (byte)address);
                    // Each address waits at most 150 ms for a reply, so a scan that finds no
                    // devices takes roughly 254 × 150 ms ≈ 38 s.
                    this.Comm.SendMessageBag(msgSend1, (comm2, msgRnd, msgRst, timeout, data) =>
                    {
                        // A reply counts only if its Head.DID equals the queried address. Two
                        // blocking reads of up to 300 ms each then fetch the serial number and the
                        // board version.
                        if (!timeout && msgRnd.Head.DID == address)
                        {
                            //硬件序列号
                            MessageBag401 msgSend11 = new MessageBag401(MessageID401.RST_401_0x00000076, (byte)address);
                            msgSend11.MessageData.Add(ReadInfoType.SerialNumber);
                            MessageBag401 rst11 = this.Comm.SendMessageBagWait(msgSend11, 300, true);
                            //主板版本
                            MessageBag401 msgSend12 = new MessageBag401(MessageID401.RST_401_0x00000076, (byte)address);
                            msgSend12.MessageData.Add(ReadInfoType.Version);
                            MessageBag401 rst12 = this.Comm.SendMessageBagWait(msgSend12, 300, true);
                            m_SerialPortDeviceInfo = new SerialPortDeviceInfo();
                            m_SerialPortDeviceInfo.Address = address;
                            m_SerialPortDeviceInfo.TypeID = ObjectType.DK402_SP;
                            m_SerialPortDeviceInfo.Model = "CU-DK402";
                            if (rst11 != null)
                            {
                                // Serial number and version are stored only when both reads return
                                // data. The first data item of each is turned into text with line
                                // feeds removed.
                                if (rst11.MessageData.Count > 0 && rst12 != null && rst12.MessageData.Count > 0)
                                {
                                    m_SerialPortDeviceInfo.SerialNumber = rst11.MessageData[0].ToString().Replace("\n", "");
                                    m_SerialPortDeviceInfo.Version = rst12.MessageData[0].ToString().Replace("\n", "");
                                }
                            }
                        }
                        // processAction is called for every address. An address that did not
                        // answer still gets a new, empty SerialPortDeviceInfo rather than null.
                        processAction(false, address, m_SerialPortDeviceInfo);
                        nextAction();
                    }, 150, null);
                }, () =>
                {
                    // The completion signal passes true, the literal address 254 and a null info.
                    processAction(true, 254, null);
                    this.StartGetStateTime();
                });
            }
            else
            {
                Log.WriteLog("搜索DK402串口设备时失败 原因：串口未打开", LogLevel.Error);
                processAction(true, 0, null);
                this.StartGetStateTime();
            }
        }
        #endregion
        #region 消息处理
        protected override void OnMessageBagReceived(object sender, MessageBagEventArgs<MessageHead401, MessageBag401> e)
        {
            if (e.MessageBag != null)
            {
                // Only the five listed message IDs are handled; any other message is ignored.
                switch (e.MessageBag.Head.MsgID)
                {
                    case MessageID401.RND_401_0x00000060:
                    case MessageID401.RND_401_0x00000061:
                    case MessageID401.RND_401_0x00000064:
                    case MessageID401.RND_401_0x00000065:
                    case MessageID401.RND_401_0x0000006E:
                        BaseDeviceServerHandler device;
                        SwingCardInfo swingCardInfo = null;
                        // Head.DID is looked up as the DevServerDic key, and reports from
                        // addresses not in the dictionary are dropped.
                        if (this.DevServerDic.TryGetValue(e.MessageBag.Head.DID, out device))
                        {
                            // A two-item bag carries only SDID and time. RND_401_0x00000064 maps
                            // to InButtonToDoor and 0x65 to InPasswordToDoor, while 0x60 and 0x61
                            // leave State at its default.
                            if (e.MessageBag.MessageData.Count == 2) //USB的MessageData数量和 SerialPortCommunicator的是不一样的。而且不兼容
                            {
                                swingCardInfo = new SwingCardInfo();
                                swingCardInfo.SDID = (int)e.MessageBag.MessageData[0];
                                swingCardInfo.CreateDateTime = (DateTime)e.MessageBag.MessageData[1];
                                swingCardInfo.DeviceGuid = device.Device.Identity;
                                swingCardInfo.MonitorType = MonitorType.Device;

                                if (e.MessageBag.Head.MsgID == MessageID401.RND_401_0x00000064)
                                {
                                    swingCardInfo.State = (int)StateType.InButtonToDoor;
                                }
                                else if (e.MessageBag.Head.MsgID == MessageID401.RND_401_0x00000065)
                                {
                                    swingCardInfo.State = (int)StateType.InPasswordToDoor;
                                }
                                else if (e.MessageBag.Head.MsgID == MessageID401.RND_401_0x0000006E)
                                {
                                    // Event reports get state 62 directly, not a StateType value.
                                    swingCardInfo.State = 62;
                                }
                            }
                            //老的200刷卡为4个变量，新的201以上的都是5个，后面多了一个刷卡的Descr
                            if (e.MessageBag.MessageData.Count > 3)
                            {
                                // A bag of four or more items carries SDID, state, card number and
                                // time in that order. A bag of exactly 3, 1 or 0 items produces no
                                // record and raises nothing.
                                swingCardInfo = new SwingCardInfo();
                                swingCardInfo.MonitorType = MonitorType.Device;
                                swingCardInfo.SDID = (int)e.MessageBag.MessageData[0];
                                swingCardInfo.State = (int)e.MessageBag.MessageData[1];
                                swingCardInfo.CardNo = (string)e.MessageBag.MessageData[2];
                                swingCardInfo.CreateDateTime = (DateTime)e.MessageBag.MessageData[3];
                                swingCardInfo.DeviceGuid = device.Device.Identity;

                                // AccessSign depends on which StateType range State falls in: 1
                                // for the In range and 2 for the Out range, both inclusive,
                                // otherwise 0. This relies on the numeric order of the enum
                                // values.
                                if (swingCardInfo.State >= (int)StateType.InMainUserToDoor && swingCardInfo.State <= (int)StateType.InIllegalCard)
                                {
                                    swingCardInfo.AccessSign = 1; //进
                                }
                                else if (swingCardInfo.State>= (int)StateType.OutMainUserToDoor && swingCardInfo.State <= (int)StateType.OutIllegalCard)
                                {
                                    swingCardInfo.AccessSign = 2; //出
                                }
                                else
                                {
                                    swingCardInfo.AccessSign = 0; 
                                }
                            }
                            if (swingCardInfo != null)
                            {
                                // The capture task is queued before the event is raised, and both
                                // use the same SwingCardInfo instance.
                                CaptureManager.Single.AddCaptureTask(device.Device, swingCardInfo);
                                device.OnDeviceActualTimeState(new SwingCardEventArgs(device, swingCardInfo.DoorGuid, swingCardInfo));
                            }
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
