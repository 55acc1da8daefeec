/*
 * Routes events from the shared device, camera, LED, capture and recognition-notification managers
 * into record inserts, notifications, LED text and optional uploads, and keeps one
 * YKTClientHandler per open YKTCommunication. The lazily built single instance subscribes every
 * handler in its constructor and starts a one-minute timer that calls KeepAlive on each registered
 * client handler. Fingerprint, F398 and F396 notifications are each turned into a SwingCardInfo
 * and passed to DevServerManager_ActualTimeState. That method resolves the door, fills personnel
 * data and drops repeats by comparing with the last record kept per door. It then inserts the
 * record and, once the insert succeeds, notifies.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;
using Selnetix.YKT.DBManager;
using Selnetix.F370_390.SDK;
using Selnetix.Http;
using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.F398.Struct;
using Selnetix.Language;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.Face.SDK;
using Selnetix.Config;
using System.Globalization;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// Overrides the ClientManager open and close callbacks to keep a dictionary from each live
    /// YKTCommunication to its YKTClientHandler. The one instance also owns every event
    /// subscription listed in the constructor. All device, camera, LED, capture and
    /// face-notification traffic handled here therefore passes through this object, and the state
    /// kept for duplicate filtering and door-open throttling is shared by all of it.
    /// </summary>
    public class YKTClientManager : ClientManager
    {
        /// <summary>
        /// 多久获取一次状态 单位，毫秒
        /// </summary>
        public const int OPENDOOR_INTERVAL = 1000;

        /// <summary>
        /// 单例
        /// </summary>
        public static YKTClientManager Single
        {
            // The first read creates the instance. Its constructor subscribes all handlers and
            // starts the keep-alive timer, so no event route in this class is active until
            // something reads Single. Every later read returns the same object.
            get
            {
                // The null test and the assignment are not done under a lock. The object is
                // created only when the field is still null at the moment of the read.
                if (m_Single == null)
                {
                    m_Single = new YKTClientManager();
                }
                return m_Single;
            }
        }


        /// <summary>
        /// 设备管理类
        /// </summary>
        public DeviceServerManager DevServerManager { get; set; }

        /// <summary>
        /// IPC
        /// </summary>
        public IPCameraManager IPCManager { get; set; }

        /// <summary>
        ///LED
        /// </summary>
        public LEDManager LEDManager { get; set; }

        /// <summary>
        /// 抓拍
        /// </summary>
        public CaptureManager CaptureManager { get; set; }

        /// <summary>
        /// F370系列SDK通知
        /// </summary>
        public F370_390_Notify F370_390_NotifyManager { get; set; }

        /// <summary>
        /// F398系列webAPI通知 
        /// </summary>
        public HttpServerHelper F398_NotifyMnanager { get; set; }

        /// <summary>
        /// F396系列通知
        /// </summary>
        public Http.HttpServerHelperF396 F396_NotifyMnanager { get; set; }

        /// <summary>
        /// 所有连接中的配置
        /// </summary>
        public List<YKTCommunication> ClientConnectList
        {
            // Builds the result from the dictionary keys at the moment of the call. Connections
            // that open or close afterwards do not change a list that was already returned.
            get
            {
                List<YKTCommunication> list = new List<YKTCommunication>();
                // An empty dictionary gives an empty list rather than null, so callers can loop
                // over the result without checking it first.
                if (m_yktClientHandlerDic != null && m_yktClientHandlerDic.Count > 0)
                {
                    return m_yktClientHandlerDic.Keys.ToList();
                }
                return list;
            }
        }


        #region "实例变量"
        /// <summary>
        /// 喊话协议处理类
        /// </summary>
        private ConcurrentDictionary<YKTCommunication, YKTClientHandler> m_yktClientHandlerDic;

        /// <summary>
        /// 心跳包定时器
        /// </summary>
        private System.Timers.Timer m_keepAliveTimer;

        #endregion

        #region "私有字段"

        /// <summary>
        /// 单例
        /// </summary>
        private static YKTClientManager m_Single;

        /// <summary>
        /// The last record handled for each door, keyed by the door identity. Each swipe path
        /// compares a new record's door, person and creation time with this entry and returns early
        /// on a match. A device that reports the same event twice therefore produces one insert.
        /// DevServerManager_ActualTimeState locks on this dictionary itself while it reads and
        /// updates it.
        /// </summary>
        private Dictionary<IdentityGUID, SwingCardInfo> LastSwingCardInfo = new Dictionary<IdentityGUID, SwingCardInfo>();
        /// <summary>
        /// Serializes fingerprint notifications so that two of them never build and compare their
        /// records at the same time. The real-time handler that each one calls then takes the
        /// LastSwingCardInfo lock while this lock is still held.
        /// </summary>
        private object FingerSwingCardInfoLock = new object();
        /// <summary>
        /// Serializes F398 face notifications in the same way as the fingerprint lock. It is held
        /// while the record is built, while it is passed to the real-time handler, and while the
        /// capture task is queued.
        /// </summary>
        private object F398SwingCardInfoLock = new object();
        /// <summary>
        /// For each door that a camera belongs to, holds the time and the person of the last
        /// face-triggered open. The face handler reads it to drop recognitions that arrive within
        /// OPENDOOR_INTERVAL milliseconds of the previous open at that door.
        /// </summary>
        private Dictionary<IdentityGUID, Tuple<DateTime, Personnel>> LastOpenDoorDic = new Dictionary<IdentityGUID, Tuple<DateTime, Personnel>>();

        #endregion


        #region "构造函数"

        /// <summary>
        /// First copies the shared manager singletons into the public properties, so that the
        /// handlers below and external callers use the same instances. Then it removes and re-adds
        /// each handler, and last it starts the keep-alive timer.
        /// </summary>
        private YKTClientManager()
        {
            // The dictionary must exist before any subscription is made, because
            // ClientCommunicationOpened and the timer both read it.
            m_yktClientHandlerDic = new ConcurrentDictionary<YKTCommunication, YKTClientHandler>();
            DevServerManager = DeviceServerManager.Single;
            IPCManager = IPCameraManager.Single;
            LEDManager = LEDManager.Single;
            CaptureManager = CaptureManager.Single;
            F370_390_NotifyManager = F370_390_Notify.Single;
            F398_NotifyMnanager = HttpServerHelper.Single;
            F396_NotifyMnanager = HttpServerHelperF396.Single;

            // Every handler is removed before it is added. This keeps each one attached once per
            // event instead of stacking copies if the same handler was already attached to a
            // shared manager.
            DevServerManager.DeviceConnect -= new DeviceStatetHandler(DevServerManager_DeviceState);
            DevServerManager.DeviceDisConnect -= new DeviceStatetHandler(DevServerManager_DeviceState);
            DevServerManager.DoorState -= new DeviceStatetHandler(DevServerManager_DoorState);
            DevServerManager.ActualTimeState -= new DeviceActualTimeHandler(DevServerManager_ActualTimeState);
            DevServerManager.ReadCardNotify -= new ReadCardHandler(DevServerManager_ReadCardNotify);

            IPCManager.VideoConnect -= new VideoStatetHandler(IPCManager_DeviceState);
            IPCManager.VideoDisConnect -= new VideoStatetHandler(IPCManager_DeviceState);
            IPCManager.VideoState -= new VideoStatetHandler(IPCManager_DeviceState);

            LEDManager.LEDState -= new LEDStatetHandler(LEDManager_LEDState);

            CaptureManager.CaptureNotify -= new CaptureHandler(CaptureManager_CaptureNotify);

            F370_390_NotifyManager.NotifyHandler -= new MonitoringNotifyHandler(F370_390_NotifyManager_NotifyHandler);

            F398_NotifyMnanager.F398FaceRecordNotify -= new F398FaceRecordHandler(F398_NotifyMnanager_F398FaceRecordNotify);

            F396_NotifyMnanager.F396FaceRecordNotify -= new F396FaceRecordHandler(F396_NotifyMnanager_F396FaceRecordNotify);

            // Connect and disconnect both go to DevServerManager_DeviceState, which reports the
            // handler's current State. It does not tell which of the two events fired.
            DevServerManager.DeviceConnect += new DeviceStatetHandler(DevServerManager_DeviceState);
            DevServerManager.DeviceDisConnect += new DeviceStatetHandler(DevServerManager_DeviceState);
            DevServerManager.DoorState += new DeviceStatetHandler(DevServerManager_DoorState);
            DevServerManager.ActualTimeState += new DeviceActualTimeHandler(DevServerManager_ActualTimeState);
            DevServerManager.ReadCardNotify += new ReadCardHandler(DevServerManager_ReadCardNotify);

            // The three camera events share one handler. Each of them ends up as an IPC state
            // notification that carries the video's current state information.
            IPCManager.VideoConnect += new VideoStatetHandler(IPCManager_DeviceState);
            IPCManager.VideoDisConnect += new VideoStatetHandler(IPCManager_DeviceState);
            IPCManager.VideoState += new VideoStatetHandler(IPCManager_DeviceState);

            LEDManager.LEDState += new LEDStatetHandler(LEDManager_LEDState);

            CaptureManager.CaptureNotify += new CaptureHandler(CaptureManager_CaptureNotify);

            F370_390_NotifyManager.NotifyHandler += new MonitoringNotifyHandler(F370_390_NotifyManager_NotifyHandler);

            F398_NotifyMnanager.F398FaceRecordNotify += new F398FaceRecordHandler(F398_NotifyMnanager_F398FaceRecordNotify);

            F396_NotifyMnanager.F396FaceRecordNotify += new F396FaceRecordHandler(F396_NotifyMnanager_F396FaceRecordNotify);


            //开始启动心跳机制
            StartKeepAliveTimer();

        }

        #endregion

        #region "公共方法"

        #region "喊话相关"

        /// <summary>
        /// Ignores a null communicator and any communicator that is already registered, so
        /// ClientConnect fires only for a communicator that was not yet in the dictionary. The
        /// handler is created and stored before the event is raised, so subscribers can already
        /// find the new entry through ClientConnectList.
        /// </summary>
        protected override void ClientCommunicationOpened(YKTCommunication communicator)
        {
            if (communicator != null && !m_yktClientHandlerDic.ContainsKey(communicator))
            {
                YKTClientHandler clientHandler = new YKTClientHandler(communicator);
                m_yktClientHandlerDic.TryAdd(communicator, clientHandler);
                //连接打开了
                if (ClientConnect != null)
                {
                    ClientConnect(this, new ConnectStateEventArgs(communicator));
                }
            }
        }

        /// <summary>
        /// Removes the handler for any non-null communicator. ClientDisconnect is raised even when
        /// the communicator was never registered, because the result of TryRemove is not checked.
        /// </summary>
        protected override void ClientCommunicaitionClosed(YKTCommunication communicator)
        {
            if (communicator != null)
            {
                YKTClientHandler clientHandler;
                m_yktClientHandlerDic.TryRemove(communicator, out clientHandler);
                //连接关闭了
                if (ClientDisconnect != null)
                {
                    ClientDisconnect(this, new ConnectStateEventArgs(communicator));
                }
            }
        }

        #region "事件"
        /// <summary>
        /// 接收外部连接的事件
        /// </summary>
        public event EventHandler<ConnectStateEventArgs> ClientConnect;

        /// <summary>
        /// 外部某个接收外部连接断开的事件
        /// </summary>
        public event EventHandler<ConnectStateEventArgs> ClientDisconnect;

        #endregion

        #endregion


        /// <summary>
        /// 遍历所有 m_yktClientHandlerDic 
        /// </summary>
        /// <param name="selectClientHandlerAction">回调，也就是对选中的行，进行什么样的操作</param>
        /// <param name="finalAction">每个行都操作完了之后，最后执行的动作</param>
        public void ForeachMAXInfoClientHandler(Action<YKTClientHandler, Action> selectClientHandlerAction, Action finalAction)
        {
            // When selectClientHandlerAction is null, nothing runs at all, not even finalAction.
            if (selectClientHandlerAction != null)
            {
                List<YKTClientHandler> list;
                // Copies the handler values into a list while holding a lock on the dictionary.
                // The iteration that follows works on this snapshot, so handlers added or removed
                // during it are not visited.
                lock (m_yktClientHandlerDic)
                {
                    list = m_yktClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();
                }

                // Each handler is passed together with an Action continuation. The
                // face-recognition action later in this class shows the pattern: the per-item
                // action calls that continuation when its own work ends. finalAction is handed
                // over together with the list.
                CommFunction.AsynForeachList(list, selectClientHandlerAction, finalAction);
            }
        }




        #region "设备消息处理"

        /// <summary>
        /// Forwards the device and the handler's current state to the notification manager. It is
        /// the single sink for both connect and disconnect events.
        /// </summary>
        void DevServerManager_DeviceState(DeviceEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyDeviceState(e.ServerHandler.Device, e.ServerHandler.State);
        }


        /// <summary>
        /// The door state is always sent to the ordinary notification. The SDK notification, keyed
        /// only by the device identity, is added only when UseSDK is on.
        /// </summary>
        void DevServerManager_DoorState(DeviceEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyDoorState(e.ServerHandler.Device, e.ServerHandler.StateInfo);

            if (SystemSettingConfig.Single.UseSDK)
            {
                YKTNotificationManager.SingleInstance.NotifyDoorStateSDK(e.ServerHandler.Device.Identity, e.ServerHandler.StateInfo);
            }
        }

        /// <summary>
        /// Passes the card-read event arguments to the notification manager without looking at them
        /// or changing them.
        /// </summary>
        void DevServerManager_ReadCardNotify(ReadCardEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyReadCard(e);

            if (SystemSettingConfig.Single.UseSDK)
            {
                YKTNotificationManager.SingleInstance.NotifyReadCard(e);
            }
        }

        /// <summary>
        /// 实时刷卡通知
        /// </summary>
        /// <param name="e"></param>
        void DevServerManager_ActualTimeState(SwingCardEventArgs e)
        {
            // Every path that produces a swipe record ends up here and runs under this lock,
            // including the fingerprint, F398 and F396 handlers, which call this method directly.
            // Reading and updating LastSwingCardInfo therefore happen in order for all sources. A
            // null ActualTimeState is ignored completely.
            lock (LastSwingCardInfo)
            {
                if (e.ActualTimeState != null)
                {
                    //找到实际的门的位置
                    BaseViewNode doorNode = null;
                    // The node of the reporting device itself. It is used only when no door is
                    // found, by the CU5816 path at the end of this method.
                    BaseViewNode getNode = DeviceTree.Single.GetNode(e.ActualTimeState.DeviceGuid);
                    // A controller can own several doors. The door is found by matching the
                    // record's SDID against each child door's Tag.
                    List<IdentityGUID> childListIdentityGUID = e.ServerHandler.Device.Childs.ToList();
                    // A controller's door is the first child whose Door Tag equals the record's
                    // SDID. For example, with child doors tagged 1, 2 and 3 and a record with SDID
                    // 2, the second door is chosen and the loop stops there. Children that have no
                    // node in the device tree are skipped.
                    foreach (IdentityGUID childIdentityGUID in childListIdentityGUID)
                    {
                        BaseViewNode tempNode = DeviceTree.Single.GetNode(childIdentityGUID);
                        if (tempNode != null)
                        {
                            if ((tempNode.ObjectInfo as Door).Tag == e.ActualTimeState.SDID)
                            {
                                doorNode = tempNode;
                                break;
                            }
                        }
                    }

                    // Only records of MonitorType.System fall back to the controller's first child
                    // door when no Tag matches. Any other type with no match gets no door, and the
                    // record goes to FillCU5816SwingRecord.
                    if (e.ActualTimeState.MonitorType == MonitorType.System && doorNode == null && childListIdentityGUID != null && childListIdentityGUID.Count > 0)
                    {
                        BaseViewNode defaultDoorNode = DeviceTree.Single.GetNode(childListIdentityGUID[0]);
                        if (defaultDoorNode != null)
                        {
                            doorNode = defaultDoorNode;
                        }
                    }

                    // Once a door is known, the door's short location and identity are written
                    // both onto the record and onto the event arguments. Later steps, such as the
                    // LED lookup, rely on e.DoorGuid.
                    if (doorNode != null)
                    {
                        e.ActualTimeState.DevLocation = doorNode.LocationEasy;
                        e.ActualTimeState.DoorGuid = doorNode.Identity;
                        e.DoorGuid = doorNode.Identity;

                        // Keeps only the last 190 characters. A 250-character location becomes
                        // Substring(60), which drops the first 60 characters and keeps the end of
                        // the path. The same rule is applied to every location field in this
                        // class.
                        if (e.ActualTimeState.DevLocation.Length > 190)
                        {
                            e.ActualTimeState.DevLocation = e.ActualTimeState.DevLocation.Substring(e.ActualTimeState.DevLocation.Length - 190);
                        }

                        //过滤人员推送卡片
                        if (!string.IsNullOrWhiteSpace(e.ActualTimeState.CardNo) && doorNode.Identity.TypeID != ObjectType.F390CommDoor)
                        {
                            // The person bound to the card and the card itself are looked up
                            // independently. A card that has no bound person still gets its
                            // CardType, and a person whose card is not found still gets the
                            // personnel fields.
                            BaseViewNode getPer = PersonnelTree.Single.GetBindingPersonnel(e.ActualTimeState.CardNo);
                            BaseViewNode getCard = CardHelper.Single.GetCardInfo(e.ActualTimeState.CardNo);
                            if (getPer != null)
                            {
                                Personnel personnel = getPer.ObjectInfo as Personnel;
                                e.ActualTimeState.Name = personnel.Name;
                                e.ActualTimeState.PersonnelID = personnel.ID;
                                e.ActualTimeState.PhoneNumber = personnel.PhoneNumber;
                                e.ActualTimeState.CredentialsNum = personnel.CredentialsNum;
                                e.ActualTimeState.Sex = personnel.Sex;
                                // A repeat is a record with the same door, the same person and the
                                // same creation time as the last one stored for that door. It
                                // returns before the insert and before LastSwingCardInfo is
                                // updated, but after Name and the other personnel fields were
                                // already written onto the event's record.
                                if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && e.ActualTimeState.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                                    e.ActualTimeState.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                                    e.ActualTimeState.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                                {
                                    return;
                                }

                                // NativePlace is filled only when the person's place code is a key
                                // in LocationDic. Otherwise the field keeps whatever value the
                                // record arrived with.
                                if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
                                {
                                    e.ActualTimeState.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
                                }

                                e.ActualTimeState.Nation = LanguageManager.GetString(personnel.Nation);
                                e.ActualTimeState.PerLocation = getPer.Location;
                                if (e.ActualTimeState.PerLocation.Length > 190)
                                {
                                    e.ActualTimeState.PerLocation = e.ActualTimeState.PerLocation.Substring(e.ActualTimeState.PerLocation.Length - 190);
                                }
                            }
                            if (getCard != null)
                            {
                                e.ActualTimeState.CardType = (getCard.ObjectInfo as Card).CardType;
                            }
                        }
                        else
                        {
                            // Without a person lookup, the repeat test compares only the door and
                            // the creation time. Any record at the same door with the same
                            // timestamp as the last one is dropped, whatever its card or person.
                            if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && e.ActualTimeState.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                                    e.ActualTimeState.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                            {
                                return;
                            }
                        }

                        // Everything after the insert runs inside Insert's callback and only when
                        // isOK is true. A failed insert sends no notification, no LED text and no
                        // upload. LastSwingCardInfo, however, is updated right after the Insert
                        // call returns, whatever the outcome of the insert.
                        e.ActualTimeState.Insert((isOK, exception) =>
                        {
                            if (isOK)
                            {
                                //实时状态 临时用 不记录数据库
                                YKTNotificationManager.SingleInstance.NotifyActualTimeState(e.ServerHandler.Device, e.DoorGuid, e.ActualTimeState);

                                if (SystemSettingConfig.Single.UseSDK)
                                {
                                    YKTNotificationManager.SingleInstance.NotifyMonitorState(e.ServerHandler.Device.Identity, e.DoorGuid, e.ActualTimeState);
                                }

                                // The LED texts are built from the filled record, so the name,
                                // card and location filled above appear on the panels.
                                SendBrushCardToLED(e);

                                if (SystemSettingConfig.Single.UseSmartSite)
                                {
                                    // The smart-site upload is sent with two empty strings, and
                                    // its result code is ignored.
                                    SmartSiteHelper.Single.UploadBrushCardRecord(e.ActualTimeState, string.Empty, string.Empty, (resultCode) => { });
                                }

                                // The HCC attendance upload requires all of the following: HCC is
                                // enabled, the person is known (PersonnelID above 0), the record
                                // comes from a device, the door identity is set, and the
                                // credentials number is not blank. Face records built for unknown
                                // people carry PersonnelID 0, so they never reach this upload.
                                if (SystemSettingConfig.Single.UseHCC && e.ActualTimeState.PersonnelID > 0 && e.ActualTimeState.MonitorType == MonitorType.Device && e.ActualTimeState.DoorGuid != IdentityGUID.Empty && !string.IsNullOrWhiteSpace(e.ActualTimeState.CredentialsNum.Trim()))
                                {
                                    Boolean m_CreateData = false;

                                    // Decides by door type which states count as attendance. S7,
                                    // BH and F390 doors qualify only for the listed state values,
                                    // F398 doors qualify for every state, DK402 doors never
                                    // qualify, and any other door type falls through with the flag
                                    // still false.
                                    switch (e.ActualTimeState.DoorGuid.TypeID)
                                    {
                                        case ObjectType.S7Door:
                                            switch ((S7.Struct.StateType)e.ActualTimeState.State)
                                            {
                                                case S7.Struct.StateType.InUserWriteCardToDoor:
                                                case S7.Struct.StateType.InButtonToDoor:
                                                case S7.Struct.StateType.OutButtonToDoor:
                                                case S7.Struct.StateType.InPasswordToDoor:
                                                case S7.Struct.StateType.FaceRecognition:
                                                case S7.Struct.StateType.InIllegalCard:
                                                    m_CreateData = true;
                                                    //向住建委发送考勤
                                                    break;
                                            }
                                            break;
                                        case ObjectType.BHCommDoor:
                                            switch ((ReadCardRecordState)e.ActualTimeState.State)
                                            {
                                                case ReadCardRecordState.PwdOpenDoor:
                                                case ReadCardRecordState.ValidOpenDoor:
                                                case ReadCardRecordState.CardAndPwd:
                                                case ReadCardRecordState.FaceRecognition:
                                                    m_CreateData = true;
                                                    //向住建委发送考勤
                                                    break;
                                            }
                                            break;
                                        case ObjectType.F390CommDoor:
                                            switch ((VerifyMode)e.ActualTimeState.State)
                                            {
                                                //指纹通过
                                                case VerifyMode.LOG_FPVERIFY:
                                                //人脸通过
                                                case VerifyMode.LOG_FACEVERIFY:
                                                //刷卡通过
                                                case VerifyMode.LOG_CARDVERIFY:
                                                //密码通过
                                                case VerifyMode.LOG_PASSVERIFY:
                                                //刷卡+指纹通过
                                                case VerifyMode.LOG_CARDFP_VERIFY:
                                                //指纹+密码通过
                                                case VerifyMode.LOG_FPPASS_VERIFY:
                                                //输入密码+指纹 验证通过
                                                case VerifyMode.LOG_PASSFP_VERIFY:
                                                case VerifyMode.LOG_FACECARDVERIFY:
                                                case VerifyMode.LOG_FACEPASSVERIFY:
                                                    m_CreateData = true;
                                                    //向住建委发送考勤
                                                    break;
                                            }
                                            break;
                                        case ObjectType.F398CommDoor:
                                            m_CreateData = true;
                                            break;
                                        case ObjectType.DK402Door:
                                            break;
                                    }

                                    if (m_CreateData)
                                    {
                                        // The log line is written before the conversion, so it
                                        // appears even when Convert returns null or no HCC service
                                        // is set and nothing is then added.
                                        Log.WriteLog(string.Format("准备上传住建委考勤"), LogLevel.Error);


                                        //设置插入实时数据库s
                                        HCCKQRecord m_HCCKQRecord = HCCHelper.Single.Convert(e.ActualTimeState);

                                        if (m_HCCKQRecord != null && HCCHelper.Single.HCC != null)
                                        {
                                            // Takes the service's empty data set, writes the one
                                            // record as rows into its first table, and submits the
                                            // whole set with AddData.
                                            DataSet m_HCCKQRecordInfo = HCCHelper.Single.HCC.GetIServiceStruct();
                                            HCCKQRecord.ConvertToRows(m_HCCKQRecordInfo.Tables[0], new List<HCCKQRecord>() { m_HCCKQRecord });
                                            HCCHelper.Single.HCC.AddData(m_HCCKQRecordInfo);
                                        }
                                    }
                                }
                            }
                        });


                        // Stores this record as the newest one for the door, replacing any older
                        // entry. The next record for the door is compared against it.
                        if (LastSwingCardInfo.ContainsKey(doorNode.Identity))
                        {
                            LastSwingCardInfo[doorNode.Identity] = e.ActualTimeState;
                        }
                        else
                        {
                            LastSwingCardInfo.Add(doorNode.Identity, e.ActualTimeState);
                        }
                    }
                    else
                    {
                        // The record matched no door and took no System fallback, so it is handled
                        // as a device-level record, using the reporting device's node as its
                        // location.
                        FillCU5816SwingRecord(e, getNode);
                    }
                }
            }

        }

        /// <summary>
        /// Passes the camera and its current state information to the notification manager. It
        /// serves the connect, disconnect and state events alike.
        /// </summary>
        void IPCManager_DeviceState(VideoEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyIPCState(e.VideoHandler.CurrentVideo, e.VideoHandler.StateInfo);
        }

        /// <summary>
        /// Forwards the LED panel and its state to the notification manager without further
        /// processing.
        /// </summary>
        void LEDManager_LEDState(LEDEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyLEDState(e.LEDHandler.CurrentLED, e.LEDHandler.State);
        }

        /// <summary>
        /// Forwards the file name and directory of a finished capture to the notification manager.
        /// </summary>
        void CaptureManager_CaptureNotify(CaptureEventArgs e)
        {
            YKTNotificationManager.SingleInstance.NotifyCapture(e.FileName, e.DirName);
        }


        #endregion

        #region "手指识别消息处理"
        /// <summary>
        /// Turns a fingerprint-device notification into a swipe record. The device must be found in
        /// the tree by serial number and must have a server handler registered under its IP. The
        /// person must be found by machine ID. Nothing happens when any of these lookups fails or
        /// when the device tree is empty.
        /// </summary>
        void F370_390_NotifyManager_NotifyHandler(MonitoringNotifyEventArgs e)
        {
            lock (FingerSwingCardInfoLock)
            {
                if (DeviceTree.Single.AllNodeDic != null && DeviceTree.Single.AllNodeDic.Count > 0)
                {
                    List<F390CommDevice> findSettingList = new List<F390CommDevice>();
                    // The F390 and F370 node groups are each added several times, so one device
                    // can appear more than once in the list. Find returns the first match, so the
                    // repeats do not change which device is chosen.
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F390, out var all1))
                    {
                        findSettingList.AddRange(all1.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F370, out var all2))
                    {
                        findSettingList.AddRange(all2.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F370, out var all3))
                    {
                        findSettingList.AddRange(all3.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F370, out var all4))
                    {
                        findSettingList.AddRange(all4.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F390, out var all5))
                    {
                        findSettingList.AddRange(all5.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F390, out var all6))
                    {
                        findSettingList.AddRange(all6.Values.Select(c => c.ObjectInfo as F390CommDevice).ToList());
                    }
                    // Compares the serial number text with MachineID.ToString(). A MachineID of 12
                    // matches the SerialNumber "12" but not "012".
                    F390CommDevice findSetting = findSettingList.Find(c => c.SerialNumber == e.MachineID.ToString());
                    if (findSetting != null && DeviceServerManager.Single.DeviceServerManagerDic.TryGetValue(findSetting.IP, out var serverHandler))
                    {
                        // The first child of the device is taken as its door, so the device needs
                        // at least one child. Both the door node and the person node must exist
                        // before a record is built.
                        BaseViewNode doorNode = DeviceTree.Single.GetNode(findSetting.Childs.ToList()[0]);//门节点
                        BaseViewNode personnelNode = PersonnelTree.Single.GetNodeMachine(e.PersonnelID);
                        if (doorNode != null && personnelNode != null)
                        {
                            //获取卡
                            List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnelNode.Identity.ID);
                            //创建刷卡实时对象
                            SwingCardInfo swingCardInfo = new SwingCardInfo();
                            // The creation time from the device is what the repeat check compares,
                            // so a device that resends the same event with the same time is
                            // filtered out.
                            swingCardInfo.CreateDateTime = e.CreateTime;
                            swingCardInfo.DeviceGuid = findSetting.Identity;

                            // Stores the VerifyMode as an int. The HCC switch for F390 doors casts
                            // it back to VerifyMode to decide whether it counts as attendance.
                            swingCardInfo.State = (int)e.VerifyMode;
                            swingCardInfo.MonitorType = MonitorType.Device;

                            swingCardInfo.DeviceGuid = findSetting.Identity;
                            swingCardInfo.DoorGuid = doorNode.Identity;
                            // The real-time handler matches this SDID against the Tags of the
                            // device's child doors. The door is therefore found there only when
                            // one of those doors has Tag 1.
                            swingCardInfo.SDID = 1;
                            //F390设置进出方向为未设置的话，通知过来的值是0，但是协议里面未设置转成枚举就是R|OUT 也就是出
                            if (findSetting.AccessSignType == AccessSignType.None)
                            {
                                swingCardInfo.AccessSign = (int)AccessSignType.Out;
                            }
                            else
                            {
                                swingCardInfo.AccessSign = (int)findSetting.AccessSignType;
                            }

                            // The person's first bound card supplies the card number and type. A
                            // person without cards leaves both fields at their defaults.
                            if (cardList != null && cardList.Count > 0)
                            {
                                swingCardInfo.CardNo = cardList[0].CardNo;
                                swingCardInfo.CardType = cardList[0].CardType;
                            }

                            Personnel personnel = personnelNode.ObjectInfo as Personnel;
                            swingCardInfo.Name = personnel.Name;
                            swingCardInfo.PersonnelID = personnel.ID;
                            swingCardInfo.PhoneNumber = personnel.PhoneNumber;
                            swingCardInfo.CredentialsNum = personnel.CredentialsNum;
                            swingCardInfo.Sex = personnel.Sex;

                            // The same repeat test as in the real-time handler, applied here
                            // before NativePlace, Nation and PerLocation are filled. A repeat
                            // costs no further lookups.
                            if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                           swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                           swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                            {
                                return;
                            }

                            if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
                            {
                                swingCardInfo.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
                            }

                            swingCardInfo.Nation = LanguageManager.GetString(personnel.Nation);
                            // Uses the person's full tree location, trimmed to its last 190
                            // characters.
                            swingCardInfo.PerLocation = personnelNode.Location;
                            if (swingCardInfo.PerLocation.Length > 190)
                            {
                                swingCardInfo.PerLocation = swingCardInfo.PerLocation.Substring(swingCardInfo.PerLocation.Length - 190);
                            }

                            // The call is synchronous and happens while FingerSwingCardInfoLock is
                            // held. The real-time handler does the door matching, the insert, the
                            // notifications and the LastSwingCardInfo update for this record.
                            this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, doorNode.Identity, swingCardInfo));
                        }
                    }
                }
            }
        }

        #endregion

        #region "X系列软件检测结果处理"

        /// <summary>
        /// Reads the face record fields straight from the posted key-value data. A missing key, or
        /// a value that double.Parse, int.Parse or bool.Parse cannot read, throws out of this
        /// handler, because nothing here catches it.
        /// </summary>
        private void F398_NotifyMnanager_F398FaceRecordNotify(F398FaceRecordArgs e)
        {
            lock (F398SwingCardInfoLock)
            {
                FaceRecord faceRecord = new FaceRecord();
                faceRecord.personID = e.Data["personID"];
                // ts is stored as a double and later turned back into text for
                // FormatConvertHelper.ConvertDateTime.
                faceRecord.ts = double.Parse(e.Data["ts"]);
                faceRecord.passType = int.Parse(e.Data["passType"]);
                faceRecord.name = e.Data["name"];
                faceRecord.photo = e.Data["photo"];
                faceRecord.visitor = bool.Parse(e.Data["visitor"]);
                faceRecord.code = e.Data["code"];
                faceRecord.idPhoto = e.Data["idPhoto"];

                if (DeviceTree.Single.AllNodeDic != null && DeviceTree.Single.AllNodeDic.Count > 0)
                {
                    List<F398CommDevice> findSettingList = new List<F398CommDevice>();
                    // The F398 group is added three times, so each device appears three times in
                    // the list. Find returns the first device whose IP matches, so the repeats do
                    // not change the result.
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F398, out var all1))
                    {
                        findSettingList.AddRange(all1.Values.Select(c => c.ObjectInfo as F398CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F398, out var all2))
                    {
                        findSettingList.AddRange(all2.Values.Select(c => c.ObjectInfo as F398CommDevice).ToList());
                    }
                    if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F398, out var all3))
                    {
                        findSettingList.AddRange(all3.Values.Select(c => c.ObjectInfo as F398CommDevice).ToList());
                    }

                    // F398 devices are matched by the IP the notification came from, not by a
                    // serial number.
                    F398CommDevice findSetting = findSettingList.Find(c => c.IP == e.IP);

                    if (findSetting != null && DeviceServerManager.Single.DeviceServerManagerDic.TryGetValue(findSetting.IP, out var serverHandler))
                    {
                        BaseViewNode doorNode = DeviceTree.Single.GetNode(findSetting.Childs.ToList()[0]);//门节点
                        // The person is looked up by face ID. Unlike in the fingerprint path, a
                        // missing person still produces a record through the branches below.
                        BaseViewNode personnelNode = PersonnelTree.Single.GetNodeFaceID(faceRecord.personID);
                        // Only the door node is required here.
                        if (doorNode != null)
                        {
                            //创建刷卡实时对象
                            SwingCardInfo swingCardInfo = new SwingCardInfo();
                            byte[] photoArr = null;
                            // A non-blank photo is decoded from Base64 and attached as the capture
                            // image. A string that is not valid Base64 throws a FormatException.
                            if (!string.IsNullOrWhiteSpace(faceRecord.photo))
                            {
                                photoArr = Convert.FromBase64String(faceRecord.photo);
                                swingCardInfo.CapturePhotoBuffer = photoArr;
                            }

                            // An unknown person's name is replaced with "-" before the branch
                            // below reads faceRecord.name.
                            if (personnelNode == null)
                            {
                                //临时人脸识别，没找到不往数据库插入
                                faceRecord.name = "-";
                            }

                            if (personnelNode != null)
                            {
                                //获取卡
                                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnelNode.Identity.ID);

                                // The device timestamp becomes the record time that the repeat
                                // check compares.
                                swingCardInfo.CreateDateTime = FormatConvertHelper.ConvertDateTime(faceRecord.ts.ToString());
                                swingCardInfo.DeviceGuid = findSetting.Identity;

                                // For a known person, State comes from the device's OpenDoorValid
                                // setting and the direction from its AccessSignType, not from the
                                // notification.
                                swingCardInfo.State = (int)findSetting.OpenDoorValid;
                                swingCardInfo.MonitorType = MonitorType.Device;
                                swingCardInfo.AccessSign = (int)findSetting.AccessSignType;

                                swingCardInfo.DeviceGuid = findSetting.Identity;
                                swingCardInfo.DoorGuid = doorNode.Identity;
                                swingCardInfo.SDID = 1;

                                // The person's first bound card supplies the card number and type.
                                if (cardList != null && cardList.Count > 0)
                                {
                                    // The person's first card gives the reported card number.
                                    Card card = cardList.FirstOrDefault();
                                    if (card != null)
                                    {
                                        swingCardInfo.CardNo = card.CardNo;
                                        swingCardInfo.CardType = card.CardType;
                                    }
                                    else
                                    {
                                        swingCardInfo.CardNo = cardList[0].CardNo;
                                        swingCardInfo.CardType = cardList[0].CardType;
                                    }
                                }

                                Personnel personnel = personnelNode.ObjectInfo as Personnel;
                                swingCardInfo.Name = personnel.Name;
                                swingCardInfo.PersonnelID = personnel.ID;
                                swingCardInfo.PhoneNumber = personnel.PhoneNumber;
                                swingCardInfo.CredentialsNum = personnel.CredentialsNum;
                                swingCardInfo.Sex = personnel.Sex;

                                // The same door, person and time as the last record for this door
                                // means a repeat. In that case it returns before the hand-off, and
                                // also before the capture task at the end is queued.
                                if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                              swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                              swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                                {
                                    return;
                                }

                                if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
                                {
                                    swingCardInfo.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
                                }
                                swingCardInfo.Nation = LanguageManager.GetString(personnel.Nation);
                                swingCardInfo.PerLocation = personnelNode.Location;
                                if (swingCardInfo.PerLocation.Length > 190)
                                {
                                    swingCardInfo.PerLocation = swingCardInfo.PerLocation.Substring(swingCardInfo.PerLocation.Length - 190);
                                }

                                // Passes the device identity as the door argument. The real-time
                                // handler replaces e.DoorGuid with the door it finds by SDID when
                                // it finds one.
                                this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, findSetting.Identity, swingCardInfo));
                            }
                            else
                            {
                                //临时人脸识别
                                if (string.IsNullOrWhiteSpace(faceRecord.personID) && faceRecord.passType == 0 &&
                                    string.IsNullOrWhiteSpace(faceRecord.name) && string.IsNullOrWhiteSpace(faceRecord.photo) &&
                                    string.IsNullOrWhiteSpace(faceRecord.code) && !faceRecord.visitor && string.IsNullOrWhiteSpace(faceRecord.idPhoto))
                                {
                                    //陌生人，显示特定内容
                                    swingCardInfo.CreateDateTime = FormatConvertHelper.ConvertDateTime(faceRecord.ts.ToString());
                                    swingCardInfo.DeviceGuid = findSetting.Identity;

                                    // Sets State 5 with MonitorType.Software. The second branch
                                    // sets State 3 with MonitorType.Device. Both carry PersonnelID
                                    // 0, so neither branch feeds the HCC upload.
                                    swingCardInfo.State = 5;
                                    swingCardInfo.MonitorType = MonitorType.Software;
                                    swingCardInfo.AccessSign = (int)findSetting.AccessSignType;

                                    swingCardInfo.DeviceGuid = findSetting.Identity;
                                    swingCardInfo.DoorGuid = doorNode.Identity;
                                    swingCardInfo.SDID = 1;

                                    swingCardInfo.Name = faceRecord.name;
                                    swingCardInfo.PersonnelID = 0;
                                    swingCardInfo.CredentialsNum = faceRecord.code;
                                    // The person location is made of the same localized text
                                    // twice, joined by "/".
                                    swingCardInfo.PerLocation = $"{LanguageManager.GetString(CommKey.Comm_Key2810)}/{LanguageManager.GetString(CommKey.Comm_Key2810)}";

                                    if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                                  swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                                  swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                                    {
                                        return;
                                    }

                                    this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, findSetting.Identity, swingCardInfo));
                                }
                                else
                                {
                                    //非陌生人，显示特定内容
                                    swingCardInfo.CreateDateTime = FormatConvertHelper.ConvertDateTime(faceRecord.ts.ToString());
                                    swingCardInfo.DeviceGuid = findSetting.Identity;

                                    swingCardInfo.State = 3;
                                    swingCardInfo.MonitorType = MonitorType.Device;
                                    swingCardInfo.AccessSign = (int)findSetting.AccessSignType;

                                    swingCardInfo.DeviceGuid = findSetting.Identity;
                                    swingCardInfo.DoorGuid = doorNode.Identity;
                                    swingCardInfo.SDID = 1;

                                    swingCardInfo.Name = faceRecord.name;
                                    swingCardInfo.PersonnelID = 0;
                                    swingCardInfo.CredentialsNum = faceRecord.code;
                                    swingCardInfo.PerLocation = $"{LanguageManager.GetString(CommKey.Comm_Key2810)}/{LanguageManager.GetString(CommKey.Comm_Key2810)}";

                                    if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                                  swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                                  swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                                    {
                                        return;
                                    }

                                    this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, findSetting.Identity, swingCardInfo));
                                }
                            }

                            // Queues a capture for every F398 record that got this far, whether or
                            // not the person is known. Records that were dropped as repeats
                            // returned earlier and queue nothing.
                            CaptureManager.Single.AddCaptureTask(findSetting, swingCardInfo);
                        }
                    }
                }
            }
        }

        #endregion

        #region "F396软件检测结果处理"

        /// <summary>
        /// Deserializes the posted JSON into LogDataInfo. A failed parse, or a log without a time,
        /// ends the handler before any lookup is made.
        /// </summary>
        private void F396_NotifyMnanager_F396FaceRecordNotify(F396FaceRecordArgs e)
        {
            Object parsedLog = Selnetix.Comm.JsonHelper.ToObject(e.Data, typeof(LogDataInfo));

            if (parsedLog == null)
            {
                return;
            }

            LogDataInfo logDataInfo = parsedLog as LogDataInfo;


            if (logDataInfo.time == null)
            {
                return;
            }

            if (DeviceTree.Single.AllNodeDic != null && DeviceTree.Single.AllNodeDic.Count > 0)
            {
                List<F396Device> findSettingList = new List<F396Device>();
                if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F396Device, out var all1))
                {
                    findSettingList.AddRange(all1.Values.Select(c => c.ObjectInfo as F396Device).ToList());
                }
                // F394 devices go into the same List<F396Device>. The compiler accepts this only
                // because F394Device is an F396Device.
                if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.F394Device, out var all2))
                {
                    findSettingList.AddRange(all2.Values.Select(c => c.ObjectInfo as F394Device).ToList());
                }

                F396Device findSetting = findSettingList.Find(c => c.IP == e.IP);

                int userid;

                // A userId that is not an integer drops the whole event, and so does an unknown IP
                // or a device that has no server handler.
                if (findSetting != null && DeviceServerManager.Single.DeviceServerManagerDic.TryGetValue(findSetting.IP, out var serverHandler) && int.TryParse(logDataInfo.userId, out userid))
                {
                    BaseViewNode doorNode = DeviceTree.Single.GetNode(findSetting.Childs.ToList()[0]);//门节点
                    // The person is found by the numeric machine user ID. A null result takes the
                    // unknown-person branch below.
                    BaseViewNode personnelNode = PersonnelTree.Single.GetNodeMachine(userid);

                    if (doorNode != null)
                    {
                        //创建刷卡实时对象
                        SwingCardInfo swingCardInfo = new SwingCardInfo();
                        if (!string.IsNullOrWhiteSpace(logDataInfo.logPhoto))
                        {
                            swingCardInfo.CapturePhotoBuffer = Convert.FromBase64String(logDataInfo.logPhoto);
                        }

                        if (personnelNode != null)
                        {
                            //获取卡
                            List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnelNode.Identity.ID);

                            // The time must be exactly 14 digits: a four-digit year followed by
                            // two digits each for month, day, hour, minute and second. Any other
                            // shape throws a FormatException.
                            swingCardInfo.CreateDateTime = DateTime.ParseExact(logDataInfo.time, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                            swingCardInfo.DeviceGuid = findSetting.Identity;

                            // Only the exact text "IN" maps to 1. Any other value, including null,
                            // maps to 2.
                            swingCardInfo.AccessSign = logDataInfo.inOut == "IN" ? 1 : 2;

                            swingCardInfo.DeviceGuid = findSetting.Identity;
                            swingCardInfo.DoorGuid = doorNode.Identity;
                            // Remote opens are recorded as software events with State 99. Every
                            // other verify result for a known person becomes State 2 from the
                            // device.
                            if (logDataInfo.doorMode == "remote_open")//远程
                            {
                                swingCardInfo.State = 99;
                                swingCardInfo.MonitorType = MonitorType.Software;
                            }
                            else
                            {
                                //这个是不区分结果 只问验证成功还是失败
                                swingCardInfo.State = 2;
                                swingCardInfo.MonitorType = MonitorType.Device;
                            }
                            // The temperature reported with the log is copied onto the record in
                            // both the known-person and the unknown-person branches.
                            swingCardInfo.Temperature = logDataInfo.temperature;
                            swingCardInfo.SDID = 1;

                            if (cardList != null && cardList.Count > 0)
                            {
                                swingCardInfo.CardNo = cardList[0].CardNo;
                                swingCardInfo.CardType = cardList[0].CardType;
                            }

                            Personnel personnel = personnelNode.ObjectInfo as Personnel;
                            swingCardInfo.Name = personnel.Name;
                            swingCardInfo.PersonnelID = personnel.ID;
                            swingCardInfo.PhoneNumber = personnel.PhoneNumber;
                            swingCardInfo.CredentialsNum = personnel.CredentialsNum;
                            swingCardInfo.Sex = personnel.Sex;

                            if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                          swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                          swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                            {
                                return;
                            }

                            if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
                            {
                                swingCardInfo.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
                            }
                            swingCardInfo.Nation = LanguageManager.GetString(personnel.Nation);
                            swingCardInfo.PerLocation = personnelNode.Location;

                            if (swingCardInfo.PerLocation.Length > 190)
                            {
                                swingCardInfo.PerLocation = swingCardInfo.PerLocation.Substring(swingCardInfo.PerLocation.Length - 190);
                            }


                            this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, findSetting.Identity, swingCardInfo));
                        }
                        else
                        {
                            swingCardInfo.CreateDateTime = DateTime.ParseExact(logDataInfo.time, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                            swingCardInfo.DeviceGuid = findSetting.Identity;

                            swingCardInfo.AccessSign = logDataInfo.inOut == "IN" ? 1 : 2;

                            swingCardInfo.DeviceGuid = findSetting.Identity;
                            swingCardInfo.DoorGuid = doorNode.Identity;
                            swingCardInfo.Temperature = logDataInfo.temperature;
                            swingCardInfo.SDID = 1;

                            // An unknown person is recorded with the name "-", PersonnelID 0 and
                            // an empty credentials number, so the HCC upload never applies to this
                            // branch.
                            swingCardInfo.Name = "-";
                            swingCardInfo.PersonnelID = 0;
                            swingCardInfo.CredentialsNum = "";
                            swingCardInfo.PerLocation = $"{LanguageManager.GetString(CommKey.Comm_Key2810)}/{LanguageManager.GetString(CommKey.Comm_Key2810)}";

                            // The remote-open test comes first, so a remote open is recorded as
                            // State 99 even when verifyMode is "UnDefine". Only "UnDefine" without
                            // a remote open becomes an alarm with State 100 and an empty person
                            // location.
                            if (logDataInfo.doorMode == "remote_open")//远程
                            {
                                swingCardInfo.State = 99;
                                swingCardInfo.MonitorType = MonitorType.Software;
                            }
                            else if (logDataInfo.verifyMode == "UnDefine")//原因不明
                            {
                                swingCardInfo.State = 100;
                                swingCardInfo.MonitorType = MonitorType.Alarm;
                                swingCardInfo.PerLocation = string.Empty;
                            }
                            else
                            {
                                swingCardInfo.State = 2;
                                swingCardInfo.MonitorType = MonitorType.Device;
                            }

                            if (LastSwingCardInfo.ContainsKey(doorNode.Identity) && swingCardInfo.DoorGuid == LastSwingCardInfo[doorNode.Identity].DoorGuid &&
                           swingCardInfo.PersonnelID == LastSwingCardInfo[doorNode.Identity].PersonnelID &&
                           swingCardInfo.CreateDateTime == LastSwingCardInfo[doorNode.Identity].CreateDateTime)//如果卡号一样 且创建时间一样 不往后传了
                            {
                                return;
                            }

                            this.DevServerManager_ActualTimeState(new SwingCardEventArgs(serverHandler, findSetting.Identity, swingCardInfo));

                        }
                        // Queues a capture for any F396 record that was not dropped as a repeat,
                        // whether the person is known or not.
                        CaptureManager.Single.AddCaptureTask(findSetting, swingCardInfo);
                    }
                }
            }
        }


        #endregion

        #endregion

        #region "LED处理消息"

        /// <summary>
        /// Sends swipe text to every LED panel whose IncludeDoorList contains the event's DoorGuid
        /// and which has at least one page row with DisplayBrushCardEvent set. With no panels, or
        /// no panel matching, it returns before any text is built.
        /// </summary>
        private void SendBrushCardToLED(SwingCardEventArgs m_SwingCardEventArgs)
        {
            if (LEDManager.LEDManagerDic != null && LEDManager.LEDManagerDic.Count > 0)
            {
                List<LED> ledList = LEDManager.LEDManagerDic.Values.Select(c => c.CurrentLED).ToList();
                if (ledList.Count == 0)
                {
                    return;
                }
                // Matches on m_SwingCardEventArgs.DoorGuid. Callers must set that field, as the
                // real-time handler does after its door lookup and as CreateSwingCardInfo does
                // through the constructor.
                List<LED> sendLedList = ledList.FindAll(c => c.IncludeDoorList.Contains(m_SwingCardEventArgs.DoorGuid) && c.PageList.SelectMany(d=>d.Rows).ToList().Find(e=>e.DisplayBrushCardEvent) != null);
                if (sendLedList.Count == 0)
                {
                    return;
                }

                // These nodes are looked up once and reused by every template below. Either one
                // may be null, in which case its placeholder becomes an empty string.
                BaseViewNode perNode = PersonnelTree.Single.GetNode(m_SwingCardEventArgs.ActualTimeState.PersonnelID);
                BaseViewNode doorNode = DeviceTree.Single.GetNode(m_SwingCardEventArgs.ActualTimeState.DoorGuid);
                Func<string, string> processAction = new Func<string, string>((currentStr) =>
                {
                    // Each placeholder is written as "#" followed by the numeric MaskType value.
                    // For example, if Name is 0, then "#0" in the template becomes the
                    // person's name. Types without a case here are replaced with an empty string.
                    foreach (object enumObject in Enum.GetValues(typeof(MaskType)))
                    {
                        MaskType maskType = (MaskType)enumObject;
                        String processStr = String.Empty;

                        switch (maskType)
                        {
                            case MaskType.Name:
                                processStr = m_SwingCardEventArgs.ActualTimeState.Name;
                                break;
                            case MaskType.CredentialsNum:
                                processStr = m_SwingCardEventArgs.ActualTimeState.CredentialsNum;
                                break;
                            case MaskType.Sex:
                                processStr = LanguageManager.GetString(m_SwingCardEventArgs.ActualTimeState.Sex);
                                break;
                            case MaskType.CardNo:
                                processStr = m_SwingCardEventArgs.ActualTimeState.CardNo;
                                break;
                            case MaskType.Department:
                                if (perNode != null && perNode != null)
                                {
                                    // Uses the name of the organization node that FindParent
                                    // returns above the person, or an empty string when there is
                                    // none.
                                    BaseViewNode organizeNode = perNode.FindParent(ObjectType.Organize, true);
                                    processStr = organizeNode != null ? organizeNode.NodeName : String.Empty;
                                }
                                break;
                            case MaskType.DevLocation:
                                if (doorNode != null && doorNode.Parent != null)
                                {
                                    // Joins the parent and door node names with a dash. A parent
                                    // called "Block A" and a door called "Gate 1" give "Block
                                    // A-Gate 1".
                                    processStr = String.Format("{0}-{1}", doorNode.Parent.NodeName, doorNode.NodeName);
                                }
                                break;
                            case MaskType.CardEvent:
                                processStr = GetStateStr(m_SwingCardEventArgs.ActualTimeState);
                                break;
                        }

                        // string.Replace replaces every occurrence, so a placeholder can appear
                        // several times in one template. Mask types without a case above replace
                        // their placeholder with an empty string and so remove it.
                        currentStr = currentStr.Replace(String.Format("#{0}", (Int32)maskType), processStr);
                    }

                    return currentStr;
                });

                sendLedList.ForEach(c =>
                {
                    // All four templates are processed for each panel, whatever the outcome or
                    // direction of the event. SendText receives all four texts together with the
                    // record.
                    String enterDoorSuccessStr = processAction(c.EnterTheDoorSuccessContent);
                    String leaveDoorSuccessStr = processAction(c.LeaveTheDoorSuccessContent);
                    String enterDoorFailStr = processAction(c.EnterTheDoorFaildContent);
                    String leaveDoorFailStr = processAction(c.LeaveTheDoorFaildContent);

                    LEDHelper.Single.SendText(c, m_SwingCardEventArgs.ActualTimeState, enterDoorSuccessStr, leaveDoorSuccessStr, enterDoorFailStr, leaveDoorFailStr);

                });
            }
        }

        /// <summary>
        /// Turns the numeric State into localized text by casting it to the enum that belongs to
        /// the door type. For BH doors, MonitorType chooses the enum. A null record, an empty door
        /// identity, or any other door type gives an empty string.
        /// </summary>
        private string GetStateStr(SwingCardInfo m_SwingCardInfo)
        {
            String stateStr = string.Empty;
            if (m_SwingCardInfo == null)
            {
                return stateStr;
            }

            if (m_SwingCardInfo.DoorGuid != IdentityGUID.Empty)
            {
                switch (m_SwingCardInfo.DoorGuid.TypeID)
                {
                    case ObjectType.DK402Door:
                        stateStr = LanguageManager.GetString((Selnetix.Mellatro.Struct.StateType)m_SwingCardInfo.State);
                        break;
                    case ObjectType.S7Door:
                        // For an S7 door, a State of 3 is looked up as (S7.Struct.StateType)3. The
                        // cast does not check that 3 is a defined member of the enum.
                        stateStr = LanguageManager.GetString((S7.Struct.StateType)m_SwingCardInfo.State);
                        break;
                    case ObjectType.BHCommDoor:
                        switch(m_SwingCardInfo.MonitorType)
                        {
                            case MonitorType.Device:
                                stateStr = LanguageManager.GetString((ReadCardRecordState)m_SwingCardInfo.State);
                                break;
                            case MonitorType.Alarm:
                                stateStr = LanguageManager.GetString((RecordAlarmFormatType)m_SwingCardInfo.State);
                                break;
                            case MonitorType.Software:
                                stateStr = LanguageManager.GetString((SoftwareOperatorRecordType)m_SwingCardInfo.State);
                                break;
                            case MonitorType.System:
                                stateStr = LanguageManager.GetString((RecordSystemFormatType)m_SwingCardInfo.State);
                                break;
                            case MonitorType.DoorSensor:
                                stateStr = LanguageManager.GetString((RecordDoorSensorType)m_SwingCardInfo.State);
                                break;
                            case MonitorType.OutDoorSwitch:
                                stateStr = LanguageManager.GetString((RecordGoOutDoorSwitchType)m_SwingCardInfo.State);
                                break;
                        }
                        break;
                }
            }

            return stateStr;

        }

        #endregion


        #region "私有方法"

        /// <summary>
        /// 填充CU5816刷卡事件
        /// </summary>
        /// <param name="e"></param>
        /// <param name="devNode"></param>
        private void FillCU5816SwingRecord(SwingCardEventArgs e, BaseViewNode devNode)
        {
            // Handles records that matched no door. It acts only for CU5816A devices and returns
            // for any other type, so those records are neither inserted nor shown.
            if (e.ActualTimeState == null || devNode == null)
            {
                return;
            }

            if ((int)e.ActualTimeState.DeviceGuid.TypeID != (int)ObjectType.CU5816A)
            {
                return;
            }

            // With no door, the device node supplies the short location, trimmed to its last 190
            // characters.
            e.ActualTimeState.DevLocation = devNode.LocationEasy;
            if (e.ActualTimeState.DevLocation.Length > 190)
            {
                e.ActualTimeState.DevLocation = e.ActualTimeState.DevLocation.Substring(e.ActualTimeState.DevLocation.Length - 190);
            }

            //过滤人员推送卡片
            if (!string.IsNullOrWhiteSpace(e.ActualTimeState.CardNo))
            {
                BaseViewNode getPer = PersonnelTree.Single.GetBindingPersonnel(e.ActualTimeState.CardNo);
                BaseViewNode getCard = CardHelper.Single.GetCardInfo(e.ActualTimeState.CardNo);
                if (getPer != null)
                {
                    Personnel personnel = getPer.ObjectInfo as Personnel;
                    e.ActualTimeState.Name = personnel.Name;
                    e.ActualTimeState.PersonnelID = personnel.ID;
                    e.ActualTimeState.PhoneNumber = personnel.PhoneNumber;
                    e.ActualTimeState.CredentialsNum = personnel.CredentialsNum;
                    e.ActualTimeState.Sex = personnel.Sex;
                    if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
                    {
                        e.ActualTimeState.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
                    }
                    e.ActualTimeState.Nation = LanguageManager.GetString(personnel.Nation);
                    e.ActualTimeState.PerLocation = getPer.Location;
                    if (e.ActualTimeState.PerLocation.Length > 190)
                    {
                        e.ActualTimeState.PerLocation = e.ActualTimeState.PerLocation.Substring(e.ActualTimeState.PerLocation.Length - 190);
                    }
                }
                if (getCard != null)
                {
                    e.ActualTimeState.CardType = (getCard.ObjectInfo as Card).CardType;
                }
            }

            // Only the notifications and the LED text follow a successful insert here. There is no
            // smart-site or HCC upload on this path.
            e.ActualTimeState.Insert((isOK, exception) =>
            {
                if (isOK)
                {
                    //实时状态 临时用 不记录数据库
                    YKTNotificationManager.SingleInstance.NotifyActualTimeState(e.ServerHandler.Device, e.DoorGuid, e.ActualTimeState);

                    if (SystemSettingConfig.Single.UseSDK)
                    {
                        YKTNotificationManager.SingleInstance.NotifyMonitorState(e.ServerHandler.Device.Identity, e.DoorGuid, e.ActualTimeState);
                    }

                    SendBrushCardToLED(e);
                }
            });

        }

        /// <summary>
        /// 开启心跳机制
        /// </summary>
        private void StartKeepAliveTimer()
        {
            // Stops and disposes any existing timer first, so each call leaves exactly one running
            // timer. The interval is 60000 ms, which is one minute.
            StopKeepAliveTimer();
            m_keepAliveTimer = new System.Timers.Timer();
            m_keepAliveTimer.Interval = 60000;
            m_keepAliveTimer.Elapsed += m_keepAliveTimer_Elapsed;
            m_keepAliveTimer.Start();
        }

        /// <summary>
        /// Stops the timer on entry and starts a new one in finally, so keep-alive rounds never
        /// overlap. Each round begins one minute after the previous round ended. If a round takes 5
        /// seconds, rounds start about 65 seconds apart.
        /// </summary>
        void m_keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //定时器就走嘛，有警报过来不停下定时器，所以会发生警报中的同时，心跳的就来了，导致两张包同时发到某个地方，导致前面的发送没到，后面发了导致数据不一样抛异常
            //所以此处进去就停总定时器，离开的时候再开启
            StopKeepAliveTimer();
            try
            {
                //喊话
                List<YKTClientHandler> clientHandlerList = m_yktClientHandlerDic.Select(keyValuePair => keyValuePair.Value).ToList();
                if (clientHandlerList != null && clientHandlerList.Count > 0)
                {
                    foreach (YKTClientHandler clientHandler in clientHandlerList)
                    {
                        // The try block surrounds the whole loop, so an exception from one handler
                        // skips the remaining handlers for this round. The exception is logged and
                        // the timer is restarted.
                        clientHandler.KeepAlive();
                    }
                }
            }
            catch (Exception ex)
            {
                //没必要提示
                Log.WriteLog(string.Format("心跳包失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                StartKeepAliveTimer();
            }
        }

        /// <summary>
        /// 停止心跳机制
        /// </summary>
        private void StopKeepAliveTimer()
        {
            // Copies the field into a local variable and clears it before stopping and disposing
            // the timer. A second call then finds null and does nothing.
            System.Timers.Timer temp;
            if ((temp = m_keepAliveTimer) != null)
            {
                m_keepAliveTimer = null;
                temp.Elapsed -= m_keepAliveTimer_Elapsed;
                temp.Stop();
                temp.Dispose();
            }
        }

        #region "人脸识别消息处理"
        /// <summary>
        /// 接收人脸识别处理，做进出口识别+身份识别开启证件验证使用，这里会判断两次，一次是识别到是不是在人员里面，二次是识别到了有没有证件
        /// </summary>
        /// <param name="e"></param>
        private void Single_FaceRecognitionNotify(BaseFaceHandler.FaceRecognitionArgs e)
        {
            // Any exception is caught at the end of this method and only logged, so a failing
            // recognition does not propagate to whatever raised the event.
            try
            {
                //获取摄像头对应的门
                BaseViewNode getDoorNode = DeviceTree.Single.GetNode(e.FaceInfo.Video.Parent);

                // Drops any recognition that arrives within OPENDOOR_INTERVAL (1000 ms) of the
                // last face-triggered open at this door. If the last open was at time t, a
                // recognition at t+0.8 s returns here and one at t+1.2 s goes on.
                if (LastOpenDoorDic.ContainsKey(e.FaceInfo.Video.Parent))
                {
                    //小于1秒的，不响应，如果用户过了第一关，过了2秒，会再次响应第二关再开门一次，体验不好当遇到1秒内，直接干掉
                    bool lessThanrOpenDoorInterval = (DateTime.Now - LastOpenDoorDic[e.FaceInfo.Video.Parent].Item1).TotalMilliseconds <= OPENDOOR_INTERVAL;
                    if (lessThanrOpenDoorInterval)
                    {
                        return;
                    }
                }

                //所有的权限
                if (PersonnelTree.Single.AllNodeDic != null && PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out var all))
                {
                    //找到所有的人员
                    var findPersonnelList = all.Values.Select(c => c.ObjectInfo).Cast<Personnel>().ToList().FindAll(d => e.FaceInfo.FaceIDList.ContainsKey(d.FaceID));

                    // The face detection notification is sent before any permission check,
                    // including when no person matched.
                    YKTNotificationManager.SingleInstance.NotifyFaceDetectionState(e.FaceInfo);

                    //统一处理方式
                    Action<Personnel, Action> excuteAction = new Action<Personnel, Action >((findPersonnel, callback) =>
                    {
                        // Only people with UseFaceRecognition set cause any action. Everyone else
                        // just calls the continuation.
                        if (findPersonnel.UseFaceRecognition)//判断专用配置
                        {
                            // The open time is stored before any door command is sent, so the
                            // one-second throttle applies even when the remote open below fails.
                            if (!LastOpenDoorDic.ContainsKey(e.FaceInfo.Video.Parent))
                            {
                                LastOpenDoorDic.Add(e.FaceInfo.Video.Parent, new Tuple<DateTime, Personnel>(DateTime.Now, findPersonnel));
                            }
                            else
                            {
                                LastOpenDoorDic[e.FaceInfo.Video.Parent] = new Tuple<DateTime, Personnel>(DateTime.Now, findPersonnel);
                            }

                            // A person not yet in the camera's FacePersonnelIDList gets a record
                            // with state 254 and no remote command. A person already in the list
                            // goes through the remote-open path, which records state 255 when it
                            // succeeds.
                            if (!e.FaceInfo.Video.FacePersonnelIDList.Contains(findPersonnel.ID))
                            {
                                //如果这个人没有开过门，由设备服务器开门
                                CreateSwingCardInfo(e.FaceInfo.Video, getDoorNode.Parent.ObjectInfo as Device, getDoorNode, findPersonnel, 254);
                                callback();
                            }
                            else//如果已经开过门，继续远程开门
                            {
                                if (getDoorNode != null && getDoorNode.Parent != null)
                                {
                                    Object getDevice = getDoorNode.Parent.ObjectInfo;
                                    if (getDevice is MJNetDevice mJNetDevice)
                                    {
                                        // Network controllers are found by IP. MJNetDevice
                                        // handlers are recorded directly, while DK402 and S7
                                        // handlers first send their open command. On the network
                                        // DK402 and S7 paths, the continuation is called only when
                                        // the command succeeds.
                                        if (DevServerManager.DeviceServerManagerDic.TryGetValue(mJNetDevice.IP, out var serverHandler))
                                        {
                                            switch (serverHandler.DeviceType)
                                            {
                                                case ObjectType.MJNetDevice:
                                                    CreateSwingCardInfo(e.FaceInfo.Video, mJNetDevice, getDoorNode, findPersonnel, 255);
                                                    callback();
                                                    break;
                                                case ObjectType.DK402:
                                                    DK402ServerHandler dk402Handler = serverHandler as DK402ServerHandler;
                                                    DevBaseInfo dk402TagInfo = new DevBaseInfo();
                                                    // The DK402 command is aimed at the door through its
                                                    // Tag, sent as the SDID.
                                                    dk402TagInfo.SDID = (getDoorNode.ObjectInfo as Door).Tag;
                                                    dk402Handler.Msg0x00040226Handler(dk402TagInfo, (resultCode, devInfo) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsError(resultCode))
                                                        {
                                                            Log.WriteLog("远程开门失败 型号：DK网络系列 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                                        }
                                                        else
                                                        {
                                                            CreateSwingCardInfo(e.FaceInfo.Video, mJNetDevice, getDoorNode, findPersonnel, 255);
                                                            callback();
                                                        }

                                                    });
                                                    break;
                                                case ObjectType.S7:
                                                    OS_S7ServerHandler S7Handler = serverHandler as OS_S7ServerHandler;
                                                    S7Handler.Msg0x00000074Handler(null, (resultCode) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsError(resultCode))
                                                        {
                                                            Log.WriteLog("远程开门失败 型号：S7系列 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                                        }
                                                        else
                                                        {
                                                            CreateSwingCardInfo(e.FaceInfo.Video, mJNetDevice, getDoorNode, findPersonnel, 255);
                                                            callback();
                                                        }
                                                    });
                                                    break;
                                                default:
                                                    callback();
                                                    break;
                                            }

                                        }
                                        else
                                        {
                                            callback();
                                        }
                                    }
                                    else if (getDevice is MJSerialPortDevice mJSerialPortDevice)
                                    {
                                        // Serial controllers are found by COM port and then by
                                        // address, and both keys must exist. The serial DK402 path
                                        // calls the continuation whether or not the open succeeds.
                                        if (DevServerManager.SerialDeviceServerManagerDic.ContainsKey(mJSerialPortDevice.COM) && DevServerManager.SerialDeviceServerManagerDic[mJSerialPortDevice.COM].ContainsKey(mJSerialPortDevice.Address))
                                        {
                                            BaseDeviceServerHandler serverHandler = DevServerManager.SerialDeviceServerManagerDic[mJSerialPortDevice.COM][mJSerialPortDevice.Address];
                                            switch (serverHandler.DeviceType)
                                            {
                                                case ObjectType.DK402:
                                                    SP_DK402ServerHandler dk402Handler = serverHandler as SP_DK402ServerHandler;
                                                    DevBaseInfo dk402TagInfo = new DevBaseInfo();
                                                    dk402TagInfo.SDID = (getDoorNode.ObjectInfo as Door).Tag;
                                                    dk402Handler.Msg0x00040226Handler(dk402TagInfo, (resultCode, devInfo) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsError(resultCode))
                                                        {
                                                            Log.WriteLog("远程开门失败 型号：DK串口系列 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                                        }
                                                        else
                                                        {
                                                            CreateSwingCardInfo(e.FaceInfo.Video, mJSerialPortDevice, getDoorNode, findPersonnel, 255);
                                                        }
                                                        callback();
                                                    });
                                                    break;
                                                default:
                                                    callback();
                                                    break;
                                            }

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
                                else
                                {
                                    callback();
                                }
                            }
                        }
                        else
                        {
                            callback();
                        }
                    });


                    // With UseFaceFWS off, every matched person is processed through
                    // AsynForeachList. With it on, exactly one match is required. Zero matches or
                    // two or more write the log line and open nothing, so two people recognized
                    // together open nothing.
                    if (!SystemSettingConfig.Single.UseFaceFWS)
                    {
                        CommFunction.AsynForeachList(findPersonnelList, excuteAction, () => { });
                    }
                    else
                    {
                        if (findPersonnelList.Count == 1)
                        {
                            excuteAction(findPersonnelList[0], ()=> { });
                        }
                        else
                        {
                            Log.WriteLog($"开启了防尾随 识别到多个人，不允许开门，摄像头：{e.FaceInfo.Video.Name}", LogLevel.Error);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog($"接收人脸识别通知异常 原因：{ex.Message}", LogLevel.Error);
            }
        }

        /// <summary>
        /// 创造刷卡事件
        /// </summary>
        private void CreateSwingCardInfo(Video video, Device devObj, BaseViewNode doorNode, Personnel personnel, int state = 255)
        {
            List<Card> Cardlist = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            SwingCardInfo swingCardInfo = null;

            // The record is built from the camera, the door and the person rather than from a
            // device report, so it has no card number.
            swingCardInfo = new SwingCardInfo();
            swingCardInfo.State = state;

            //device
            swingCardInfo.CreateDateTime = DateTime.Now;
            swingCardInfo.DeviceGuid = devObj.Identity;
            swingCardInfo.DoorGuid = doorNode.Identity;
            swingCardInfo.MonitorType = MonitorType.Device;
            // SDID is the door's Tag, the same value that the real-time handler would match
            // against.
            swingCardInfo.SDID = (doorNode.ObjectInfo as Door).Tag;

            //Personel
            swingCardInfo.Name = personnel.Name;
            swingCardInfo.PersonnelID = personnel.ID;
            swingCardInfo.PhoneNumber = personnel.PhoneNumber;
            swingCardInfo.CredentialsNum = personnel.CredentialsNum;
            swingCardInfo.Sex = personnel.Sex;
            swingCardInfo.Nation = LanguageManager.GetString(personnel.Nation);

            //算进出
            swingCardInfo.AccessSign = video.Mode == VideoDoorMode.EnterTheDoor ? 1 : 2;

            BaseViewNode node = PersonnelTree.Single.GetNode(personnel.Identity);
            if (LocationManager.Single.LocationDic.ContainsKey(personnel.NativePlace))
            {
                swingCardInfo.NativePlace = LocationManager.Single.LocationDic[personnel.NativePlace].Name;
            }
            // PerLocation is set only when the person's node is found, then trimmed to its last
            // 190 characters.
            if (node != null)
            {
                swingCardInfo.PerLocation = node.Location;
            }
            if (swingCardInfo.PerLocation.Length > 190)
            {
                swingCardInfo.PerLocation = swingCardInfo.PerLocation.Substring(swingCardInfo.PerLocation.Length - 190);
            }

            // Uses the door's full Location rather than LocationEasy, trimmed to its last 190
            // characters.
            swingCardInfo.DevLocation = doorNode.Location;
            if (swingCardInfo.DevLocation.Length > 190)
            {
                swingCardInfo.DevLocation = swingCardInfo.DevLocation.Substring(swingCardInfo.DevLocation.Length - 190);
            }

            // Inserts the record directly, without the repeat check and without updating
            // LastSwingCardInfo. Notifications and LED text follow only a successful insert.
            swingCardInfo.Insert((isOK, exception) =>
            {
                if (isOK)
                {
                    YKTNotificationManager.SingleInstance.NotifyActualTimeState(devObj, doorNode.Identity, swingCardInfo);
                    if (SystemSettingConfig.Single.UseSDK)
                    {
                        YKTNotificationManager.SingleInstance.NotifyMonitorState(devObj.Identity, doorNode.Identity, swingCardInfo);
                    }

                    // The event arguments are built without a server handler. SendBrushCardToLED
                    // reads only DoorGuid and ActualTimeState from them.
                    SwingCardEventArgs m_SwingCardEventArgs = new SwingCardEventArgs(null, doorNode.Identity, swingCardInfo);
                    SendBrushCardToLED(m_SwingCardEventArgs);
                }
            });
        }
        #endregion

        #region "内部类"

        /// <summary>
        /// 外部喊话的连接的状态改变参数
        /// </summary>
        public class ConnectStateEventArgs : EventArgs
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="comm">连接</param>
            public ConnectStateEventArgs(YKTCommunication comm)
            {
                // Stores the communicator whose connection opened or closed. Subscribers to
                // ClientConnect and ClientDisconnect read it through Comm.
                Comm = comm;
            }

            /// <summary>
            /// 连接
            /// </summary>
            public YKTCommunication Comm { get; set; }
        }

        #endregion
        #endregion
    }
}
