/*
 * Keeps a registry of communication handlers for access-control devices and re-raises their events
 * to the rest of the program. Network devices are keyed by IP, and serial devices by COM port and
 * then bus address; each COM port also gets one shared communicator object. Init, AddDevice and
 * ModifyDevice pick a handler class from the device type, wire its events to this manager's
 * events, register it and then connect it; DisConnect and CloseConnect remove it again. A ping
 * timer, started by the constructor, re-runs every thirty seconds and reconnects network handlers
 * that look offline. CallDoor is installed as MJNetDevice.CallObjectAction so that a door-open
 * request runs through the parent device's handler.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.F396.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.U20C.Protocol;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Process-wide singleton reached through Single. Registry changes for network handlers, and
    /// the ping sweep that walks them, take ServerHandlerLock.
    /// </summary>
    public class DeviceServerManager
    {
        /// <summary>
        /// Created on the first read of Single. Because the constructor starts the ping timer, that
        /// first read also starts the reconnect sweeps.
        /// </summary>
        private static DeviceServerManager m_Single;

        /// <summary>
        /// 设备Ping时间
        /// </summary>
        public const int CheckPintMillSec = 30 * 1000;

        /// <summary>
        /// 串口设备检查时间
        /// </summary>
        public const int CheckSerialPortMillSec = 1 * 5 * 1000;

        /// <summary>
        /// 设备Ping定时器
        /// </summary>
        private Timer m_PingTime;

        /// <summary>
        /// 线程锁--- 万不得已不要加
        /// </summary>
        public object ServerHandlerLock = new object();

        /// <summary>
        /// Private, so the only instance comes from Single.
        /// </summary>
        private DeviceServerManager()
        {
            // The three registries are built before StartPingTime runs, so the timer's sweep
            // always finds a dictionary to read.
            SerialPortCommDic = new Dictionary<int, object>();
            DeviceServerManagerDic = new Dictionary<string, BaseDeviceServerHandler>();
            SerialDeviceServerManagerDic = new Dictionary<int, Dictionary<int, BaseDeviceServerHandler>>();
            // Static hook: after this assignment, a door-call request from any MJNetDevice goes to
            // this manager's CallDoor.
            MJNetDevice.CallObjectAction = CallDoor;
            StartPingTime();
        }

        /// <summary>
        /// 呼叫门: 门的上级设备由其服务句柄开这一扇门, 与客户端开门同一路径(MsgHandler_804032, MsgHandler_5816A032)。
        /// Only BH/BM and CU5816A handlers take it; another device, or a door not in the cache, answers false.
        /// </summary>
        private void CallDoor(MJNetDevice device, IdentityGUID doorIdentity, Action<bool> resultAction)
        {
            BaseObjectManager doorMgr;
            // A device with no registered handler gives null here, and null fails both type checks
            // below, so the request answers false.
            BaseDeviceServerHandler handler = GetServerHander<BaseDeviceServerHandler>(device.IP);
            if (!(handler is BH804ServerHandler || handler is CU5816AServerHandler) || !BaseObjectManager.TryGetInstanceManager(doorIdentity.TypeID, out doorMgr))
            {
                resultAction(false);
                return;
            }
            // The cache lookup answers through a callback, so resultAction can be called after
            // CallDoor has already returned.
            doorMgr.TryGetCacheItem(doorIdentity.TypeID, doorIdentity.ID, (result, door) =>
            {
                if (!result)
                {
                    resultAction(false);
                    return;
                }
                // Tag is the door's position on its controller, as set by CreateDoorList; both
                // packing branches below index from it.
                int tag = (door as Door).Tag;
                // Both open commands report a YKTResultCode, and this wrapper turns it into the
                // plain bool that the caller expects.
                Action<YKTResultCode> doneAction = resultCode => resultAction(YKTResultCodeHelper.IsOK(resultCode));
                // Example with tag 3: Range(1, 3) gives 1, 2, 3, so doorStates is false, false,
                // true, and only the third door is set before packing.
                if (handler is CU5816AServerHandler)
                {
                    // One state per door, packed as CU5816AControl packs its ticked doors.
                    List<bool> doorStates = Enumerable.Range(1, tag).Select(c => c == tag).ToList();
                    (handler as CU5816AServerHandler).Msg0xCU5816031Handler(DoorAction.OpenDoor, AuthorizeCardInfo64.ConvertStateToByte(doorStates, 9), device as CU5816A, doneAction);
                }
                else
                {
                    // One byte per door, door 1 to door 4; 1 selects the door (as BH804MenuHandle's single-door open).
                    List<byte> doorList = new List<byte>(4) { 0, 0, 0, 0 };
                    // Example with tag 2: the list becomes 0, 1, 0, 0. A tag outside 1 to 4 makes
                    // this index throw.
                    doorList[tag - 1] = 1;
                    (handler as BH804ServerHandler).Msg0xBL804055Handler(DoorAction.OpenDoor, doorList, device as BHCommDevice, doneAction);
                }
            });
        }

        /// <summary>
        /// Builds the instance on the first access and returns that same instance afterward.
        /// </summary>
        public static DeviceServerManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceServerManager();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 网络设备服务器列表
        /// ServerHandler
        /// </summary>
        public Dictionary<string, BaseDeviceServerHandler> DeviceServerManagerDic
        {
            // Maps a device IP to its handler, with one handler per IP. Connect replaces any
            // earlier entry for the same IP.
            get;
            // Only the constructor assigns the dictionary itself; its entries change through
            // Connect, DisConnect and CloseConnect.
            private set;
        }

        /// <summary>
        /// 串口服务设备管理
        /// Key: Com
        /// Value：挂接的串口设备引用（Key: 地址）
        /// </summary>
        public Dictionary<int, Dictionary<int, BaseDeviceServerHandler>> SerialDeviceServerManagerDic
        {
            // The inner dictionary for a COM port is also handed to that port's communicator when
            // the communicator is built.
            get;
            set;
        }
        /// <summary>
        /// 串口对象
        /// Key: Com
        /// Value1：串口对象
        /// </summary>
        public Dictionary<int, object> SerialPortCommDic
        {
            // Values are a DKSPCommunicatorHelper or a U20CSPCommunicatorHelper, stored as object,
            // so readers must cast to the class they expect.
            get;
            set;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Reconnects every cached device at start-up: first network devices, then serial
            // devices.
            BaseObjectManager ethDevMgr;
            if (BaseObjectManager.TryGetInstanceManager(ObjectType.MJNetDevice, out ethDevMgr))
            {
                // The callback receives the manager's whole cache, keyed by object type and then
                // by ID, rather than one item at a time.
                ethDevMgr.ForeachCacheItem((object getObject) =>
                {
                    var deviceDic = getObject as Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>;
                    if ((deviceDic != null) && (deviceDic.Count > 0))
                    {
                        // Keeps only the cache sections whose type derives from MJNetDevice, so
                        // every concrete network device type is included.
                        var deviceTypeDic = deviceDic.Where((c) =>
                        {
                            return BaseObject.IsSubclassOf(c.Key, ObjectType.MJNetDevice);
                        }).ToList();
                        if ((deviceTypeDic == null) || (deviceTypeDic.Count == 0))
                        {
                            return;
                        }
                        // Flattens every section's records into a single device list.
                        var deviceList = deviceTypeDic.SelectMany((c) =>
                        {
                            return c.Value.Values;
                        }).Select((c) =>
                        {
                            return c.CacheItem;
                        }).Cast<MJNetDevice>().ToList();
                        if ((deviceList == null) || (deviceList.Count == 0))
                        {
                            return;
                        }
                        foreach (MJNetDevice each in deviceList)
                        {
                            // Unlike AddDevice, no IP check is made here. A device type that has
                            // no handler class is only logged by Connect.
                            Connect(each);
                        }
                    }
                });
            }
            BaseObjectManager serialPortDevMgr;
            if (BaseObjectManager.TryGetInstanceManager(ObjectType.MJSerialPortDevice, out serialPortDevMgr))
            {
                // Mirrors the network pass above for serial devices. Each device is connected
                // without the COM check that AddDevice makes.
                serialPortDevMgr.ForeachCacheItem((object getObject) =>
                {
                    var deviceDic = getObject as Dictionary<ObjectType, Dictionary<int, CacheRecord<BaseObject>>>;
                    if ((deviceDic != null) && (deviceDic.Count > 0))
                    {
                        var deviceTypeDic = deviceDic.Where((c) =>
                        {
                            return BaseObject.IsSubclassOf(c.Key, ObjectType.MJSerialPortDevice);
                        }).ToList();
                        if ((deviceTypeDic == null) || (deviceTypeDic.Count == 0))
                        {
                            return;
                        }
                        var deviceList = deviceTypeDic.SelectMany((c) =>
                        {
                            return c.Value.Values;
                        }).Select((c) =>
                        {
                            return c.CacheItem;
                        }).Cast<MJSerialPortDevice>().ToList();
                        if ((deviceList == null) || (deviceList.Count == 0))
                        {
                            return;
                        }
                        foreach (MJSerialPortDevice each in deviceList)
                        {
                            Connect(each);
                        }
                    }
                });
            }
        }

        #region Public Method
        /// <summary>
        /// 生成门数据
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public List<BaseObject> CreateDoorList(MJNetDevice device)
        {
            // Makes one door for each tag from Minmum to Maxmum inclusive. Example: Minmum 1 and
            // Maxmum 4 give four doors, tagged 1 to 4 and named 1 to 4 followed by the localized
            // suffix. The name number always starts at 1, so Minmum 2 and Maxmum 3 give tags 2 and
            // 3 with names 1 and 2. When Maxmum is below Minmum, the list is empty.
            List<BaseObject> doorList = new List<BaseObject>();
            DeviceStruct structValue = DeviceConfig.Single.GetDeviceStruct(device.TypeID);
            int doorTag = structValue.Minmum;
            int doorID = 1;
            while (doorTag <= structValue.Maxmum)
            {
                Door curDoor = BaseObject.Create(device.DoorType) as Door;
                curDoor.Name = string.Format("{0}{1}", doorID, LanguageManager.GetString(CommKey.Comm_Key3285));
                curDoor.Parent = device.Identity;
                curDoor.Tag = doorTag;
                curDoor.ServiceID = device.ServiceID;
                doorList.Add(curDoor);
                doorTag++;
                doorID++;
            }
            return doorList;
        }
        /// <summary>
        /// 生成门数据
        /// </summary>
        /// <param name="device"></param>
        /// <param name="bLInitDeviceInfo"></param>
        /// <returns></returns>
        public List<BaseObject> CreateDoorList(MJNetDevice device, BLInitDeviceInfo bLInitDeviceInfo)
        {
            // Same tag range as the overload above, but names come from the device-reported door
            // list, taken by position. A null info gives an empty list.
            List<BaseObject> doorList = new List<BaseObject>();
            if (bLInitDeviceInfo != null)
            {
                DeviceStruct structValue = DeviceConfig.Single.GetDeviceStruct(device.TypeID);
                int doorTag = structValue.Minmum;
                int doorID = 1;
                while (doorTag <= structValue.Maxmum)
                {
                    // Tags beyond the reported count make no door. Example: range 1 to 4 with two
                    // reported doors gives two doors, tags 1 and 2.
                    if (bLInitDeviceInfo.DoorList.Count > doorID - 1)
                    {
                        Door curDoor = BaseObject.Create(device.DoorType) as Door;
                        curDoor.Name = bLInitDeviceInfo.DoorList[doorID - 1].Name;
                        curDoor.Parent = device.Identity;
                        curDoor.Tag = doorTag;
                        curDoor.ServiceID = device.ServiceID;
                        doorList.Add(curDoor);
                    }
                    doorTag++;
                    doorID++;
                }
            }
            return doorList;
        }
        /// <summary>
        /// 生成门数据
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public List<BaseObject> CreateDoorList(MJSerialPortDevice device)
        {
            // Serial variant: when either bound is zero or negative, no doors are made and the
            // list is empty.
            List<BaseObject> doorList = new List<BaseObject>();
            DeviceStruct structValue = DeviceConfig.Single.GetDeviceStruct(device.TypeID);
            if ((structValue.Minmum > 0) && (structValue.Maxmum > 0))
            {
                int doorTag = structValue.Minmum;
                int doorID = 1;
                while (doorTag <= structValue.Maxmum)
                {
                    Door curDoor = BaseObject.Create(device.DoorType) as Door;
                    curDoor.Name = string.Format("{0}{1}", doorID, LanguageManager.GetString(CommKey.Comm_Key3285));
                    curDoor.Parent = device.Identity;
                    curDoor.Tag = doorTag;
                    curDoor.ServiceID = device.ServiceID;
                    doorList.Add(curDoor);
                    doorTag++;
                    doorID++;
                }
            }
            return doorList;
        }
        /// <summary>
        /// 根据IP查找通讯句柄
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public T GetServerHander<T>(string ip) where T : BaseDeviceServerHandler
        {
            // Returns null when the IP has no handler, or when its handler is not a T. A null ip
            // throws from ContainsKey.
            T serverHander = default(T);
            if ((DeviceServerManagerDic != null) && (DeviceServerManagerDic.Count > 0))
            {
                if (DeviceServerManagerDic.ContainsKey(ip))
                {
                    // Single is this same instance, because the class only builds one.
                    BaseDeviceServerHandler findHandler = Single.DeviceServerManagerDic[ip];
                    if (findHandler != null)
                    {
                        serverHander = findHandler as T;
                    }
                }
            }
            return serverHander;
        }
        /// <summary>
        /// 根据设备查找通讯句柄
        /// </summary>
        /// <param name="devObj"></param>
        /// <returns></returns>
        public T GetServerHander<T>(Device devObj) where T : BaseDeviceServerHandler
        {
            // The branch follows the device family: network devices are found by IP, serial
            // devices by COM port and then address. Any other family returns null.
            T serverHander = default(T);
            if (BaseObject.IsSubclassOf(devObj.ObjectType, ObjectType.MJNetDevice))
            {
                if ((DeviceServerManagerDic != null) && (DeviceServerManagerDic.Count > 0))
                {
                    if (DeviceServerManagerDic.ContainsKey((devObj as MJNetDevice).IP))
                    {
                        BaseDeviceServerHandler findHandler = Single.DeviceServerManagerDic[(devObj as MJNetDevice).IP];
                        if (findHandler != null)
                        {
                            serverHander = findHandler as T;
                        }
                    }
                }
            }
            else if (BaseObject.IsSubclassOf(devObj.ObjectType, ObjectType.MJSerialPortDevice))
            {
                MJSerialPortDevice tmpDevice = devObj as MJSerialPortDevice;
                Dictionary<int, BaseDeviceServerHandler> outDic;
                if ((SerialDeviceServerManagerDic != null) && (SerialDeviceServerManagerDic.Count > 0) && SerialDeviceServerManagerDic.TryGetValue(tmpDevice.COM, out outDic) && outDic.ContainsKey(tmpDevice.Address))
                {
                    serverHander = outDic[tmpDevice.Address] as T;
                }
            }
            return serverHander;
        }
        /// <summary>
        /// 获取设备状态
        /// </summary>
        /// <param name="ipSet"></param>
        /// <returns></returns>
        public Dictionary<string, DeviceStateInfo> GetDeviceState(HashSet<string> ipSet)
        {
            // Returns the state info for each asked-for IP that has a registered handler. Unknown
            // IPs are left out, and a null set gives an empty result.
            Dictionary<string, DeviceStateInfo> stateInfoDic = new Dictionary<string, DeviceStateInfo>();
            if ((ipSet != null) && (DeviceServerManagerDic != null) && (DeviceServerManagerDic.Count > 0))
            {
                BaseDeviceServerHandler findHandler;
                foreach (string eachIP in ipSet)
                {
                    if (DeviceServerManagerDic.TryGetValue(eachIP, out findHandler) && (!stateInfoDic.ContainsKey(eachIP)))
                    {
                        stateInfoDic.Add(eachIP, findHandler.StateInfo);
                    }
                }
            }
            return stateInfoDic;
        }
        #endregion

        #region 回调函数

        /// <summary>
        /// The private handlers below are what Connect subscribes to each device handler; each one
        /// forwards to the matching public On method.
        /// </summary>
        private void m_BaseDeviceServerHandler_DeviceConnect(DeviceEventArgs e)
        {
            OnDeviceConnect(e);
        }

        private void m_BaseDeviceServerHandler_DeviceDisConnect(DeviceEventArgs e)
        {
            OnDeviceDisConnect(e);
        }

        private void m_BaseDeviceServerHandler_DoorState(DeviceEventArgs e)
        {
            OnDoorState(e);
        }

        /// <summary>
        /// A handler's DeviceActualTimeState reaches subscribers through the ActualTimeState event.
        /// </summary>
        private void m_BaseDeviceServerHandler_DeviceActualTimeState(SwingCardEventArgs e)
        {
            OnDeviceActualTimeState(e);
        }

        private void m_BaseDeviceServerHandler_ReadCardNotify(ReadCardEventArgs e)
        {
            OnReadCard(e);
        }

        /// <summary>
        /// The handler's sender is dropped; OnValidTime raises CheckTimeNotify with this manager as
        /// the sender.
        /// </summary>
        private void m_BaseDeviceServerHandler_CheckTimeNotify(object sender, EventArgs e)
        {
            OnValidTime();
        }
        #endregion

        #region 网络设备 Public Method

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="device"></param>
        /// <param name="resultAction"></param>
        public void AddDevice(MJNetDevice device, Action<bool> resultAction = null)
        {
            // A null device or an IP that fails NetHelper.CheckIP reports false without building
            // any handler.
            if ((device != null) && (NetHelper.CheckIP(device.IP)))
            {
                Connect(device, resultAction);
            }
            else if (resultAction != null)
            {
                resultAction.Invoke(false);
            }
        }
        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="oldDevice"></param>
        /// <param name="newDevice"></param>
        public void ModifyDevice(MJNetDevice oldDevice, MJNetDevice newDevice)
        {
            // First pushes changed network settings to the device itself, and then rebuilds or
            // updates the local handler. BH-family and CU5816A devices get their settings through
            // SearchToBL; most other network types go through SearchToDK.
            if (BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.BHCommDevice) ||
                BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.CU5816A))
            {

                // A CU5816A is no BHCommDevice: its TCP settings, under the same names, are read into one.
                Func<MJNetDevice, BHCommDevice> asBH = d => d as BHCommDevice ?? new BHCommDevice { TcpListenPort = d.TcpListenPort, UdpListenPort = d.UdpListenPort,
                    DNS_Reserve = (d as CU5816A).DNS_Reserve, TcpMode = (d as CU5816A).TcpMode, TargetIP = (d as CU5816A).TargetIP, TargetPort = (d as CU5816A).TargetPort, UseAutoIP = (d as CU5816A).UseAutoIP, TargetDomainName = (d as CU5816A).TargetDomainName };
                // Both old and new values go through the same conversion, so the comparisons below
                // read the same properties for either device family.
                BHCommDevice tmpNewDev = asBH(newDevice);
                BHCommDevice tmpOldDev = asBH(oldDevice);
                Action<ObjectType> setAction = (objType) =>
                 {
                     IPInfo info = new IPInfo();
                     info.DNS = string.IsNullOrWhiteSpace(newDevice.DNS) ? "0.0.0.0" : newDevice.DNS;
                     info.DNS_Reserve = string.IsNullOrWhiteSpace(tmpNewDev.DNS_Reserve) ? "0.0.0.0" : tmpNewDev.DNS_Reserve;
                     info.Gateway = newDevice.Gateway;
                     info.IP = newDevice.IP;
                     info.LocalTcpPort = tmpNewDev.TcpListenPort;
                     info.LocalUdpPort = tmpNewDev.UdpListenPort == 0 ? (ushort)8101 : tmpNewDev.UdpListenPort;
                     info.MAC = string.IsNullOrWhiteSpace(newDevice.MAC) ? "00:00:00:00:00:00" : newDevice.MAC;
                     info.SubMask = newDevice.SubMask;
                     info.Mode = tmpNewDev.TcpMode == 0 ? (byte)2 : (byte)tmpNewDev.TcpMode;
                     info.TargetDomainName = tmpNewDev.TargetDomainName;
                     info.TargetIP = string.IsNullOrWhiteSpace(tmpNewDev.TargetIP) ? "0.0.0.0" : tmpNewDev.TargetIP;
                     info.TargetPort = (ushort)tmpNewDev.TargetPort;
                     info.UseAutoIP = tmpNewDev.UseAutoIP;
                     byte[] tempArr;
                     // The exact type picks the frame: CU5816A uses the FC8864 message bag, and
                     // the other types use the BM message bag, each carrying the device's SN and
                     // password.
                     if (objType == ObjectType.CU5816A)
                     {
                         tempArr = new MessageBagFC8864(4, (newDevice as CU5816A).SN, (newDevice as CU5816A).Password)
                         {
                             MessageData = { info }
                         }.ToBytes();
                     }
                     else
                     {
                         tempArr = new MessageBagBM(4, (newDevice as BHCommDevice).SN, (newDevice as BHCommDevice).Password)
                         {
                             MessageData = { info }
                         }.ToBytes();
                     }
                     // A blank MAC is replaced by the all-zero text above, so a device with no MAC
                     // is never sent settings.
                     if (info.MAC != "00:00:00:00:00:00")
                     {
                         SearchToBL.Single.Send(tempArr);
                     }
                 };
                // For BH801, BH802, BH804 and CU5816A, a change to TCP mode, target IP, target
                // port, target domain or auto-IP also triggers a send. The other BH-handled types
                // send only on an address change.
                if (BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.BH801) ||
                    BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.BH802) ||
                    BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.BH804) ||
                    BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.CU5816A))
                {
                    if ((oldDevice.IP != newDevice.IP) || (oldDevice.SubMask != newDevice.SubMask) ||
                        (oldDevice.Gateway != newDevice.Gateway) || (oldDevice.MAC != newDevice.MAC) ||
                        (tmpOldDev.TcpMode != tmpNewDev.TcpMode) || (tmpOldDev.TargetIP != tmpNewDev.TargetIP) || (tmpOldDev.TargetPort != tmpNewDev.TargetPort) || (tmpOldDev.TargetDomainName != tmpNewDev.TargetDomainName) ||
                        (tmpOldDev.UseAutoIP != tmpNewDev.UseAutoIP))
                    {
                        setAction(oldDevice.ObjectType);
                    }
                }
                else
                {
                    if ((oldDevice.IP != newDevice.IP) || (oldDevice.SubMask != newDevice.SubMask) ||
                      (oldDevice.Gateway != newDevice.Gateway) || (oldDevice.MAC != newDevice.MAC))
                    {
                        setAction(oldDevice.ObjectType);
                    }
                }
            }
            else
            {
                // Devices outside the BH and CU5816A family send only on an IP, mask, gateway or
                // MAC change. F390 and F396 types are skipped, so they get nothing pushed here.
                if ((oldDevice.IP != newDevice.IP) || (oldDevice.SubMask != newDevice.SubMask) ||
                    (oldDevice.Gateway != newDevice.Gateway) || (oldDevice.MAC != newDevice.MAC))
                {
                    var tmpParams = new BaseControllerParams();
                    tmpParams.MAC = newDevice.MAC;
                    tmpParams.IP = newDevice.IP;
                    tmpParams.SubMask = newDevice.SubMask;
                    tmpParams.Gateway = newDevice.Gateway;
                    if (!BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.F390CommDevice) && !BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.F396Device))
                    {
                        SearchToDK.Single.Set(tmpParams);
                    }
                }
            }
            BaseDeviceServerHandler tmpBaseDeviceServerHandler;
            // The handler is looked up under the old IP. A device without one stops here, after
            // any settings push.
            if (!DeviceServerManagerDic.TryGetValue(oldDevice.IP, out tmpBaseDeviceServerHandler))
            {
                return;
            }
            if ((oldDevice != null) && (NetHelper.CheckIP(oldDevice.IP)) && (newDevice != null) && (NetHelper.CheckIP(newDevice.IP)))
            {
                if ((DeviceServerManagerDic != null))
                {
                    // An address change tears down the old handler and connects the new device
                    // only from the disconnect callback. That order removes the old IP's entry
                    // before the new one is added. A change to the MAC alone does not reconnect.
                    if ((oldDevice.IP != newDevice.IP) || (oldDevice.SubMask != newDevice.SubMask) || (oldDevice.Gateway != newDevice.Gateway))
                    {
                        DisConnect(oldDevice, result =>
                        {
                            Connect(newDevice);
                        });
                    }
                    else
                    {
                        // With the same address, only a serial-number change is acted on. It must
                        // parse as an int, and only F390-family handlers write it as the machine
                        // number.
                        if (oldDevice.SerialNumber != newDevice.SerialNumber)
                        {
                            int machineNum;
                            if (int.TryParse(newDevice.SerialNumber, out machineNum))
                            {
                                if (BaseObject.IsSubclassOf(oldDevice.ObjectType, ObjectType.F390CommDevice))
                                {
                                    var f390Handler = tmpBaseDeviceServerHandler as F390ServerHandler;
                                    if (f390Handler != null)
                                    {
                                        f390Handler.Msg0x00000021Handler(Selnetix.F370_390.SDK.DeviceInfoIndex.DI_MACHINENUM, machineNum, new Action<YKTResultCode>(resultCode =>
                                        {
                                            // A failed write is only logged; the local device
                                            // object keeps the new serial number.
                                            if (YKTResultCodeHelper.IsError(resultCode))
                                            {
                                                Log.WriteLog(string.Format("设置机器号失败 IP：{0} 原因：{1}", newDevice.IP, LanguageManager.GetString(resultCode)), LogLevel.Error);
                                            }
                                        }));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="device"></param>
        public void DeleteDevice(MJNetDevice device)
        {
            // Uses CloseConnect, which closes the handler and drops it at once, without waiting
            // for a callback the way DisConnect does.
            if (device != null)
            {
                CloseConnect(device);
            }
        }
        #endregion

        #region 网络设备 Private Method
        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="device"></param>
        private void Connect(MJNetDevice device, Action<bool> resultAction = null)
        {
            // Picks a handler class by the exact ObjectType. Types not listed get no handler and
            // report false. Many BH, BL, BR, FC and MC models share BH804ServerHandler, and BM
            // models share BM604ServerHandler.
            BaseDeviceServerHandler tmpBaseDeviceServerHandler = null;
            switch (device.ObjectType)
            {
                case ObjectType.DK402:
                    tmpBaseDeviceServerHandler = new DK402ServerHandler(device);
                    break;
                case ObjectType.S7:
                    tmpBaseDeviceServerHandler = new OS_S7ServerHandler(device);
                    break;
                case ObjectType.BH801:
                case ObjectType.BH802:
                case ObjectType.BH804:
                case ObjectType.BL101:
                case ObjectType.BL201:
                case ObjectType.BL401:
                case ObjectType.BR101:
                case ObjectType.BR201:
                case ObjectType.BR401:
                case ObjectType.FC8810A:
                case ObjectType.FC8820A:
                case ObjectType.FC8840A:
                case ObjectType.MC5812T:
                case ObjectType.MC5824T:
                case ObjectType.MC5848T:
                case ObjectType.MC5812R:
                case ObjectType.MC5824R:
                case ObjectType.MC5848R:
                case ObjectType.FC8910A:
                case ObjectType.FC8920A:
                case ObjectType.FC8940A:
                    tmpBaseDeviceServerHandler = new BH804ServerHandler(device);
                    break;
                case ObjectType.BM601:
                case ObjectType.BM602:
                case ObjectType.BM604:
                    tmpBaseDeviceServerHandler = new BM604ServerHandler(device);
                    break;
                case ObjectType.F390:
                case ObjectType.F380:
                case ObjectType.F360:
                case ObjectType.F371:
                    tmpBaseDeviceServerHandler = new F390ServerHandler(device);
                    break;
                case ObjectType.F370:
                    tmpBaseDeviceServerHandler = new F370AServerHandler(device);
                    break;
                case ObjectType.F392:
                    tmpBaseDeviceServerHandler = new F392ServerHandler(device);
                    break;
                case ObjectType.F372:
                    tmpBaseDeviceServerHandler = new F372ServerHandler(device);
                    break;
                case ObjectType.F395:
                case ObjectType.F397:
                case ObjectType.F398:
                    tmpBaseDeviceServerHandler = new F398ServerHandler(device);
                    break;
                case ObjectType.CU5816A:
                    tmpBaseDeviceServerHandler = new CU5816AServerHandler(device);
                    break;
                case ObjectType.F396Device:
                case ObjectType.F394Device:
                    tmpBaseDeviceServerHandler = new F396ServerHandler(device);
                    break;
                default:
                    break;
            }
            // Every attempt is logged at Error level, and the third field shows whether a handler
            // class was found.
            Log.WriteLog(string.Format("类型：{3}，设备名：{0}，IP：{1}，是否合法：{2}", device.Name, device.IP, tmpBaseDeviceServerHandler != null, device.ObjectType.ToString()), LogLevel.Error);
            #region 开始连接
            if (tmpBaseDeviceServerHandler != null)
            {
                // Removing before adding leaves each manager callback subscribed once. Network
                // handlers get CheckTimeNotify but not ReadCardNotify.
                tmpBaseDeviceServerHandler.DeviceConnect -= m_BaseDeviceServerHandler_DeviceConnect;
                tmpBaseDeviceServerHandler.DeviceDisConnect -= m_BaseDeviceServerHandler_DeviceDisConnect;
                tmpBaseDeviceServerHandler.DoorState -= m_BaseDeviceServerHandler_DoorState;
                tmpBaseDeviceServerHandler.DeviceActualTimeState -= m_BaseDeviceServerHandler_DeviceActualTimeState;
                tmpBaseDeviceServerHandler.CheckTimeNotify -= m_BaseDeviceServerHandler_CheckTimeNotify;

                tmpBaseDeviceServerHandler.DeviceConnect += m_BaseDeviceServerHandler_DeviceConnect;
                tmpBaseDeviceServerHandler.DeviceDisConnect += m_BaseDeviceServerHandler_DeviceDisConnect;
                tmpBaseDeviceServerHandler.DoorState += m_BaseDeviceServerHandler_DoorState;
                tmpBaseDeviceServerHandler.DeviceActualTimeState += m_BaseDeviceServerHandler_DeviceActualTimeState;
                tmpBaseDeviceServerHandler.CheckTimeNotify += m_BaseDeviceServerHandler_CheckTimeNotify;

                // The handler is registered before it connects, so its events and the ping sweep
                // can reach it while the connection is still pending.
                lock (ServerHandlerLock)
                {
                    if (DeviceServerManagerDic.ContainsKey(device.IP))
                    {
                        DeviceServerManagerDic.Remove(device.IP);
                    }
                    DeviceServerManagerDic.Add(device.IP, tmpBaseDeviceServerHandler);
                }
                if (tmpBaseDeviceServerHandler is BH804ServerHandler)
                {
                    // The type check runs before TcpMode is read, so this cast is used only for
                    // BH801, BH802 and BH804.
                    var tmpParams = (device as BHCommDevice);
                    if (((device.ObjectType == ObjectType.BH801) ||
                        (device.ObjectType == ObjectType.BH802) ||
                        (device.ObjectType == ObjectType.BH804)) &&
                        tmpParams.TcpMode == 1) // Server 需要外部设置为UDP才能UDP联网
                    {
                        // In TcpMode 1 these models report success without connecting here; the
                        // ping sweep later calls Connect on them while IsConnect is false.
                        if (resultAction != null)
                        {
                            resultAction.Invoke(true);
                        }
                        return;
                    }
                }
                // The handler's own connect result is passed straight to the caller.
                tmpBaseDeviceServerHandler.Connect(result =>
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(result);
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(false);
                }
            }
            #endregion
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="mjObject"></param>
        private void DisConnect(MJNetDevice mjObject, Action<bool> resultAction = null)
        {
            // The registry entry is removed and the handler disposed only inside the handler's
            // disconnect callback. When no handler is registered for the IP, resultAction is never
            // called.
            try
            {
                if (mjObject != null)
                {
                    BaseDeviceServerHandler m_BaseDeviceServerHandler = null;
                    if (DeviceServerManagerDic.TryGetValue(mjObject.IP, out m_BaseDeviceServerHandler))
                    {
                        m_BaseDeviceServerHandler.DisConnect(result =>
                        {
                            lock (ServerHandlerLock)
                            {
                                DeviceServerManagerDic.Remove(mjObject.IP);
                            }
                            m_BaseDeviceServerHandler.Dispose();
                            if (resultAction != null)
                            {
                                resultAction.Invoke(result);
                            }
                        });
                    }
                }
            }
            catch
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(false);
                }
            }
        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="mjObject"></param>
        private void CloseConnect(MJNetDevice mjObject)
        {
            // The handler is removed from the registry right after Close returns. Any exception is
            // logged and not passed to the caller.
            try
            {
                BaseDeviceServerHandler m_BaseDeviceServerHandler = null;
                if (mjObject != null)
                {
                    if (DeviceServerManagerDic.TryGetValue(mjObject.IP, out m_BaseDeviceServerHandler))
                    {
                        m_BaseDeviceServerHandler.Close();
                        lock (ServerHandlerLock)
                        {
                            DeviceServerManagerDic.Remove(mjObject.IP);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("删除设备关闭连接异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
        #endregion

        #region 串口设备 Public Method
        /// <summary>
        /// 添加串口设备
        /// </summary>
        /// <param name="device"></param>
        public void AddDevice(MJSerialPortDevice device)
        {
            // Requires a COM number above zero. This overload takes no result callback, so a
            // rejected device is dropped silently.
            if ((device != null) && (device.COM > 0))
            {
                Connect(device);
            }
        }
        /// <summary>
        /// 修改串口设备
        /// </summary>
        /// <param name="oldDevice"></param>
        /// <param name="newDevice"></param>
        public void ModifyDevice(MJSerialPortDevice oldDevice, MJSerialPortDevice newDevice)
        {
        }
        /// <summary>
        /// 删除串口设备
        /// </summary>
        /// <param name="device"></param>
        public void DeleteDevice(MJSerialPortDevice device)
        {
            // Goes through DisConnect, so removal happens only after the handler's disconnect
            // callback.
            if (device != null)
            {
                DisConnect(device);
            }
        }
        #endregion

        #region 串口设备 Private Method
        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="device"></param>
        private void Connect(MJSerialPortDevice device, Action<bool> resultAction = null)
        {
            // Only DK402_SP and U20C have serial handler classes. Serial handlers get
            // ReadCardNotify but not CheckTimeNotify.
            BaseDeviceServerHandler tmpBaseDeviceServerHandler = null;
            switch (device.ObjectType)
            {
                case ObjectType.DK402_SP:
                    tmpBaseDeviceServerHandler = new SP_DK402ServerHandler(device);
                    break;
                case ObjectType.U20C:
                    tmpBaseDeviceServerHandler = new SP_U20CServerHandler(device);
                    break;
                default:
                    break;
            }
            if (tmpBaseDeviceServerHandler != null)
            {
                tmpBaseDeviceServerHandler.DeviceConnect -= m_BaseDeviceServerHandler_DeviceConnect;
                tmpBaseDeviceServerHandler.DeviceDisConnect -= m_BaseDeviceServerHandler_DeviceDisConnect;
                tmpBaseDeviceServerHandler.DoorState -= m_BaseDeviceServerHandler_DoorState;
                tmpBaseDeviceServerHandler.DeviceActualTimeState -= m_BaseDeviceServerHandler_DeviceActualTimeState;
                tmpBaseDeviceServerHandler.ReadCardNotify -= m_BaseDeviceServerHandler_ReadCardNotify;

                tmpBaseDeviceServerHandler.DeviceConnect += m_BaseDeviceServerHandler_DeviceConnect;
                tmpBaseDeviceServerHandler.DeviceDisConnect += m_BaseDeviceServerHandler_DeviceDisConnect;
                tmpBaseDeviceServerHandler.DoorState += m_BaseDeviceServerHandler_DoorState;
                tmpBaseDeviceServerHandler.DeviceActualTimeState += m_BaseDeviceServerHandler_DeviceActualTimeState;
                tmpBaseDeviceServerHandler.ReadCardNotify += m_BaseDeviceServerHandler_ReadCardNotify;
                Dictionary<int, BaseDeviceServerHandler> outDic;
                // The handler is filed under its COM port and bus address; a repeated address on
                // the same port replaces the earlier handler.
                if (SerialDeviceServerManagerDic.TryGetValue(device.COM, out outDic))
                {
                    if (outDic.ContainsKey(device.Address))
                    {
                        outDic.Remove(device.Address);
                    }
                    outDic.Add(device.Address, tmpBaseDeviceServerHandler);
                }
                else
                {
                    outDic = new Dictionary<int, BaseDeviceServerHandler>();
                    outDic.Add(device.Address, tmpBaseDeviceServerHandler);
                    SerialDeviceServerManagerDic.Add(device.COM, outDic);
                }
                // The first device on a COM port builds that port's communicator, passing it the
                // port's address dictionary. The class chosen follows the device type.
                if (!SerialPortCommDic.ContainsKey(device.COM))
                {
                    switch ((ObjectType)device.TypeID)
                    {
                        case ObjectType.DK402_SP:
                            if (SerialDeviceServerManagerDic.ContainsKey(device.COM))
                            {
                                var spCommunicator = new DKSPCommunicatorHelper(device.COM, SerialDeviceServerManagerDic[device.COM]);
                                SerialPortCommDic.Add(device.COM, spCommunicator);
                            }
                            break;
                        case ObjectType.U20C:
                            if (SerialDeviceServerManagerDic.ContainsKey(device.COM))
                            {
                                var spCommunicator = new U20CSPCommunicatorHelper(device.COM, SerialDeviceServerManagerDic[device.COM]);
                                SerialPortCommDic.Add(device.COM, spCommunicator);
                            }
                            break;
                    }
                }
                else
                {
                    // When the port already has a communicator, only DK402_SP hands it the port's
                    // current address dictionary again.
                    switch ((ObjectType)device.TypeID)
                    {
                        case ObjectType.DK402_SP:
                            if (SerialDeviceServerManagerDic.ContainsKey(device.COM))
                            {
                                var spCommunicator = SerialPortCommDic[device.COM] as DKSPCommunicatorHelper;
                                spCommunicator.DevServerDic = SerialDeviceServerManagerDic[device.COM];
                            }
                            break;
                    }
                }
                // Connects only after the handler and the port communicator are both registered.
                tmpBaseDeviceServerHandler.Connect(result =>
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(result);
                    }
                });
            }
            else
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(false);
                }
            }
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="mjObject"></param>
        private void DisConnect(MJSerialPortDevice mjObject, Action<bool> resultAction = null)
        {
            // Runs after the handler's disconnect callback. The address is removed, and the COM
            // entry is dropped only when it is empty and the port has no communicator. Without a
            // registered handler, resultAction is never called.
            try
            {
                if (mjObject != null)
                {
                    Dictionary<int, BaseDeviceServerHandler> outDic;
                    BaseDeviceServerHandler m_BaseDeviceServerHandler = null;
                    if (SerialDeviceServerManagerDic.TryGetValue(mjObject.COM, out outDic) && outDic.TryGetValue(mjObject.Address, out m_BaseDeviceServerHandler))
                    {
                        m_BaseDeviceServerHandler.DisConnect(result =>
                        {
                            lock (ServerHandlerLock)
                            {
                                outDic.Remove(mjObject.Address);
                                if ((outDic.Count == 0) && (!SerialPortCommDic.ContainsKey(mjObject.COM)))
                                {
                                    SerialDeviceServerManagerDic.Remove(mjObject.COM);
                                }
                            }
                            m_BaseDeviceServerHandler.Dispose();
                            if (resultAction != null)
                            {
                                resultAction.Invoke(result);
                            }
                        });
                    }
                }
            }
            catch
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(false);
                }
            }
        }
        /// <summary>
        /// 获取串口对象
        /// </summary>
        /// <param name="type"></param>
        /// <param name="com"></param>
        /// <param name="resultAction"></param>
        public void GetSerialCommObj(ObjectType type, int com, Action<Object, string> resultAction)
        {
            // Returns the port's existing communicator if there is one. Otherwise only DK402_SP
            // builds one, first creating an empty address dictionary for the port when it is
            // missing. For other serial types resultAction is not called.
            try
            {
                if (BaseObject.IsSubclassOf(type, ObjectType.MJSerialPortDevice))
                {
                    if (SerialPortCommDic.ContainsKey(com))
                    {
                        resultAction.Invoke(SerialPortCommDic[com], string.Empty);
                    }
                    else
                    {
                        switch (type)
                        {
                            case ObjectType.DK402_SP:
                                if (!SerialDeviceServerManagerDic.ContainsKey(com))
                                {
                                    SerialDeviceServerManagerDic.Add(com, new Dictionary<int, BaseDeviceServerHandler>());
                                }
                                var spCommunicator = new DKSPCommunicatorHelper(com, SerialDeviceServerManagerDic[com]);

                                SerialPortCommDic.Add(com, spCommunicator);
                                resultAction.Invoke(spCommunicator, string.Empty);
                                break;
                        }
                    }
                }
                else
                {
                    // A type that does not derive from MJSerialPortDevice gets null with an error
                    // text, rather than an exception.
                    resultAction.Invoke(null, string.Format("类型：{0} 未从串口设备派生", type));
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("获取串口对象异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
        #endregion

        #region Ping
        /// <summary>
        /// 开始Ping定时器
        /// </summary>
        public void StartPingTime()
        {
            // Stopping first means a repeated start leaves only one timer subscribed.
            StopPingTime();
            m_PingTime = new Timer();
            m_PingTime.Interval = CheckPintMillSec;
            m_PingTime.Elapsed += m_Ping_Elapsed;
            m_PingTime.Start();
        }
        /// <summary>
        /// 停止Ping定时器
        /// </summary>
        public void StopPingTime()
        {
            if (m_PingTime != null)
            {
                m_PingTime.Stop();
                m_PingTime.Elapsed -= m_Ping_Elapsed;
                m_PingTime = null;
            }
        }
        /// <summary>
        /// The timer is stopped while a sweep runs, so sweeps never overlap. The next one is
        /// scheduled thirty seconds after this sweep ends.
        /// </summary>
        private void m_Ping_Elapsed(object sender, ElapsedEventArgs e)
        {
            StopPingTime();
            try
            {
                // Handler Connect calls run inside the lock, so Connect, DisConnect and
                // CloseConnect wait for the sweep to finish before they change the registry.
                lock (ServerHandlerLock)
                {
                    if ((DeviceServerManagerDic != null) && (DeviceServerManagerDic.Count > 0))
                    {
                        foreach (KeyValuePair<string, BaseDeviceServerHandler> eachItem in DeviceServerManagerDic)
                        {
                            // Only network handlers are in this dictionary, so serial devices are
                            // never swept.
                            MJNetDevice tmpDev = eachItem.Value.Device as MJNetDevice;
                            // Devices outside the BH family are reconnected when the IP answers a
                            // ping and either the handler state or its state info says offline.
                            if (!BaseObject.IsSubclassOf(tmpDev.ObjectType, ObjectType.BHCommDevice))
                            {
                                if (NetHelper.CheckIP(tmpDev.IP) && NetHelper.Ping(tmpDev.IP) &&
                                    ((eachItem.Value.State == DeviceState.Offline) || (eachItem.Value.StateInfo.State == DeviceState.Offline)))
                                {
                                    eachItem.Value.Connect();
                                }
                            }
                            else if ((tmpDev as BHCommDevice).TcpMode == 1)//仅TCP Client模式检测在线状态
                            {
                                // BH devices in TcpMode 1 skip the ping and reconnect whenever the
                                // handler is not connected.
                                if (NetHelper.CheckIP(tmpDev.IP) && (!eachItem.Value.IsConnect))
                                {
                                    eachItem.Value.Connect();
                                }
                            }
                            else if (NetHelper.CheckIP(tmpDev.IP) && NetHelper.Ping(tmpDev.IP) && (!eachItem.Value.IsConnect))
                            {
                                eachItem.Value.Connect();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("设备Ping命令异常 原因:{0}", ex.Message), LogLevel.Error);
                // After an exception, this start is followed by the one in finally; that second
                // start stops the first timer, so one timer remains.
                StartPingTime();
            }
            finally
            {
                StartPingTime();
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 设备连接 
        /// </summary>
        public event DeviceStatetHandler DeviceConnect;

        /// <summary>
        /// 设备断开
        /// </summary>
        public event DeviceStatetHandler DeviceDisConnect;

        /// <summary>
        /// 门状态
        /// </summary>
        public event DeviceStatetHandler DoorState;

        /// <summary>
        /// 实时状态
        /// </summary>
        public event DeviceActualTimeHandler ActualTimeState;

        /// <summary>
        /// 刷卡事件
        /// </summary>
        public event ReadCardHandler ReadCardNotify;

        /// <summary>
        /// 有效时间检查
        /// </summary>
        public event EventHandler CheckTimeNotify;

        /// <summary>
        /// Raises the event only when something is subscribed. The handler callbacks above reach
        /// subscribers through these On methods.
        /// </summary>
        public void OnDeviceConnect(DeviceEventArgs e)
        {
            if (DeviceConnect != null)
            {
                DeviceConnect(e);
            }
        }

        public void OnDeviceDisConnect(DeviceEventArgs e)
        {
            if (DeviceDisConnect != null)
            {
                DeviceDisConnect(e);
            }
        }

        public void OnDoorState(DeviceEventArgs e)
        {
            if (DoorState != null)
            {
                DoorState(e);
            }
        }

        /// <summary>
        /// Raises ActualTimeState, the public name for the handlers' DeviceActualTimeState.
        /// </summary>
        public void OnDeviceActualTimeState(SwingCardEventArgs e)
        {
            if (ActualTimeState != null)
            {
                ActualTimeState(e);
            }
        }

        public void OnReadCard(ReadCardEventArgs e)
        {
            if (ReadCardNotify != null)
            {
                ReadCardNotify(e);
            }
        }

        /// <summary>
        /// Raises CheckTimeNotify with this manager as the sender and empty event arguments.
        /// </summary>
        public void OnValidTime()
        {
            if (CheckTimeNotify != null)
            {
                CheckTimeNotify(this, new EventArgs());
            }
        }

        #endregion
    }
}
