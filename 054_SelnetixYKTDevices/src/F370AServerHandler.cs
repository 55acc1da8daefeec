/*
 * Drives one networked access-control terminal through F392SDK native calls. Each command handler
 * inherited from the base class is mapped onto SDK calls made with the session handle kept in
 * AnHandleIndex. Connect opens that handle on a background task and starts the keep-alive timer.
 * OnKeepAlive then probes the device with a ping and a clock read, and marks it offline when a
 * probe fails. Most commands check IsConnect and answer DeviceOffline otherwise. They run their
 * SDK calls between Msg0x00000001Handler and Msg0x00000002Handler, which disable and re-enable the
 * device and hold IsBusy so the keep-alive skips its probe meanwhile.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Selnetix.F370_390.SDK;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// The class declares only the connect guard and two layout constants. AnHandleIndex,
    /// StateInfo, IsBusy, Device, MachineNum, ServerPort and the keep-alive timer calls are
    /// inherited, so every override here reads and writes that shared state. When a command is
    /// added, it has to follow the same pattern: check IsConnect, open the bracket, call the SDK
    /// with AnHandleIndex, close the bracket, then report.
    /// </summary>
    public class F370AServerHandler : F390ServerHandler
    {
        /// <summary>
        /// Byte size of the marshalled TIME_ZONE struct: two 4-byte ints plus six 4-byte TIME_SLOT
        /// entries, 4 + 4 + 6 × 4 = 32. It is written into TIME_ZONE.Size and also sizes the
        /// request buffer in Msg0x00000017Handler. It must change together with the struct layout,
        /// or the serialised request and the parse offsets drift apart.
        /// </summary>
        protected const int SIZE_TIME_ZONE_STRUCT = 32;
        /// <summary>
        /// Number of slots that TIME_ZONE.Init allocates. It has to agree with SizeConst = 6 on
        /// TIME_ZONE.TimeSlots and with the 32-byte size above, since all three describe the same
        /// fixed layout.
        /// </summary>
        public const int TIME_SLOT_COUNT = 6;
        //占用标记
        private bool isConnectBusy = false;

        #region 构造方法

        /// <summary>
        /// Keeps no state of its own. The device object goes straight to the base class, and
        /// isConnectBusy starts false, so the first Connect call is always accepted.
        /// </summary>
        public F370AServerHandler(MJNetDevice device)
            : base(device)
        {
        }

        #endregion

        #region 接口公共方法实现

        /// <summary>
        /// Derived only from StateInfo.State. A valid handle with an Offline state still counts as
        /// not connected, and every handler then answers DeviceOffline.
        /// </summary>
        public override bool IsConnect
        {
            get
            {
                return StateInfo.State == DeviceState.Online;
            }
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        public override void Connect(Action<bool> resultAction = null)
        {
            // Device is taken as an MJNetDevice for its IP. If it is any other type, deviceSetting
            // is null and the first IP lookup below throws NullReferenceException, inside the task
            // or in the busy and catch branches.
            MJNetDevice deviceSetting = Device as MJNetDevice;
            // Guards against overlapping connects. While one attempt is pending, a second call is
            // not queued; it is answered with false in the else branch below.
            if (false == isConnectBusy)
            {
                isConnectBusy = true;
                try
                {
                    // The SDK connect runs on a thread-pool task, so Connect returns at once.
                    // resultAction, the connect events and the keep-alive start all happen on that
                    // worker thread. The catch below only sees failures raised while scheduling
                    // the task; an exception thrown inside the lambda is kept by the Task object
                    // and never reaches it.
                    Task.Factory.StartNew(() =>
                    {
                        // A positive handle from an earlier connect is reused without calling
                        // FK_ConnectNet again. The rest of the task then marks the device online
                        // again and restarts the keep-alive, which is how a repeated Connect on a
                        // live session behaves.
                        if (AnHandleIndex <= 0)
                        {
                            Log.WriteLog($"正在连接F371 IP：{deviceSetting.IP}", LogLevel.Debug);

                            int nOverTime = 1261;

                            // The returned value is stored as the session handle for every later
                            // F392SDK call. Any value of 0 or below means the connect failed.
                            AnHandleIndex = F392SDK.FK_ConnectNet((int)MachineNum, deviceSetting.IP, ServerPort, 3000, 0, 0, nOverTime);

                        }

                        // Success is judged by the handle alone, whether it came from this call or
                        // was already set. State goes to Online before OnDeviceConnect fires, so
                        // handlers of that event already see IsConnect as true and can issue
                        // commands.
                        if (0 < AnHandleIndex)
                        {
                            StateInfo.State = DeviceState.Online;
                            OnDeviceConnect(new DeviceEventArgs(this));

                            //心跳包
                            StartKeepAliveTime();
                        }
                        else
                        {
                            // On failure StateInfo is left untouched. Only the disconnect event
                            // reports the outcome, and no keep-alive is started, so nothing
                            // retries until Connect is called again.
                            OnDeviceDisConnect(new DeviceEventArgs(this));
                        }

                        // The callback receives the same positive-handle test. For example, a
                        // handle of 3 gives true, while 0 or the -2 written by OnKeepAlive gives
                        // false.
                        if (null != resultAction)
                        {
                            resultAction(0 < AnHandleIndex);
                        }

                        // The guard is cleared last, after the callback. A Connect issued from
                        // inside resultAction therefore still finds the guard set and is refused
                        // as busy.
                        isConnectBusy = false;
                    });
                }
                catch(Exception ex)
                {
                    // Reached only when starting the task fails. The guard is reset so later
                    // Connect calls are accepted, and the callback reports the positive-handle
                    // test on whatever handle is currently stored.
                    isConnectBusy = false;

                    Log.WriteLog($"连接F370~390设备异常 IP:{deviceSetting.IP} 端口：{ServerPort} 原因：{ex.Message}");

                    if (null != resultAction)
                    {
                        resultAction(0 < AnHandleIndex);
                    }
                }
            }
            else
            {
                // Busy branch: the caller gets false immediately. The pending attempt may still
                // succeed and raise OnDeviceConnect later on its worker thread.
                Log.WriteLog($"连接F371繁忙 IP:{deviceSetting.IP}");
                if (null != resultAction)
                {
                    resultAction(false);
                }
            }
        }

        /// <summary>
        /// 断开设备连接
        /// </summary>
        public override void DisConnect(Action<bool> resultAction = null)
        {
        }

        /// <summary>
        /// 关闭设备连接
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// One keep-alive tick. The timer is stopped first so a slow probe cannot overlap the next
        /// tick, and each branch decides whether to restart it. A successful probe, a busy device,
        /// a disconnected device or an exception restart it. A failed ping, a DeviceOffline answer
        /// from the clock read, or any other failing clock-read code leave it stopped until
        /// something such as Connect starts it again.
        /// </summary>
        protected override void OnKeepAlive()
        {
            //t终止
            StopKeepAliveTime();
            try
            {
                // Probing happens only while StateInfo says Online. A device already marked
                // offline just keeps the timer ticking, without any reconnect attempt from this
                // method.
                if (IsConnect)
                {
                    // A command bracketed by Msg0x00000001Handler holds IsBusy. The probe is then
                    // skipped rather than interleaving a clock read with that command's SDK calls,
                    // and the timer is simply restarted for the next tick.
                    if (false == IsBusy)
                    {
                        // Same MJNetDevice cast as in Connect. The ping must succeed before the
                        // device clock is read through Msg0x00000003Handler, whose callback runs
                        // synchronously inside this call and therefore inside the surrounding try.
                        MJNetDevice dSettingObj = Device as MJNetDevice;
                        //先检测设备是否存活
                        if (NetHelper.Ping(dSettingObj.IP))
                        {
                            //发送获取系统时间的指令，如果返回失败，则表示设备已经离线了
                            Msg0x00000003Handler((dtmpValue, result) =>
                            {
                                // A readable clock counts as proof that the device is alive.
                                // StateInfo is replaced by a new object carrying only the Online
                                // state, so any other value the old object held is dropped.
                                // OnDoorState is raised on every successful tick, and the timer
                                // restarts.
                                if (YKTResultCodeHelper.IsOK(result))
                                {
                                    CheckValidTime(dtmpValue);
                                    //设备正常
                                    StateInfo = new DeviceStateInfo()
                                    {
                                        State = DeviceState.Online,
                                    };
                                    OnDoorState(new DeviceEventArgs(this));

                                    //重新开启心跳包
                                    StartKeepAliveTime();
                                }
                                else if (YKTResultCode.DeviceOffline == result)//网络异常，表示长时间没操作则需要断开网络
                                {
                                    // The clock read mapped to DeviceOffline. The state goes to
                                    // Offline, the session is closed through FK_DisConnect, and
                                    // the device is reported disconnected without restarting the
                                    // timer.
                                    if (null != StateInfo)
                                    {
                                        StateInfo.State = DeviceState.Offline;
                                    }
                                    //断开网络
                                    F392SDK.FK_DisConnect(AnHandleIndex);
                                    // Only a positive handle is overwritten with -2. Connect skips
                                    // FK_ConnectNet only when the handle is positive, so any value
                                    // of 0 or below makes the next Connect open a fresh session.
                                    if (0 < AnHandleIndex)
                                    {
                                        AnHandleIndex = -2;
                                    }

                                    OnDeviceDisConnect(new DeviceEventArgs(this));
                                }
                            });
                        }
                        else//如果ping失败，则表示设备已经离线了
                        {
                            // A ping failure marks the device offline but keeps the handle and
                            // does not call FK_DisConnect. A later Connect therefore reuses that
                            // handle instead of opening a new session.
                            if (null != StateInfo)
                            {
                                StateInfo.State = DeviceState.Offline;
                            }
                            OnDeviceDisConnect(new DeviceEventArgs(this));
                        }
                    }
                    else
                    {
                        //重新开启心跳包
                        StartKeepAliveTime();
                    }
                }
                else
                {
                    // Not-connected branch: the state is forced to Offline again and the timer is
                    // restarted. Ticks therefore keep running while the device is down, each one
                    // only repeating this step.
                    try
                    {
                        //若发送异常，则表示设备已经离线
                        if (!IsConnect && null != StateInfo)
                        {
                            StateInfo.State = DeviceState.Offline;
                        }

                        //重新开启心跳包
                        StartKeepAliveTime();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog($"设备名称：{Device.Name} 心跳包重连异常 原因:{ex.Message}");
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the ping, the clock read or the event handlers raised inside
                // the probe lands here. It is logged and the timer restarted, so one failing tick
                // does not end the keep-alive.
                Log.WriteLog($"设备型号：{DeviceType.ToString()} 心跳包接收异常 原因:{ex.Message}");

                //重新开启心跳包
                StartKeepAliveTime();
            }
        }

        #region 基本功能
        /// <summary>
        /// Opens a command bracket. IsBusy is set first, even when the device is not connected, and
        /// then FK_EnableDevice with 0 is sent. Every bracket needs a matching Msg0x00000002Handler
        /// to clear IsBusy; until then OnKeepAlive skips its probe on every tick.
        /// </summary>
        public override void Msg0x00000001Handler()
        {
            IsBusy = true;
            if (IsConnect)
            {
                F392SDK.FK_EnableDevice(AnHandleIndex, 0);
            }
        }

        /// <summary>
        /// Closes the bracket. FK_EnableDevice with 1 goes out only while connected, but IsBusy is
        /// cleared in either case, so a device that dropped mid-command still releases the
        /// keep-alive.
        /// </summary>
        public override void Msg0x00000002Handler()
        {
            if (IsConnect)
            {
                F392SDK.FK_EnableDevice(AnHandleIndex, 1);
            }
            IsBusy = false;
        }

        /// <summary>
        /// 获取设备时间
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000003Handler(Action<DateTime, YKTResultCode> resultAction)
        {
            // Reads the clock without the disable/enable bracket, which lets OnKeepAlive use it as
            // a probe while IsBusy is false. The SDK's numeric result is cast to ErrorCode and
            // mapped through ToYKTResultCode before the callback, which runs synchronously.
            if (IsConnect)
            {
                System.DateTime machineTime = System.DateTime.MinValue;
                int result = 0;
                result = F392SDK.FK_GetDeviceTime(AnHandleIndex, ref machineTime);

                resultAction(machineTime, ((ErrorCode)result).ToYKTResultCode());
            }
            else
            {
                resultAction(DateTime.MinValue, YKTResultCode.DeviceOffline);
            }

        }

        /// <summary>
        /// 设置设备时间
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000004Handler(DateTime dTime, Action<YKTResultCode> resultAction)
        {
            // Unlike the read, setting the clock is bracketed. The SDK result is captured before
            // Msg0x00000002Handler runs, and the callback fires only after the device has been
            // re-enabled.
            if (IsConnect)
            {
                Msg0x00000001Handler();
                int result = F392SDK.FK_SetDeviceTime(AnHandleIndex, dTime);
                Msg0x00000002Handler();
                resultAction(((ErrorCode)result).ToYKTResultCode());
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }

        }

        /// <summary>
        /// 获取设备闹钟
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000005Handler(Action<YKTResultCode, byte[]> resultAction)
        {
            // The 72-byte buffer is allocated up front and handed back on every path. Callers get
            // a zero-filled buffer when offline and whatever the SDK left in it when the read
            // fails; only the result code tells these cases apart.
            byte[] buffer = new byte[72];
            if (IsConnect)
            {
                int count = 0;
                Msg0x00000001Handler();
                //调用接口
                int result = F392SDK.FK_GetBellTime(AnHandleIndex, ref count, buffer);
                //错误
                if ((ErrorCode)result != ErrorCode.OK)
                {
                    Log.WriteLog($"下载闹钟失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                }
                Msg0x00000002Handler();

                resultAction(((ErrorCode)result).ToYKTResultCode(), buffer);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, buffer);
            }
        }

        /// <summary>
        /// 设置设备闹钟
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000006Handler(byte[] buffer, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The SDK is always told 24 entries, whatever the length of the caller's buffer.
                // The buffer itself is passed through unchanged, and a failure is logged before
                // the device is re-enabled.
                int nCount = 24;//默认时间闹钟24组

                Msg0x00000001Handler();

                //调用接口
                int result = F392SDK.FK_SetBellTime(AnHandleIndex, nCount, buffer);
                //错误
                if ((ErrorCode)result != ErrorCode.OK)
                {
                    Log.WriteLog($"下载闹钟失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                }
                Msg0x00000002Handler();

                resultAction(((ErrorCode)result).ToYKTResultCode());
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取设备数据信息
        /// </summary>
        /// <param name="GetAmountType"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000007Handler(GetAmountType m_GetAmountType, Action<Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>> resultAction)
        {
            // The outer key is the converted result code and the inner key is the count type. Only
            // counts whose code passes YKTResultCodeHelper.IsOK are stored, so a failed count
            // simply disappears from the result.
            var resultDic = new Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>();
            if (IsConnect)
            {
                List<GetAmountType> getCountTypeList = new List<GetAmountType>();
                // Expands the flag mask into every enum member whose bits are all inside it, in
                // Enum.GetValues order. For example, a mask of Admin | Finger yields a list with
                // Admin and Finger, plus any combined member made only of those bits.
                foreach (var item in Enum.GetValues(typeof(GetAmountType)))
                {
                    if ((m_GetAmountType & (GetAmountType)item) == (GetAmountType)item)
                    {
                        getCountTypeList.Add((GetAmountType)item);
                    }
                }
                Msg0x00000001Handler();
                // Each count is fetched as one item of CommFunction.AsynForeachList. The item step
                // always ends by calling its callback, which is nextAction, so a failed status
                // read does not stop the others. The closing lambda re-enables the device and
                // delivers resultDic.
                CommFunction.AsynForeachList(getCountTypeList, (item, nextAction) =>
                {
                    Action<GetAmountType, Action> getCountAction = (tmpGetAmountType, callback) =>
                    {
                        if ((m_GetAmountType & tmpGetAmountType) == tmpGetAmountType)
                        {
                            int result = 0;
                            //整形类指标
                            int TmpValue = 0;
                            // Each count type is paired with a fixed FK_GetDeviceStatus index. A
                            // listed type without a case keeps result and TmpValue at 0, and that
                            // zero goes through the same ErrorCode conversion as a real SDK
                            // result.
                            switch (tmpGetAmountType)
                            {
                                case GetAmountType.Admin://管理员数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 1, ref TmpValue);
                                    break;
                                case GetAmountType.Personnel://用户数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 2, ref TmpValue);
                                    break;
                                case GetAmountType.Finger://指纹数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 3, ref TmpValue);
                                    break;
                                case GetAmountType.Password://密码数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 4, ref TmpValue);
                                    break;
                                case GetAmountType.RegisterCard://卡号数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 5, ref TmpValue);
                                    break;
                                case GetAmountType.UnreadNormalRecord://新增记录数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 7, ref TmpValue);
                                    break;
                                case GetAmountType.AllNormalRecord://历史记录数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 6, ref TmpValue);
                                    break;
                                case GetAmountType.Face://人脸数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 8, ref TmpValue);
                                    break;
                                case GetAmountType.UnreadAdminRecord://管理员指纹数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 9, ref TmpValue);
                                    break;
                                case GetAmountType.AllAdminRecord://管理员人脸数量
                                    result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 10, ref TmpValue);
                                    break;
                            }

                            var tmpResult = ((ErrorCode)result).ToYKTResultCode();

                            if (YKTResultCodeHelper.IsOK(tmpResult))
                            {
                                // The ContainsKey checks make the first value win. A count type
                                // already present under that code is not overwritten, and a new
                                // code gets its own inner dictionary.
                                if (!resultDic.ContainsKey(tmpResult))
                                {
                                    resultDic.Add(tmpResult, new Dictionary<GetAmountType, int>() { { tmpGetAmountType, TmpValue } });
                                }
                                else
                                {
                                    //子项不存在，则创建
                                    if (!resultDic[tmpResult].ContainsKey(tmpGetAmountType))
                                    {
                                        resultDic[tmpResult].Add(tmpGetAmountType, TmpValue);
                                    }
                                }
                            }
                        }
                        callback();
                    };
                    getCountAction(item, nextAction);
                }, () =>
                {
                    Msg0x00000002Handler();
                    resultAction(resultDic);
                });
                return;
            }
            // Offline is answered with an empty dictionary and no explicit code. Callers cannot
            // tell this apart from a connected device on which every count failed.
            resultAction(resultDic);
        }

        /// <summary>
        /// 获取用户照片的指定备份号数据
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="type">0密码 1卡号</param>
        /// <param name="resultCode"></param>
        /// <param name="enrollData"></param>
        /// <returns></returns>
        public override void Msg0x00000008Handler(Int32 personnelID, Int32 type, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] enrollData = null;
            if (IsConnect)
            {
                //登记数据
                int apnMachinePrivilege = 0;
                int dataLength = 0;
                //调用接口
                BackupNumber machineBackupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                F392SDK.FK_GetEnrollData(AnHandleIndex, (int)MachineNum, (int)machineBackupNumber, ref apnMachinePrivilege, enrollData, ref dataLength);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, enrollData);
        }

        /// <summary>
        /// 上传用户照片的指定备份号数据
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="type">0密码 1卡号</param>
        /// <param name="pwdOrCardBuff"></param>
        public override void Msg0x00000009Handler(Int32 personnelID, Int32 type, Byte[] pwdOrCardBuff, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// (暂无)下载读头信息数据
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="index">指定索引号</param>
        /// <param name="resultCode"></param>
        /// <param name="buffer"></param> 
        public override void Msg0x0000000AHandler(Int32 personnelID, Int32 index, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] buffer = null;
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, buffer);
        }

        /// <summary>
        /// (暂无)上传读头信息数据
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public override void Msg0x0000000BHandler(Int32 personnelID, Dictionary<Int32, Byte[]> fingerBufferDic, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// (暂无)获取人员是否关联读头
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="resultCode"></param>
        /// <param name="bindReaderDic"></param>
        /// <returns></returns>
        public override void Msg0x0000000CHandler(Int32 personnelID, Action<YKTResultCode, Dictionary<Int32, Byte[]>> resultAction)
        {
            Dictionary<Int32, Byte[]> buffDic = null;
            buffDic = new Dictionary<Int32, Byte[]>();
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, buffDic);
        }

        /// <summary>
        /// 上传人脸（F390见证版）
        /// </summary>
        /// <param name="personnelID">机器上的ID</param>
        /// <param name="faceBufferDic"></param>
        public override void Msg0x0000000DHandler(Int32 personnelID, Dictionary<Int32, Byte[]> faceBufferDic, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 从设备获取全部用户信息
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="record"></param>
        /// <param name="isEnd">是否是末尾数据</param>
        /// <returns></returns>
        public override void Msg0x0000000EHandler(Action<YKTResultCode, DevToPersonnelRecord, Boolean> resultAction)
        {
            // Users are keyed by device ID. FK_GetAllUserID returns one row per enrolled item, so
            // the same ID arrives once per password, card, face or finger, and these rows are
            // merged into one record.
            Dictionary<Int32, DevToPersonnelRecord> userInfoDic = null;
            userInfoDic = new Dictionary<int, DevToPersonnelRecord>();
            if (IsConnect)
            {
                Msg0x00000001Handler();
                //读取设备上的登记数据，该数据保存着所有用户信息
                int apnMachinePrivilege = 0;
                int tmpPersonnelID = 0;
                int result = 0;
                //指定备份号的情况下则为指定备份号的信息是否存在
                int tmpBackupNumber = 0;
                //用户是否有效，已删除用户未生效
                int tmpValue = 0;
                result = F392SDK.FK_ReadAllUserID(AnHandleIndex);
                // A load result other than 1 skips the enumeration. The device is re-enabled and
                // the caller gets OK with a null record and the end flag, the same answer as a
                // device with no users.
                if (result == 1)
                {
                    int dwRet = 1;
                    int nCount = 0;
                    // Enumeration continues while FK_GetAllUserID returns 1. The first other value
                    // ends it, and that code is not passed to the caller.
                    while (dwRet == 1)
                    {
                        nCount++;

                        dwRet = F392SDK.FK_GetAllUserID(AnHandleIndex, ref tmpPersonnelID, ref tmpBackupNumber, ref apnMachinePrivilege, ref tmpValue);
                        if (dwRet != 1)
                        {
                            break;
                        }
                        else
                        {
                            // The first row for an ID fixes MachinePrivilege and IsUse; IsUse is
                            // true only when the flag is exactly 1. Later rows for the same ID
                            // only add feature bits and counters.
                            if (!userInfoDic.ContainsKey(tmpPersonnelID))
                            {
                                userInfoDic.Add(tmpPersonnelID, new DevToPersonnelRecord() { MachinePrivilege = (MachinePrivilege)apnMachinePrivilege, PersonnelID = tmpPersonnelID, IsUse = tmpValue == 1 });
                            }

                            // Any backup number other than the password, card and face numbers
                            // counts as a fingerprint, so FingerCount ends up as the number of
                            // such rows. For example, rows 0, 1 and the password number for one ID
                            // give Fingerprint | Pwd with FingerCount 2.
                            switch ((BackupNumber)tmpBackupNumber)
                            {
                                case BackupNumber.BACKUP_PSW:
                                    userInfoDic[tmpPersonnelID].Feature |= FeatureType.Pwd;
                                    break;
                                case BackupNumber.BACKUP_CARD:
                                    userInfoDic[tmpPersonnelID].Feature |= FeatureType.IDCard;
                                    break;
                                case BackupNumber.BACKUP_Face:
                                    userInfoDic[tmpPersonnelID].Feature |= FeatureType.Face;
                                    userInfoDic[tmpPersonnelID].FaceCount += 1;
                                    break;
                                default:
                                    userInfoDic[tmpPersonnelID].Feature |= FeatureType.Fingerprint;
                                    userInfoDic[tmpPersonnelID].FingerCount += 1;
                                    break;
                            }

                        }
                    }

                    // The dictionary is copied into a list for the second pass. That pass asks for
                    // each user's name, door info, password and card, one user at a time, and
                    // reports each user as soon as it is filled.
                    List<KeyValuePair<Int32, DevToPersonnelRecord>> personnelPath = userInfoDic.ToList();

                    //设置人员名称,密码,卡号,指纹,通信密码
                    CommFunction.AsynForeachList(personnelPath, (item, nextAction) =>
                    {
                        string userName = String.Empty;
                        // result, apnMachinePrivilege and tmpValue are locals of the outer method
                        // captured by this lambda, so each per-user SDK call overwrites them. The
                        // records already hold their privilege and IsUse values from the first
                        // pass, so this reuse does not change them.
                        result = F392SDK.FK_GetUserName(AnHandleIndex, item.Key, ref userName);
                        //成功
                        if (result == 1)
                        {
                            item.Value.Name = userName;
                        }
                        else//错误
                        {
                            Log.WriteLog($"获取人员姓名失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                        }

                        //直接用ExtCmd_USERDOORINFO
                        int dwinBufferCount = 84;
                        // Request and reply travel in this 84-byte buffer. The struct is
                        // serialised into it and FK_ExtCommand works on it in place; on a return
                        // of 1 it is read back into the same struct type.
                        byte[] lpinBuffer = new byte[dwinBufferCount];
                        ExtCmd_USERDOORINFO userdoorinfo;
                        userdoorinfo = default(ExtCmd_USERDOORINFO);
                        userdoorinfo.Init("ECMD_GetUserDoorInfo", (uint)item.Key);
                        F392SDK.ConvertStructureToByteArray(userdoorinfo, lpinBuffer);

                        int Ret = F392SDK.FK_ExtCommand(AnHandleIndex, lpinBuffer);

                        if (Ret == 1)
                        {
                            userdoorinfo = (ExtCmd_USERDOORINFO)F392SDK.ConvertByteArrayToStructure(lpinBuffer, typeof(ExtCmd_USERDOORINFO));
                            item.Value.WeekPassTimeBuffer = userdoorinfo.WeekPassTime;
                            // Dates are rebuilt as text from the year, month and day fields and
                            // then parsed. Fields that do not form a valid date, such as 0-0-0,
                            // fail TryParse and leave StartTime and EndTime at their earlier
                            // values.
                            if (DateTime.TryParse($"{userdoorinfo.StartYear}-{userdoorinfo.StartMonth}-{userdoorinfo.StartDay}", out DateTime startTime))
                            {
                                item.Value.StartTime = startTime;
                            }
                            if (DateTime.TryParse($"{userdoorinfo.EndYear}-{userdoorinfo.EndMonth}-{userdoorinfo.EndDay}", out DateTime endTime))
                            {
                                item.Value.EndTime = endTime;
                            }
                        }

                        //密码
                        if (((int)item.Value.Feature & (int)FeatureType.Pwd) == (int)FeatureType.Pwd)
                        {
                            // Password data is fetched only for users whose first pass set the Pwd
                            // bit. The raw 40 bytes are kept in PasswordData. Password is filled
                            // only when showCardorPasswd yields text that parses as a UInt32, so
                            // non-numeric or oversized text leaves it unset.
                            byte[] passwordData = new byte[40];
                            //调用接口
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (Int32)BackupNumber.BACKUP_PSW, ref apnMachinePrivilege, passwordData, ref tmpValue);
                            //成功
                            if (result == 1)
                            {
                                string pwdStr = showCardorPasswd(passwordData);
                                item.Value.PasswordData = passwordData;
                                if (!string.IsNullOrWhiteSpace(pwdStr))
                                {
                                    if (UInt32.TryParse(pwdStr, out UInt32 password))
                                    {
                                        item.Value.Password = password;
                                    }
                                }
                            }
                            else//错误
                            {
                                Log.WriteLog($"获取人员密码失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                            }
                        }

                        //卡号
                        if (((int)item.Value.Feature & (int)FeatureType.IDCard) == (int)FeatureType.IDCard)
                        {
                            // The card follows the same pattern into CardNoData and CardNo. A card
                            // number above 4294967295 fails UInt32.TryParse and leaves CardNo
                            // unchanged, while the raw bytes are still kept.
                            byte[] cardData = new byte[40];
                            //调用接口
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (Int32)BackupNumber.BACKUP_CARD, ref apnMachinePrivilege, cardData, ref tmpValue);
                            //成功
                            if (result == 1)
                            {
                                string cardStr = showCardorPasswd(cardData);
                                item.Value.CardNoData = cardData;
                                if (!string.IsNullOrWhiteSpace(cardStr))
                                {
                                    if (UInt32.TryParse(cardStr, out UInt32 cardNo))
                                    {
                                        item.Value.CardNo = cardNo;
                                    }
                                }
                            }
                            else//错误
                            {
                                Log.WriteLog($"获取人员卡号失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                            }
                        }
                        // Every user is reported with OK and the end flag false, even when its
                        // name, door info, password or card read failed; those failures are only
                        // logged. nextAction is called after the callback, so the caller handles
                        // one user before the next is read.
                        resultAction(YKTResultCode.OK, item.Value, false);
                        nextAction();
                    }, () =>
                    {
                        Msg0x00000002Handler();
                        // The terminating callback carries a null record and the end flag true. It
                        // is sent after the device has been re-enabled.
                        resultAction(YKTResultCode.OK, null, true);
                    });
                    return;
                }
                Msg0x00000002Handler();
                resultAction(YKTResultCode.OK, null, true);

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }

        /// <summary>
        /// (暂无)从设备上获取指定的用户信息和指定的用户的登记数据
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="userID"></param> 
        /// <returns></returns>
        public override void Msg0x0000000FHandler(Int32 personnelID, Action<YKTResultCode, String> resultAction)
        {
            string userID = String.Empty;
            //用户信息
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, userID);
        }
        #endregion

        #region 进出记录

        /// <summary>
        /// 从设备上获取全部通用记录数据集
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="listGeneralRecord"></param>
        /// <param name="isEnd">是否是末尾数据</param>
        /// <returns></returns>
        public override void Msg0x00000010Handler(Int32 readMark, Action<YKTResultCode, Dictionary<int, List<CardRecord>>, Boolean> resultAction)
        {
            // Records are grouped by personnel ID. The same dictionary instance is passed to every
            // batch callback and cleared right after, so a caller that keeps the reference beyond
            // the callback sees it emptied. Caller code has to copy what it needs inside the
            // callback.
            Dictionary<int, List<CardRecord>> cardRecordDic = new Dictionary<int, List<CardRecord>>();
            if (IsConnect)
            {
                Msg0x00000001Handler();
                int oldCount = 0;
                int nPersonalId = 0;
                int nIsValid = 0;
                int nInOut = 0;
                DateTime machineTime = DateTime.MinValue;
                //加载通用记录数据
                int result = F392SDK.FK_LoadGeneralLogData(AnHandleIndex, readMark);

                // readMark goes to FK_LoadGeneralLogData unchanged. A load result other than 1 is
                // converted and reported with an empty dictionary and the end flag, after the
                // device is re-enabled.
                if (result == 1)
                {
                    int count = 1;//记录是否操作成功
                    // Drains the loaded log with FK_GetGeneralLogData until it returns anything
                    // other than 1. That stop code is not reported; the final callback always says
                    // OK once the load succeeded.
                    while (count == 1)
                    {
                        count = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref nPersonalId, ref nIsValid, ref nInOut, ref machineTime);
                        if (count == 1)//操作成功
                        {
                            oldCount++;
                            CardRecord cardRecord = new CardRecord();
                            cardRecord.PersonnelID = nPersonalId;
                            // The SDK integers are cast straight into VerifyMode and InOutMode
                            // with no range check, so an unknown value arrives as an unnamed enum
                            // value.
                            cardRecord.VerifyMode = (VerifyMode)nIsValid;
                            cardRecord.IOMode = (InOutMode)nInOut;
                            cardRecord.CreateTime = machineTime;
                            if (!cardRecordDic.ContainsKey(cardRecord.PersonnelID))
                            {
                                cardRecordDic.Add(cardRecord.PersonnelID, new List<CardRecord>() { cardRecord });
                            }
                            else
                            {
                                cardRecordDic[cardRecord.PersonnelID].Add(cardRecord);
                            }

                            // Batches hold 50 records counted across all IDs. For 120 records the
                            // caller gets 50, then 50 with the end flag false, then the remaining
                            // 20 with the end flag true. When the total is a multiple of 50, the
                            // last call carries an empty dictionary.
                            if (oldCount == 50)
                            {
                                resultAction(YKTResultCode.OK, cardRecordDic, false);
                                cardRecordDic.Clear();
                                oldCount = 0;
                            }
                        }
                    }

                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, cardRecordDic, true);
                }
                else
                {
                    Msg0x00000002Handler();
                    resultAction(((ErrorCode)result).ToYKTResultCode(), cardRecordDic, true);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, cardRecordDic, true);
            }
        }

        /// <summary>
        /// 从设备上获取通用记录
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="listGeneralRecord"></param> 
        /// <returns></returns>
        public override void Msg0x00000011Handler(Action<YKTResultCode, List<CardRecord>> resultAction)
        {
            List<CardRecord> cardRecordList = new List<CardRecord>();
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, cardRecordList);
        }
        #endregion

        #region 数据维护
        public override void Msg0x00000012Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 清除设备上的全部登记数据
        /// </summary>
        /// <param name="resultCode"></param>
        public override void Msg0x00000013Handler(Action<YKTResultCode> resultAction)
        {
            // Clears enrolment data inside the bracket. The device is re-enabled before the result
            // is logged and returned, so the callback never runs while IsBusy is held.
            if (IsConnect)
            {
                Msg0x00000001Handler();

                //清除设备上的全部登记数据
                int result = F392SDK.FK_EmptyEnrollData(AnHandleIndex);

                Msg0x00000002Handler();
                //错误
                if ((ErrorCode)result != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有用户失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                }
                resultAction(((ErrorCode)result).ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 清除设备上的通用记录数据
        /// </summary>
        /// <param name="resultCode"></param>
        public override void Msg0x00000014Handler(Action<YKTResultCode> resultAction)
        {
            // Same order as the enrolment clear: the SDK call, then re-enable, then log and
            // callback.
            if (IsConnect)
            {
                Msg0x00000001Handler();

                //清除设备上的通用记录数据
                int result = F392SDK.FK_EmptyGeneralLogData(AnHandleIndex);

                Msg0x00000002Handler();
                //错误
                if ((ErrorCode)result != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有记录失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                }
                resultAction(((ErrorCode)result).ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }
        #endregion

        #region 门禁(进出)控制参数
        /// <summary>
        /// 控门(开门(继电器动作时间)/常开/常闭/恢复)
        /// </summary>
        /// <param name="state"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x00000015Handler(DoorState state, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();


                // The requested DoorState is passed as its integer value. The callback reports
                // only this call's result.
                int result = F392SDK.FK_SetDoorStatus(AnHandleIndex, (int)state);

                Msg0x00000002Handler();

                // A second FK_SetDoorStatus with 0 is sent after the device has been re-enabled.
                // Its return value is not checked and does not affect the reported code.
                F392SDK.FK_SetDoorStatus(AnHandleIndex, 0);

                //错误
                if ((ErrorCode)result != ErrorCode.OK)
                {
                    Log.WriteLog($"执行门指令失败 动作：{state} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                }
                resultAction(((ErrorCode)result).ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 无人不开门设置时段
        /// </summary>
        /// <param name="timeIntervalDic"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x00000016Handler(Dictionary<Int32, NoEntryTimeInterval> timeInterValDic, Action<Dictionary<Int32, YKTResultCode>> resultAction)
        {
            // One entry per input key, holding that key's converted upload result.
            Dictionary<Int32, YKTResultCode> indexResultCode = new Dictionary<Int32, YKTResultCode>();
            // A null input is answered like offline, with an empty dictionary, even when the
            // device is connected; no ParamsError is given.
            if (IsConnect && null != timeInterValDic)
            {
                int result = 0;
                Msg0x00000001Handler();
                foreach (var item in timeInterValDic)
                {
                    // Each NoEntryTimeInterval is converted for its key and serialised by Write
                    // into the byte form that FK_HS_SetTimeZone takes. One failing key is logged
                    // and recorded without stopping the rest.
                    byte[] sett = item.Value.Convert(item.Key).Write();
                    result = F392SDK.FK_HS_SetTimeZone(AnHandleIndex, sett);
                    ErrorCode wResul = (ErrorCode)result;
                    if (wResul != ErrorCode.OK)
                    {
                        Log.WriteLog($"上传门禁时段失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                    }
                    indexResultCode.Add(item.Key, wResul.ToYKTResultCode());
                }
                Msg0x00000002Handler();

                resultAction(indexResultCode);
                return;
            }
            resultAction(indexResultCode);
        }

        /// <summary>
        /// 无人不开门获取时段
        /// </summary>
        /// <param name="timeIntervalDic"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x00000017Handler(HashSet<Int32> indexList, Action<YKTResultCode, Dictionary<Int32, NoEntryTimeInterval>> resultAction)
        {
            Dictionary<int, NoEntryTimeInterval> timeIntervalDic = new Dictionary<int, NoEntryTimeInterval>();
            if (IsConnect && null != indexList)
            {
                int result = 0;
                Msg0x00000001Handler();
                foreach (var svalue in indexList)
                {
                    // index is the read offset into d and starts at 0 for every time zone.
                    var index = 0;
                    var s = new TIME_ZONE();
                    // Init stamps Size = 32, the requested ID and six zeroed slots. The request
                    // therefore carries the zone ID to FK_HS_GetTimeZone.
                    s.Init(svalue);
                    var d = new byte[SIZE_TIME_ZONE_STRUCT];
                    // Uses this class's own static ConvertStructureToByteArray. It returns
                    // silently when the array is too small, which cannot happen here because d is
                    // exactly SIZE_TIME_ZONE_STRUCT bytes.
                    ConvertStructureToByteArray(s, d);
                    // FK_HS_GetTimeZone fills d in place. On failure the code only logs, and d is
                    // still parsed below, so the caller receives an entry for that ID built from
                    // whatever d then holds.
                    result = F392SDK.FK_HS_GetTimeZone(AnHandleIndex, d);
                    ErrorCode rResult = (ErrorCode)result;
                    if (rResult != ErrorCode.OK)
                    {
                        Log.WriteLog($"下载门禁时段失败 原因：{LanguageManager.GetString((ErrorCode)result)}");
                    }
                    NoEntryTimeIntervalV2 nList = new NoEntryTimeIntervalV2();
                    nList.Read(d, ref index);
                    // An extra zero-to-zero interval is appended to what was read, before Convert
                    // produces the NoEntryTimeInterval returned to the caller.
                    nList.Items.Add(new Selnetix.F370_390.SDK.TimeInterval(TimeSpan.Zero, TimeSpan.Zero));
                    timeIntervalDic.Add(svalue, nList.Convert());
                }
                Msg0x00000002Handler();

                // Always OK while connected. Per-zone failures show only in the log; a HashSet
                // input cannot repeat an ID, so Add never meets a duplicate key.
                resultAction(YKTResultCode.OK, timeIntervalDic);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, timeIntervalDic);
        }

        /// <summary>
        /// 下载登记数据(指纹、人脸)
        /// </summary>
        /// <param name="personnelInfoObj"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x00000018Handler(DevToPersonnelRecord personnelObj, FeatureType m_FeatureType, Action<YKTResultCode, DevToPersonnelRecord> resultAction)
        {
            if (IsConnect)
            {
                //下载用户登记数据
                //登记数据
                int machinePrivilege = 0;//输出用户的权限，如果APStrMachinePrivilege不为 NULL，则保存用户的权限，0为普通用户。 
                // Fills personnelObj in place with fingerprint templates and, for F370 devices,
                // the face template, then returns the same object. result, machinePrivilege and
                // tmpValue are shared by both lambdas and overwritten by every SDK call.
                int result = 0;
                int tmpValue = 0;//用户是否有效，已删除用户未生效

                if (null != personnelObj)
                {
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> getFingerAction = (record, callback) =>
                    {
                        // Backup numbers 0 to FingerCount - 1 are requested. For example,
                        // FingerCount 3 fetches 0, 1 and 2, and a record with FingerCount 0
                        // fetches no fingerprint at all.
                        List<int> fingerFrequencyList = new List<int>();
                        for (int i = 0; i < record.FingerCount; i++)
                        {
                            fingerFrequencyList.Add(i);
                        }

                        CommFunction.AsynForeachList(fingerFrequencyList, (fingerFrequency, nextAction) =>
                        {
                            // A new 1680-byte buffer is made for each finger, so each stored entry
                            // owns its own array.
                            byte[] fpBuffer = new byte[1680];
                            //用于获取单条登记数据（一次获取一个用户的一种登记数据）。
                            //索引号为备份号
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, fingerFrequency, ref machinePrivilege, fpBuffer, ref tmpValue);
                            ErrorCode wResult = (ErrorCode)result;
                            if (wResult == ErrorCode.OK)
                            {
                                // An existing entry for that backup number is kept, not replaced.
                                // Calling this twice on the same record therefore does not refresh
                                // fingerprints that are already present.
                                if (!record.FingerBuffer.ContainsKey(fingerFrequency))
                                {
                                    record.FingerBuffer.Add(fingerFrequency, fpBuffer);
                                }
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog($"F370~390 获取人员登记ID：{record.PersonnelID} 的第{fingerFrequency}个指纹数据失败 原因：{LanguageManager.GetString(wResult.ToYKTResultCode())}");
                                // On failure this step calls callback with the error instead of
                                // nextAction. The fingerprint case in the switch below ignores
                                // that code, so the final answer is still OK.
                                callback(wResult.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> getFaceAction = (record, callback) =>
                    {
                        // Face templates use a fixed 20080-byte buffer, the same size the USB
                        // import uses for its templates.
                        byte[] faceBuffer = new byte[20080];
                        result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_Face, ref machinePrivilege, faceBuffer, ref tmpValue);
                        ErrorCode indexresultCode = (ErrorCode)result;
                        if (indexresultCode == ErrorCode.OK)
                        {
                            record.FaceBuffer = faceBuffer;
                        }
                        else
                        {
                            Log.WriteLog($"F370~390 获取人员登记ID：{record.PersonnelID} 的人脸数据失败 原因：{LanguageManager.GetString(indexresultCode.ToYKTResultCode())}");
                        }
                        // The callback fires on success and failure alike. Only FaceBuffer is left
                        // unset on failure.
                        callback(indexresultCode.ToYKTResultCode());

                    };

                    Msg0x00000001Handler();

                    List<FeatureType> featureTypeList = new List<FeatureType>();
                    // Only the Fingerprint and Face bits of m_FeatureType are honoured here; Pwd
                    // and IDCard are ignored.
                    if (((int)m_FeatureType & (int)FeatureType.Fingerprint) == (int)FeatureType.Fingerprint)
                    {
                        featureTypeList.Add(FeatureType.Fingerprint);
                    }

                    if (((int)m_FeatureType & (int)FeatureType.Face) == (int)FeatureType.Face)
                    {
                        featureTypeList.Add(FeatureType.Face);
                    }

                    CommFunction.AsynForeachList(featureTypeList, (item, nextAction2) =>
                    {
                        switch (item)
                        {
                            case FeatureType.Fingerprint:
                                getFingerAction(personnelObj, (resultCode) =>
                                {
                                    nextAction2();
                                });

                                break;
                            case FeatureType.Face:
                                // Face data is exchanged only with F370 devices.
                                // For any other model the face step is skipped silently.
                                if (((MJNetDevice)Device).ObjectType == ObjectType.F370)
                                {
                                    getFaceAction(personnelObj, (resultCode) =>
                                    {
                                        nextAction2();
                                    });
                                }
                                else
                                {
                                    nextAction2();
                                }
                                break;
                        }
                    }, () =>
                    {
                        Msg0x00000002Handler();
                        // Reports OK whatever the individual fetches returned. The logs are the
                        // only trace of a failed finger or face.
                        resultAction(YKTResultCode.OK, personnelObj);
                    });
                    return;
                }
                // A null record while connected is answered with ParamsError, and the device is
                // never disabled.
                resultAction(YKTResultCode.ParamsError, personnelObj);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, personnelObj);
        }

        /// <summary>
        /// 上传登记数据（密码、卡号、指纹、F390人脸等），支持同时上传，用户编辑
        /// </summary>
        /// <param name="personnelInfoObj"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x00000019Handler(List<DevToPersonnelRecord> personnelList, FeatureType m_FeatureType, Action<Int32, YKTResultCode, Boolean> resultAction)
        {
            if (IsConnect)
            {
                // result and tmpValue are shared by every lambda below. tmpValue stays 0 and is
                // passed as the last argument of every FK_PutEnrollData call.
                int result = 0;
                int tmpValue = 0;
                // A null or empty list gets ParamsError with the end flag. Otherwise each record
                // gets its own callback, followed by one final call with ID 0, OK and the end
                // flag.
                if (null != personnelList && 0 < personnelList.Count)
                {
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = (record, callback) =>
                    {
                        // Every FingerBuffer entry is keyed by backup number. Each one is deleted
                        // first and then written, so the device copy is replaced rather than
                        // merged. The delete's result is overwritten by the put and not checked.
                        CommFunction.AsynForeachList(record.FingerBuffer.ToList(), (keyPair, nextAction) =>
                        {
                            //先删掉原有指纹数据，再重新上传
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key);
                            //调用接口
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (int)record.MachinePrivilege, keyPair.Value, tmpValue);
                            ErrorCode sepResult = (ErrorCode)result;
                            //成功
                            if (sepResult == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else//错误
                            {
                                Log.WriteLog($"F370~390 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                                // A failed put reports through callback and does not call
                                // nextAction for this record's remaining fingers.
                                callback(sepResult.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };

                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = (record, callback) =>
                    {
                        //删除主索引号为:BackupNumber.BACKUP_Face的登记数据
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face);
                        // A FaceBuffer of length 0 or 1 means no face: the delete above has
                        // already run, so the stored face is removed and OK is reported. A null
                        // FaceBuffer throws NullReferenceException here.
                        if (record.FaceBuffer.Length > 1)
                        {
                            //调用接口  								
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (int)record.MachinePrivilege, record.FaceBuffer, tmpValue);
                            ErrorCode sepResult = (ErrorCode)result;
                            if (sepResult != ErrorCode.OK)
                            {
                                Log.WriteLog($"F370~390 上传人脸数据失败 人员登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                            }
                            callback(sepResult.ToYKTResultCode());
                            return;
                        }
                        //当前人脸数据为空，表示这个人已经没有脸部数据，不必进行保存
                        callback(YKTResultCode.OK);
                    };

                    Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = (record, type, callback) =>
                    {
                        // In this method type selects password only when it equals the numeric
                        // value of FeatureType.Pwd. Any other value selects the card.
                        BackupNumber machineBackupNumber = type == (int)FeatureType.Pwd ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        byte[] pwsOrCardData = type == (int)FeatureType.Pwd ? record.PasswordData : record.CardNoData;
                        //先删掉原有密码或卡号数据，再重新上传
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)machineBackupNumber);
                        // Same length rule as the face. A PasswordData or CardNoData of 0 or 1
                        // bytes deletes the stored item and uploads nothing, so for example a
                        // 1-byte array clears that item on the device.
                        if (pwsOrCardData.Length > 1)
                        {
                            if (pwsOrCardData.Length != 1)
                            {
                                result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)machineBackupNumber, (int)record.MachinePrivilege, pwsOrCardData, tmpValue);
                            }

                            ErrorCode sepResult = (ErrorCode)result;
                            //错误
                            if (sepResult != ErrorCode.OK)
                            {
                                Log.WriteLog($"F370~390 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                            }
                            callback(sepResult.ToYKTResultCode());
                            return;
                        }
                        callback(YKTResultCode.OK);
                    };

                    Msg0x00000001Handler();


                    CommFunction.AsynForeachList(personnelList, new Action<DevToPersonnelRecord, Action>((record, nextAction) =>
    {
        // resultCode2 is fresh for each record and keeps the last error code any feature step
        // reported. A record therefore reports an error even if later steps succeed.
        YKTResultCode resultCode2 = YKTResultCode.OK;
        var tmpFeatureTypeList = new List<FeatureType>();
        // The feature list is rebuilt for every record from the same mask, always in the order
        // fingerprint, face, password, card.
        if (((int)m_FeatureType & (int)FeatureType.Fingerprint) == (int)FeatureType.Fingerprint)
        {
            tmpFeatureTypeList.Add(FeatureType.Fingerprint);
        }
        if (((int)m_FeatureType & (int)FeatureType.Face) == (int)FeatureType.Face)
        {
            tmpFeatureTypeList.Add(FeatureType.Face);
        }
        if (((int)m_FeatureType & (int)FeatureType.Pwd) == (int)FeatureType.Pwd)
        {
            tmpFeatureTypeList.Add(FeatureType.Pwd);
        }
        if (((int)m_FeatureType & (int)FeatureType.IDCard) == (int)FeatureType.IDCard)
        {
            tmpFeatureTypeList.Add(FeatureType.IDCard);
        }
        CommFunction.AsynForeachList(tmpFeatureTypeList, new Action<FeatureType, Action>((featureType, nextAction2) =>
        {
            switch (featureType)
            {
                case FeatureType.Fingerprint:
                    setFingerAction(record, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode))
                        {
                            resultCode2 = resultCode;
                        }
                        nextAction2();
                    });
                    break;
                case FeatureType.Face:
                    // As in the download, face upload runs only for F370. Other models skip it
                    // without touching resultCode2.
                    if (((MJNetDevice)Device).ObjectType == ObjectType.F370)
                    {
                        setFaceAction(record, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            nextAction2();
                        });
                    }
                    else
                    {
                        nextAction2();
                    }
                    break;
                case FeatureType.Pwd:
                    setPwdorCardAction(record, 1, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode))
                        {
                            resultCode2 = resultCode;
                        }
                        nextAction2();
                    });
                    break;
                case FeatureType.IDCard:
                    setPwdorCardAction(record, 0, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode))
                        {
                            resultCode2 = resultCode;
                        }
                        nextAction2();
                    });
                    break;
            }
        }), () =>
        {
            // After all features, the name and door info are written. Neither FK_SetUserName nor
            // FK_ExtCommand has its result checked, so they never change resultCode2.
            result = F392SDK.FK_SetUserName(AnHandleIndex, record.PersonnelID, record.Name);
            //直接用ExtCmd_USERDOORINFO
            int dwinBufferCount = 84;
            byte[] lpinBuffer = new byte[dwinBufferCount];
            ExtCmd_USERDOORINFO userdoorinfo;
            userdoorinfo = default(ExtCmd_USERDOORINFO);
            userdoorinfo.Init("ECMD_SetUserDoorInfo", (uint)record.PersonnelID);
            userdoorinfo.WeekPassTime = record.WeekPassTimeBuffer;
            // A StartTime equal to DateTime.MinValue or to the other fixed value tested here is
            // sent as year, month and day 0. Any other value is narrowed into a short year and
            // byte month and day; the same applies to EndTime below.
            if (record.StartTime != DateTime.MinValue && record.StartTime != new DateTime(1899, 12, 30))
            {
                userdoorinfo.StartYear = (short)record.StartTime.Year;
                userdoorinfo.StartMonth = (byte)record.StartTime.Month;
                userdoorinfo.StartDay = (byte)record.StartTime.Day;
            }
            else
            {
                userdoorinfo.StartYear = 0;
                userdoorinfo.StartMonth = 0;
                userdoorinfo.StartDay = 0;
            }
            if (record.EndTime != DateTime.MinValue && record.EndTime != new DateTime(1899, 12, 30))
            {
                userdoorinfo.EndYear = (short)record.EndTime.Year;
                userdoorinfo.EndMonth = (byte)record.EndTime.Month;
                userdoorinfo.EndDay = (byte)record.EndTime.Day;
            }
            else
            {
                userdoorinfo.EndYear = 0;
                userdoorinfo.EndMonth = 0;
                userdoorinfo.EndDay = 0;
            }

            F392SDK.ConvertStructureToByteArray(userdoorinfo, lpinBuffer);
            F392SDK.FK_ExtCommand(AnHandleIndex, lpinBuffer);

            // The per-record callback carries the end flag false, and nextAction then moves on to
            // the next record.
            resultAction(record.PersonnelID, resultCode2, false);
            nextAction();
        });
    }), () =>
                    {
                        // FK_SaveEnrollData runs once after all records. Its result is not
                        // checked, and the final callback is always OK.
                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
                        Msg0x00000002Handler();
                        resultAction(0, YKTResultCode.OK, true);
                    });
                    return;
                }
                resultAction(0, YKTResultCode.ParamsError, true);
                return;
            }
            resultAction(0, YKTResultCode.DeviceOffline, true);
        }

        /// <summary>
        /// 上传单个人员的登记数据（密码、卡号、指纹、F390人脸等）
        /// </summary>
        public override void Msg0x00000019HandlerV2(DevToPersonnelRecord personnel, FeatureType m_FeatureType, Action<Int32, YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                int result = 0;
                int tmpValue = 0;
                // Single-record form with the same delete-then-put steps. FK_SaveEnrollData and
                // the re-enable happen once per call, right before the single callback with the
                // record ID and its last error.
                if (null != personnel)
                {
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = (record, callback) =>
                    {
                        CommFunction.AsynForeachList(record.FingerBuffer.ToList(), (keyPair, nextAction) =>
                        {
                            //先删掉原有指纹数据，再重新上传
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (int)record.MachinePrivilege, keyPair.Value, tmpValue);
                            ErrorCode sepResult = (ErrorCode)result;
                            if (sepResult == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog($"F370~390 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                                callback(sepResult.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };

                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = (record, callback) =>
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face);
                        if (record.FaceBuffer.Length > 1)
                        {
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (int)record.MachinePrivilege, record.FaceBuffer, tmpValue);
                            ErrorCode sepResult = (ErrorCode)result;
                            if (sepResult != ErrorCode.OK)
                            {
                                Log.WriteLog($"F370~390 上传人脸数据失败 人员登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                            }
                            callback(sepResult.ToYKTResultCode());
                            return;
                        }
                        callback(YKTResultCode.OK);
                    };

                    Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = (record, type, callback) =>
                    {
                        // Here type 0 selects the password and any other value selects the card,
                        // and the Pwd and IDCard cases below pass 0 and 1 to match.
                        BackupNumber machineBackupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        byte[] pwsOrCardData = type == 0 ? record.PasswordData : record.CardNoData;
                        //先删掉原有密码或卡号数据，再重新上传
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)machineBackupNumber);
                        if (pwsOrCardData.Length > 1)
                        {
                            if (pwsOrCardData.Length != 1)
                            {
                                result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)machineBackupNumber, (int)record.MachinePrivilege, pwsOrCardData, tmpValue);
                            }

                            ErrorCode sepResult = (ErrorCode)result;
                            if (sepResult != ErrorCode.OK)
                            {
                                Log.WriteLog($"F370~390 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                            }
                            callback(sepResult.ToYKTResultCode());
                            return;
                        }
                        callback(YKTResultCode.OK);
                    };

                    Msg0x00000001Handler();

                    var tmpFeatureTypeList = new List<FeatureType>();
                    if (((int)m_FeatureType & (int)FeatureType.Fingerprint) == (int)FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    if (((int)m_FeatureType & (int)FeatureType.Face) == (int)FeatureType.Face)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Face);
                    }
                    if (((int)m_FeatureType & (int)FeatureType.Pwd) == (int)FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    if (((int)m_FeatureType & (int)FeatureType.IDCard) == (int)FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }

                    // A single resultCode2 spans all features of this one record and keeps the
                    // last error reported.
                    YKTResultCode resultCode2 = YKTResultCode.OK;
                    CommFunction.AsynForeachList(tmpFeatureTypeList, new Action<FeatureType, Action>((featureType, nextAction2) =>
                    {
                        switch (featureType)
                        {
                            case FeatureType.Fingerprint:
                                setFingerAction(personnel, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Face:
                                if (((MJNetDevice)Device).ObjectType == ObjectType.F370)
                                {
                                    setFaceAction(personnel, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    });
                                }
                                else
                                {
                                    nextAction2();
                                }
                                break;
                            case FeatureType.Pwd:
                                setPwdorCardAction(personnel, 0, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.IDCard:
                                setPwdorCardAction(personnel, 1, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                        }
                    }), () =>
                    {
                        result = F392SDK.FK_SetUserName(AnHandleIndex, personnel.PersonnelID, personnel.Name);
                        //直接用ExtCmd_USERDOORINFO
                        int dwinBufferCount = 84;
                        byte[] lpinBuffer = new byte[dwinBufferCount];
                        ExtCmd_USERDOORINFO userdoorinfo;
                        userdoorinfo = default(ExtCmd_USERDOORINFO);
                        userdoorinfo.Init("ECMD_SetUserDoorInfo", (uint)personnel.PersonnelID);
                        userdoorinfo.WeekPassTime = personnel.WeekPassTimeBuffer;
                        if (personnel.StartTime != DateTime.MinValue && personnel.StartTime != new DateTime(1899, 12, 30))
                        {
                            userdoorinfo.StartYear = (short)personnel.StartTime.Year;
                            userdoorinfo.StartMonth = (byte)personnel.StartTime.Month;
                            userdoorinfo.StartDay = (byte)personnel.StartTime.Day;
                        }
                        else
                        {
                            userdoorinfo.StartYear = 0;
                            userdoorinfo.StartMonth = 0;
                            userdoorinfo.StartDay = 0;
                        }
                        if (personnel.EndTime != DateTime.MinValue && personnel.EndTime != new DateTime(1899, 12, 30))
                        {
                            userdoorinfo.EndYear = (short)personnel.EndTime.Year;
                            userdoorinfo.EndMonth = (byte)personnel.EndTime.Month;
                            userdoorinfo.EndDay = (byte)personnel.EndTime.Day;
                        }
                        else
                        {
                            userdoorinfo.EndYear = 0;
                            userdoorinfo.EndMonth = 0;
                            userdoorinfo.EndDay = 0;
                        }

                        F392SDK.ConvertStructureToByteArray(userdoorinfo, lpinBuffer);
                        F392SDK.FK_ExtCommand(AnHandleIndex, lpinBuffer);

                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
                        Msg0x00000002Handler();
                        resultAction(personnel.PersonnelID, resultCode2);
                    });
                    return;
                }
                // A null record gets ParamsError with ID 0, and the device is never disabled.
                resultAction(0, YKTResultCode.ParamsError);
                return;
            }
            resultAction(0, YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 下载时间组
        /// </summary>
        public override void Msg0x0000001AHandler(HashSet<Int32> groupList, Action<YKTResultCode, Dictionary<Int32, TimeIntervalF390GroupRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390GroupRecord> indexDic = new Dictionary<Int32, TimeIntervalF390GroupRecord>();
            if (IsConnect)
            {
                int result;
                int nTimeSegLength = 3;
                // One 3-byte buffer is reused for every group. Its bytes are copied into ints
                // before the next call, so reuse does not mix groups.
                byte[] pTimeSegBuf = new byte[nTimeSegLength];
                // A null or empty set gets ParamsError with an empty dictionary, and the device is
                // never disabled.
                if (null != groupList && 0 < groupList.Count)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        result = F392SDK.FK_GetGroupPassTime(AnHandleIndex, item, pTimeSegBuf, nTimeSegLength);
                        ErrorCode indexResult = (ErrorCode)result;
                        if (indexResult != ErrorCode.OK)
                        {
                            // A failed group is logged and left out of the dictionary. The overall
                            // code is still OK.
                            Log.WriteLog($"下载时间组失败 原因：{LanguageManager.GetString(indexResult)}");
                        }
                        else
                        {
                            TimeIntervalF390GroupRecord record = null;
                            record = new TimeIntervalF390GroupRecord();
                            // Each byte becomes a value from 0 to 255 in SelectedTimeInterval1 to
                            // SelectedTimeInterval3.
                            record.SelectedTimeInterval1 = (int)pTimeSegBuf[0];
                            record.SelectedTimeInterval2 = (int)pTimeSegBuf[1];
                            record.SelectedTimeInterval3 = (int)pTimeSegBuf[2];
                            indexDic.Add(item, record);
                        }
                    }
                    Msg0x00000002Handler();

                    resultAction(YKTResultCode.OK, indexDic);
                    return;
                }
                resultAction(YKTResultCode.ParamsError, indexDic);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, indexDic);
        }

        /// <summary>
        /// 上传时间组
        /// </summary>
        public override void Msg0x0000001BHandler(Dictionary<Int32, TimeIntervalF390GroupRecord> groupList, Action<YKTResultCode, Dictionary<Int32, YKTResultCode>> resultAction)
        {
            Dictionary<Int32, YKTResultCode> indexDic = new Dictionary<Int32, YKTResultCode>();
            if (IsConnect)
            {
                int result;
                int nTimeSegLength = 3;
                byte[] pTimeSegBuf = new byte[nTimeSegLength];
                if (null != groupList && 0 < groupList.Count)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        // Values are narrowed to byte. In an unchecked context only the low 8 bits
                        // survive, so for example 300 is sent as 44.
                        pTimeSegBuf[0] = (byte)item.Value.SelectedTimeInterval1;
                        pTimeSegBuf[1] = (byte)item.Value.SelectedTimeInterval2;
                        pTimeSegBuf[2] = (byte)item.Value.SelectedTimeInterval3;
                        result = F392SDK.FK_SetGroupPassTime(AnHandleIndex, item.Key, pTimeSegBuf, nTimeSegLength);
                        ErrorCode indexResult = (ErrorCode)result;
                        if (indexResult != ErrorCode.OK)
                        {
                            Log.WriteLog($"上传时间组失败 原因：{LanguageManager.GetString(indexResult)}");
                        }
                        // Per-group codes go back in indexDic. The overall code is OK once the
                        // loop has run, whatever the individual codes are.
                        indexDic.Add(item.Key, indexResult.ToYKTResultCode());
                    }
                    Msg0x00000002Handler();

                    resultAction(YKTResultCode.OK, indexDic);
                    return;
                }
                resultAction(YKTResultCode.ParamsError, indexDic);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, indexDic);
        }

        /// <summary>
        /// 下载所有用户的时间段（组信息）
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x0000001CHandler(HashSet<Int32> personnelIDList, Action<YKTResultCode, Dictionary<Int32, TimeIntervalF390UserRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390UserRecord> indexDic = new Dictionary<Int32, TimeIntervalF390UserRecord>();
            if (IsConnect)
            {
                int result;
                int nGroupNumber = 0;
                int nTimeSegLength = 3;
                byte[] pTimeSegBuf = new byte[nTimeSegLength];
                if (null != personnelIDList && 0 < personnelIDList.Count)
                {

                    Msg0x00000001Handler();
                    foreach (var item in personnelIDList)
                    {
                        // Besides the three segment bytes, each user's group number comes back
                        // through nGroupNumber, which is reused across users. Failed users are
                        // left out of the dictionary, so a value left over from the previous user
                        // is never stored for them.
                        result = F392SDK.FK_GetUserPassTime(AnHandleIndex, item, ref nGroupNumber, pTimeSegBuf, nTimeSegLength);
                        ErrorCode indexResult = (ErrorCode)result;
                        if (indexResult != ErrorCode.OK)
                        {
                            Log.WriteLog($"下载用户时间段失败 原因：{LanguageManager.GetString(indexResult)}");
                        }
                        else
                        {
                            TimeIntervalF390UserRecord record = null;
                            record = new TimeIntervalF390UserRecord();
                            record.SelectedTimeIntervalGroup = nGroupNumber;
                            record.SelectedTimeInterval1 = (int)pTimeSegBuf[0];
                            record.SelectedTimeInterval2 = (int)pTimeSegBuf[1];
                            record.SelectedTimeInterval3 = (int)pTimeSegBuf[2];
                            indexDic.Add(item, record);
                        }

                    }
                    Msg0x00000002Handler();

                    resultAction(YKTResultCode.OK, indexDic);
                    return;
                }
                resultAction(YKTResultCode.ParamsError, indexDic);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, indexDic);

        }

        /// <summary>
        /// 上传所有用户的时间段（组信息）
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x0000001DHandler(Dictionary<Int32, TimeIntervalF390UserRecord> groupList, Action<YKTResultCode, Dictionary<Int32, YKTResultCode>> resultAction)
        {
            Dictionary<Int32, YKTResultCode> indexResultCode = new Dictionary<Int32, YKTResultCode>();
            if (IsConnect)
            {
                int result;
                int nTimeSegLength = 3;
                byte[] pTimeSegBuf = new byte[nTimeSegLength];
                if (null != groupList && 0 < groupList.Count)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        pTimeSegBuf[0] = (byte)item.Value.SelectedTimeInterval1;
                        pTimeSegBuf[1] = (byte)item.Value.SelectedTimeInterval2;
                        pTimeSegBuf[2] = (byte)item.Value.SelectedTimeInterval3;
                        // Each user's group and three segment bytes go out in one call. Failures
                        // are recorded per ID and logged but do not stop the loop.
                        result = F392SDK.FK_SetUserPassTime(AnHandleIndex, item.Key, item.Value.SelectedTimeIntervalGroup, pTimeSegBuf, nTimeSegLength);
                        ErrorCode indexResult = (ErrorCode)result;
                        if (indexResult != ErrorCode.OK)
                        {
                            Log.WriteLog($"上传用户时间段失败 原因：{LanguageManager.GetString(indexResult)}");
                        }
                        indexResultCode.Add(item.Key, indexResult.ToYKTResultCode());
                    }
                    Msg0x00000002Handler();

                    resultAction(YKTResultCode.OK, indexResultCode);
                    return;
                }
                resultAction(YKTResultCode.ParamsError, indexResultCode);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, indexResultCode);
        }

        /// <summary>
        /// 下载组合开门
        /// </summary>
        /// <param name="dGroupTwoRecord"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x0000001EHandler(Action<YKTResultCode, Dictionary<Int32, TimeIntervalF390AssembleRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390AssembleRecord> indexDic = new Dictionary<Int32, TimeIntervalF390AssembleRecord>();
            if (IsConnect)
            {
                int result;
                // The 20-byte table holds ten 2-byte entries, which are decoded into records keyed
                // 0 to 9.
                int lengh = 20;
                byte[] dwGroupTwoOpendoor = new byte[lengh];
                Msg0x00000001Handler();
                result = F392SDK.FK_GetGroupMatch(AnHandleIndex, dwGroupTwoOpendoor, lengh);
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"下载组合开门失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                else
                {
                    byte[] tmpAssembleData = new byte[2];
                    //这里对拿到的数组每两个，拿出来给用户应用
                    int nCount = 0;
                    int nSize = 0;
                    while (nCount < dwGroupTwoOpendoor.Length)
                    {
                        tmpAssembleData[0] = dwGroupTwoOpendoor[nCount];
                        tmpAssembleData[1] = dwGroupTwoOpendoor[nCount + 1];
                        // BitConverter uses the machine's byte order. On little-endian hardware,
                        // the bytes 12 and 0 give 12.
                        short tmpNum = System.BitConverter.ToInt16(tmpAssembleData, 0);
                        TimeIntervalF390AssembleRecord tmpRecord = new TimeIntervalF390AssembleRecord();
                        foreach (var item in tmpRecord.AssembleList)
                        {
                            // Membership is a decimal-digit text test. An entry of 12 prints as
                            // "12", so assemble items whose Tag prints as 1, 2 or 12 are checked,
                            // while a Tag of 21 is not.
                            item.IsChecked = tmpNum.ToString().Contains(item.Tag.ToString());
                        }
                        indexDic.Add(nSize, tmpRecord);
                        nCount += 2;
                        nSize += 1;
                    }
                }
                Msg0x00000002Handler();

                // The callback says OK even when FK_GetGroupMatch failed; the dictionary is then
                // empty.
                resultAction(YKTResultCode.OK, indexDic);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, indexDic);

        }

        /// <summary>
        /// 上传组合开门
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="resultCode"></param>
        public override void Msg0x0000001FHandler(List<TimeIntervalF390AssembleRecord> assembleList, Action<YKTResultCode> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390AssembleRecord> indexResultCode = new Dictionary<Int32, TimeIntervalF390AssembleRecord>();
            if (IsConnect)
            {
                int result;
                int lengh = 20;
                byte[] dwGroupTwoOpendoor = new byte[lengh];
                // GetByte builds the upload bytes from the caller's list and replaces the zeroed
                // 20-byte array. The length argument given to FK_SetGroupMatch stays 20.
                dwGroupTwoOpendoor = TimeIntervalF390AssembleRecord.GetByte(assembleList).ToArray();
                Msg0x00000001Handler();
                result = F392SDK.FK_SetGroupMatch(AnHandleIndex, dwGroupTwoOpendoor, lengh);
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"上传组合开门失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                else
                {
                    byte[] tmpAssembleData = new byte[2];
                    //这里对拿到的数组每两个，拿出来给用户应用
                    int nCount = 0;
                    int nSize = 0;
                    while (nCount < dwGroupTwoOpendoor.Length)
                    {
                        tmpAssembleData[0] = dwGroupTwoOpendoor[nCount];
                        tmpAssembleData[1] = dwGroupTwoOpendoor[nCount + 1];
                        short tmpNum = System.BitConverter.ToInt16(tmpAssembleData, 0);
                        TimeIntervalF390AssembleRecord tmpRecord = new TimeIntervalF390AssembleRecord();
                        foreach (var tmpItem in tmpRecord.AssembleList)
                        {
                            tmpItem.IsChecked = tmpNum.ToString().Contains((char)tmpItem.Tag);
                        }
                        indexResultCode.Add(nSize, tmpRecord);
                        nCount += 2;
                        nSize += 1;
                    }
                }
                Msg0x00000002Handler();

                resultAction(indexResult.ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }
        #endregion


        #region 配置
        /// <summary>
        /// 获取系统参数
        /// </summary>
        public override void Msg0x00000020Handler(DeviceInfoIndex m_DeviceInfoIndex, Action<YKTResultCode, Int32> resultAction)
        {
            int result;
            int PtrValue = 0;
            if (IsConnect)
            {
                Msg0x00000001Handler();

                // The enum value is passed as the info index, and PtrValue comes back as read. It
                // stays 0 when offline.
                result = F392SDK.FK_GetDeviceInfo(AnHandleIndex, (int)m_DeviceInfoIndex, ref PtrValue);
                ErrorCode indexResultCode = (ErrorCode)result;
                if (indexResultCode != ErrorCode.OK)
                {
                    Log.WriteLog($"获取系统参数失败 原因：{LanguageManager.GetString(indexResultCode)}");
                }
                Msg0x00000002Handler();

                resultAction(indexResultCode.ToYKTResultCode(), PtrValue);
                return;
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, PtrValue);
            }
        }

        /// <summary>
        /// 设置系统参数
        /// </summary>
        public override void Msg0x00000021Handler(DeviceInfoIndex m_DeviceInfoIndex, Int32 tmpValue, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();

                // The index and value are passed straight through. Nothing here checks that
                // tmpValue suits the chosen setting; the device's answer decides.
                int result = F392SDK.FK_SetDeviceInfo(AnHandleIndex, (int)m_DeviceInfoIndex, tmpValue);
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"设置系统参数失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                Msg0x00000002Handler();

                resultAction(indexResult.ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 获取服务器信息
        /// </summary>
        public override void Msg0x00000022Handler(Action<YKTResultCode, String, int, int> resultAction)
        {
            int result;
            string strIpAddress = String.Empty;//服务器IP地址
            int port = 0;//端口号
            int mode = 0;

            if (IsConnect)
            {
                Msg0x00000001Handler();

                // Address, port and mode return through ref parameters. Offline returns the empty
                // string and zeros.
                result = F392SDK.FK_GetServerNetInfo(AnHandleIndex, ref strIpAddress, ref port, ref mode);
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"获取服务器信息失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                Msg0x00000002Handler();

                resultAction(indexResult.ToYKTResultCode(), strIpAddress, port, mode);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, strIpAddress, port, mode);
            }
        }

        /// <summary>
        /// 设置服务器信息
        /// </summary>
        public override void Msg0x00000023Handler(String ip, Int32 port, Int32 serverMode, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();

                int result = F392SDK.FK_SetServerNetInfo(AnHandleIndex, ip, port, serverMode);
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"设置服务器信息失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                Msg0x00000002Handler();

                resultAction(indexResult.ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        ///  导入全部登记数据(USB文件)
        /// </summary>
        public override void Msg0x00000024Handler(String path, Action<YKTResultCode, Dictionary<Int32, DevToPersonnelRecord>> resultAction)
        {
            // Runs without an IsConnect check, so the bracket and the SDK calls happen even when
            // offline. It sets the USB file model with a fixed string, reads the file at path, and
            // drains its entries into records keyed by user ID.
            Msg0x00000001Handler();
            int result;
            //获取登记数据
            Dictionary<Int32, DevToPersonnelRecord> dic = new Dictionary<Int32, DevToPersonnelRecord>();
            //设置U盘文件的FK模块号
            result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "FOW638FFi3");
            //导入全部登记数据  仅限于设备具有USB存储功能才能正常使用  
            result = F392SDK.FK_USBReadAllEnrollDataFromFile(AnHandleIndex, path);
            ErrorCode indexResult = (ErrorCode)result;
            if (indexResult != ErrorCode.OK)
            {
                Log.WriteLog($"导入文件失败 原因：{LanguageManager.GetString(indexResult)}");
            }

            // The loop runs while result is 1, so a failed file read skips it. The caller gets the
            // file read's code, not the code that ended the loop.
            while (result == 1)
            {
                int p_UserID = 0;
                int p_BackupNumber = 0;
                int p_MachinePrivilege = 0;
                int p_IsOnlyValid = 0;
                // Each entry gets a new 20080-byte template, so a face template stored below keeps
                // its own array.
                byte[] p_Template = new byte[20080];
                uint p_Passworld = 0;
                // The name starts as 256 spaces before the call and is stored as the SDK returns
                // it.
                string p_UserName = new string(' ', 256);
                result = F392SDK.FK_USBGetOneEnrollData(AnHandleIndex, ref p_UserID, ref p_BackupNumber, ref p_MachinePrivilege, p_Template, ref p_Passworld, ref p_IsOnlyValid, ref p_UserName);

                if (result == 1)
                {
                    // The first entry for an ID builds the record and jumps back with continue.
                    // Later entries for the same ID fall through to the merge switch below, which
                    // applies the same per-backup rules.
                    if (!dic.ContainsKey(p_UserID))
                    {
                        DevToPersonnelRecord record = new DevToPersonnelRecord();
                        record.MachinePrivilege = (MachinePrivilege)p_MachinePrivilege;
                        record.PersonnelID = p_UserID;
                        record.IsUse = p_IsOnlyValid == 1;
                        record.Name = p_UserName;

                        BackupNumber backupNumber = (BackupNumber)p_BackupNumber;

                        switch (backupNumber)
                        {
                            case BackupNumber.BACKUP_PSW:
                                byte[] paswNum = new byte[40];
                                // The password uses the first 40 bytes of the template. The
                                // numeric value from the SDK wins; only when it is 0 is the text
                                // parsed, cut at the first NUL, so text "1234\0\0" gives 1234.
                                Array.Copy(p_Template, paswNum, 40);
                                record.Password = p_Passworld;
                                record.PasswordData = paswNum;
                                uint password = 0;
                                if (record.Password == 0)
                                {
                                    string pwsdStr = showCardorPasswd(paswNum);
                                    if (!string.IsNullOrWhiteSpace(pwsdStr))
                                    {
                                        if (pwsdStr.Contains('\0'))
                                        {
                                            if (UInt32.TryParse(pwsdStr.Substring(0, pwsdStr.IndexOf('\0')), out password))
                                            {
                                                record.Password = password;
                                            }
                                        }
                                        else
                                        {
                                            if (UInt32.TryParse(pwsdStr, out password))
                                            {
                                                record.Password = password;
                                            }
                                        }
                                    }
                                }
                                record.Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                byte[] cardNum = new byte[40];
                                Array.Copy(p_Template, cardNum, 40);
                                record.CardNo = p_Passworld;
                                record.CardNoData = cardNum;
                                if (record.CardNo == 0)
                                {
                                    string cardStr = showCardorPasswd(cardNum);
                                    if (!string.IsNullOrWhiteSpace(cardStr))
                                    {
                                        uint cardNo;
                                        // Card text is cut at the first NUL by Split('\0')[0]. For
                                        // text with or without a NUL, this gives the same digits
                                        // as the password's Substring path.
                                        if (UInt32.TryParse(cardStr.Split('\0')[0], out cardNo))
                                        {
                                            record.CardNo = cardNo;
                                        }
                                    }
                                }
                                record.Feature |= FeatureType.IDCard;
                                break;
                            case BackupNumber.BACKUP_Face:
                                // Face keeps the whole template array as the record's FaceBuffer,
                                // not a copy.
                                record.FaceBuffer = p_Template;
                                record.Feature |= FeatureType.Face;
                                break;
                            default:
                                // Fingerprints copy the first FP_DATA_SIZE bytes and take the
                                // lowest free key from 0. Three fingerprint entries for one user
                                // therefore become keys 0, 1 and 2 with FingerCount 3.
                                byte[] FpNum = new byte[FP_DATA_SIZE];
                                Array.Copy(p_Template, FpNum, FP_DATA_SIZE);
                                int index = 0;
                                while (record.FingerBuffer.ContainsKey(index))
                                {
                                    index++;
                                }
                                record.FingerCount += 1;
                                record.FingerBuffer.Add(index, FpNum);
                                record.Feature = record.Feature + (int)FeatureType.Fingerprint;
                                break;
                        }
                        dic.Add(p_UserID, record);
                        continue;
                    }
                    DevToPersonnelRecord devObj = dic[p_UserID];
                    switch ((BackupNumber)p_BackupNumber)
                    {
                        case BackupNumber.BACKUP_PSW:
                            byte[] paswNum = new byte[40];
                            Array.Copy(p_Template, paswNum, 40);
                            devObj.Password = p_Passworld;
                            devObj.PasswordData = paswNum;
                            uint password = 0;
                            if (devObj.Password == 0)
                            {
                                string pwsdStr = showCardorPasswd(paswNum);
                                if (!string.IsNullOrWhiteSpace(pwsdStr))
                                {
                                    if (pwsdStr.Contains('\0'))
                                    {
                                        if (UInt32.TryParse(pwsdStr.Substring(0, pwsdStr.IndexOf('\0')), out password))
                                        {
                                            devObj.Password = password;
                                        }
                                    }
                                    else
                                    {
                                        if (UInt32.TryParse(pwsdStr, out password))
                                        {
                                            devObj.Password = password;
                                        }
                                    }
                                }
                            }
                            devObj.Feature |= FeatureType.Pwd;
                            break;
                        case BackupNumber.BACKUP_CARD:
                            byte[] cardNum = new byte[40];
                            Array.Copy(p_Template, cardNum, 40);
                            devObj.CardNo = p_Passworld;
                            devObj.CardNoData = cardNum;
                            if (devObj.CardNo == 0)
                            {
                                string cardStr = showCardorPasswd(cardNum);
                                if (!string.IsNullOrWhiteSpace(cardStr))
                                {
                                    uint cardNo;
                                    if (UInt32.TryParse(cardStr.Split('\0')[0], out cardNo))
                                    {
                                        devObj.CardNo = cardNo;
                                    }
                                }
                            }
                            devObj.Feature |= FeatureType.IDCard;
                            break;
                        case BackupNumber.BACKUP_Face:
                            devObj.FaceBuffer = p_Template;
                            devObj.Feature |= FeatureType.Face;
                            break;
                        default:
                            byte[] FpNum = new byte[FP_DATA_SIZE];
                            Array.Copy(p_Template, FpNum, FP_DATA_SIZE);
                            int index = 0;
                            while (devObj.FingerBuffer.ContainsKey(index))
                            {
                                index++;
                            }
                            devObj.FingerCount += 1;
                            devObj.FingerBuffer.Add(index, FpNum);
                            devObj.Feature |= FeatureType.Fingerprint;
                            break;
                    }
                }
            }
            Msg0x00000002Handler();

            resultAction(indexResult.ToYKTResultCode(), dic);
        }

        /// <summary>
        /// 导出登记数据到USB文件
        /// </summary>
        public override void Msg0x00000025Handler(string path, List<DevToPersonnelRecord> recordList, Action<YKTResultCode, Dictionary<Int32, YKTResultCode>> resultAction)
        {
            Dictionary<Int32, YKTResultCode> resultDic = new Dictionary<Int32, YKTResultCode>();
            int result = 0;
            // The bracket opens before the IsConnect check, and both branches close it.
            Msg0x00000001Handler();
            if (IsConnect)
            {
                //设置U盘文件的FK模块号
                result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "FOW638FFi3");
                // Records are added one enrolment at a time with FK_USBSetOneEnrollData.
                // FK_USBWriteAllEnrollDataToFile then saves them to path at the very end.
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = (record, callback) =>
                {
                    // An empty or whitespace name is replaced by 256 spaces on the caller's record
                    // itself, so the change is still visible after the call.
                    if (string.IsNullOrWhiteSpace(record.Name))
                    {
                        record.Name = new string(' ', 256);
                    }
                    // Every fingerprint entry is written with the record's password, IsUse flag
                    // and name. A failed write calls callback and does not call nextAction for the
                    // remaining fingers.
                    CommFunction.AsynForeachList(record.FingerBuffer.ToList(), (keyPair, nextAction) =>
                    {
                        //0~9 为1~10个一般登记数据，10为条件登记数据(密码数据,不论是16个字符也好，8个字符也好，都需要50字节长)，
                        //11为条件登记数据(卡号)
                        result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (Int32)record.MachinePrivilege, keyPair.Value, (Int32)record.Password, record.IsUse ? 1 : 0, record.Name);
                        ErrorCode sepResult = (ErrorCode)result;
                        //成功
                        if (sepResult == ErrorCode.OK)
                        {
                            nextAction();
                            return;
                        }
                        else//错误
                        {
                            Log.WriteLog($"F370~390 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                            callback(sepResult.ToYKTResultCode());
                        }
                    }, () =>
                    {
                        callback(YKTResultCode.OK);
                    });
                };
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = (record, callback) =>
                {
                    if (string.IsNullOrWhiteSpace(record.Name))
                    {
                        record.Name = new string(' ', 256);
                    }
                    // Same length rule as the uploads: a face of 0 or 1 bytes is skipped with OK.
                    // There is no F370 check on this path.
                    if (record.FaceBuffer.Length > 1)
                    {
                        result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (Int32)record.MachinePrivilege, record.FaceBuffer, (Int32)record.Password, record.IsUse ? 1 : 0, record.Name);
                        ErrorCode sepResult = (ErrorCode)result;
                        if (sepResult != ErrorCode.OK)
                        {
                            Log.WriteLog($"F370~390 上传人脸数据失败 人员登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                        }
                        callback(sepResult.ToYKTResultCode());
                        return;
                    }
                    callback(YKTResultCode.OK);
                };
                Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = (record, type, callback) =>
                {
                    if (string.IsNullOrWhiteSpace(record.Name))
                    {
                        record.Name = new string(' ', 256);
                    }
                    BackupNumber machineBackupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                    byte[] pwsOrCardData = type == 0 ? record.PasswordData : record.CardNoData;
                    // Nothing is deleted first here. A password or card array of 0 or 1 bytes is
                    // simply not written and reports OK.
                    if (pwsOrCardData.Length > 1)
                    {
                        if (pwsOrCardData.Length != 1)
                        {
                            result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, (Int32)machineBackupNumber, (Int32)record.MachinePrivilege, pwsOrCardData, (Int32)record.Password, record.IsUse ? 1 : 0, record.Name);
                        }

                        ErrorCode sepResult = (ErrorCode)result;
                        //错误
                        if (sepResult != ErrorCode.OK)
                        {
                            Log.WriteLog($"F370~390 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(sepResult.ToYKTResultCode())}");
                        }
                        callback(sepResult.ToYKTResultCode());
                        return;
                    }
                    callback(YKTResultCode.OK);
                };

                CommFunction.AsynForeachList(recordList, new Action<DevToPersonnelRecord, Action>((record, nextAction) =>
                {
                    YKTResultCode resultCode2 = YKTResultCode.OK;
                    // The feature list comes from each record's own Feature bits, not from a mask
                    // argument, in the order fingerprint, face, password, card.
                    var tmpFeatureTypeList = new List<FeatureType>();
                    if (((int)record.Feature & (int)FeatureType.Fingerprint) == (int)FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    if (((int)record.Feature & (int)FeatureType.Face) == (int)FeatureType.Face)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Face);
                    }
                    if (((int)record.Feature & (int)FeatureType.Pwd) == (int)FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    if (((int)record.Feature & (int)FeatureType.IDCard) == (int)FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }
                    CommFunction.AsynForeachList(tmpFeatureTypeList, new Action<FeatureType, Action>((featureType, nextAction2) =>
                    {
                        switch (featureType)
                        {
                            case FeatureType.Fingerprint:
                                setFingerAction(record, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Face:
                                setFaceAction(record, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Pwd:
                                setPwdorCardAction(record, 0, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.IDCard:
                                setPwdorCardAction(record, 1, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                        }
                    }), () =>
                    {
                        // A duplicate ID in recordList keeps the result of its first occurrence.
                        if (!resultDic.ContainsKey(record.PersonnelID))
                        {
                            resultDic.Add(record.PersonnelID, resultCode2);
                        }
                        nextAction();
                    });
                }), () =>
                {
                    //导出全部登记数据  仅限于设备具有USB存储功能才能正常使用
                    result = F392SDK.FK_USBWriteAllEnrollDataToFile(AnHandleIndex, path);
                    // A failed file write is only logged. The caller still gets OK together with
                    // the per-record results.
                    ErrorCode indexResultCode = (ErrorCode)result;
                    if (indexResultCode != ErrorCode.OK)
                    {
                        Log.WriteLog($"F370~390 导出人员信息文件失败  原因：{LanguageManager.GetString(indexResultCode.ToYKTResultCode())}");
                    }
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic);
                });
                return;
            }
            // Offline still closes the bracket opened above before answering DeviceOffline with
            // the empty dictionary.
            Msg0x00000002Handler();

            resultAction(YKTResultCode.DeviceOffline, resultDic);
        }

        /// <summary>
        /// 清除所有用户和所有出入记录
        /// </summary>
        public override void Msg0x00000026Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();


                //调用接口 清除所有用户和所有出入记录
                int result = F392SDK.FK_ClearKeeperData(AnHandleIndex);
                // The device is re-enabled before the result is examined, so a failed clear is
                // logged after the bracket has closed.
                Msg0x00000002Handler();
                ErrorCode indexResult = (ErrorCode)result;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有用户与出入记录失败 原因：{LanguageManager.GetString(indexResult)}");
                }

                resultAction(indexResult.ToYKTResultCode());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 清除指定人员的某特定备份号数据
        /// </summary>
        public override void Msg0x00000027Handler(List<DevToPersonnelRecord> personnelList, Int32 m_RemoveBackupNumber, Action<Int32, YKTResultCode, Boolean> resultAction)
        {
            if (IsConnect)
            {
                // Removal kinds by m_RemoveBackupNumber: 0 all, 1 fingerprints, 2 card, 3
                // password, 4 face on F370 only. Each handled record gets its own callback, then
                // one final call with ID 0, OK and the end flag.
                int result = 0;
                if (null != personnelList && 0 < personnelList.Count)
                {
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setAllAction = (record, callback) =>
                    {
                        // Fingerprint removal covers backup numbers 0, 1 and 2 only, so a finger
                        // stored under any higher number stays. The delete results are not
                        // checked, and the step reports OK.
                        CommFunction.AsynForeachList(new List<int>() { 0, 1, 2 }, (index, nextAction) =>
                        {
                            //删除指定备份号的指纹登记数据
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                            nextAction();
                        }, () =>
                        {
                            // The all case removes password and card on top of the three fingers,
                            // but leaves the face.
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_PSW);
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_CARD);
                            callback(ErrorCode.OK.ToYKTResultCode());

                        });
                    };
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = (record, callback) =>
                    {
                        CommFunction.AsynForeachList(new List<int>() { 0, 1, 2 }, (index, nextAction) =>
                        {
                            //删除指定备份号的指纹登记数据
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                            nextAction();
                        }, () =>
                        {
                            callback(ErrorCode.OK.ToYKTResultCode());

                        });
                    };
                    Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = (record, callback) =>
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_Face);
                        ErrorCode indexResult = (ErrorCode)result;
                        callback(indexResult.ToYKTResultCode());
                    };
                    Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>> setPwdorCardAction = (record, type, callback) =>
                    {
                        BackupNumber machineBackupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)machineBackupNumber);
                        ErrorCode indexResult = (ErrorCode)result;
                        callback(indexResult.ToYKTResultCode());
                    };

                    Msg0x00000001Handler();
                    CommFunction.AsynForeachList(personnelList, new Action<DevToPersonnelRecord, Action>((record, nextAction) =>
                    {
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        switch (m_RemoveBackupNumber)
                        {
                            case 0://所有
                                setAllAction(record, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 1://指纹
                                setFingerAction(record, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 2://卡
                                setPwdorCardAction(record, 1, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 3://密码
                                setPwdorCardAction(record, 0, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 4://人脸
                                // On a model other than F370, the record is passed over with no
                                // per-record callback.
                                if (((MJNetDevice)Device).ObjectType == ObjectType.F370)
                                {
                                    setFaceAction(record, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        resultAction(record.PersonnelID, resultCode2, false);
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    nextAction();
                                }
                                break;
                        }
                    }), () =>
                    {
                        Msg0x00000002Handler();
                        resultAction(0, YKTResultCode.OK, true);
                    });
                    return;
                }
                resultAction(0, YKTResultCode.ParamsError, true);
                return;
            }
            resultAction(0, YKTResultCode.DeviceOffline, true);
        }

        /// <summary>
        /// 清除某特定备份号数据
        /// </summary>
        public virtual void Msg0x00000027HandlerV2(Int32 machinePersonnelID, Int32 m_RemoveBackupNumber, Action<int, YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Same removal kinds for one ID. The bracket is closed inside each case's
                // callback, after resultAction. The non-F370 face case closes it first and reports
                // ID 0 with OK.
                int result;
                Action<Action<YKTResultCode>> setAllAction = (callback) =>
                {
                    List<int> BackupNumberList = new List<int>() { 0, 1, 2 };
                    CommFunction.AsynForeachList(BackupNumberList, (index, nextAction) =>
                    {
                        //删除指定备份号的指纹登记数据
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, index);
                        nextAction();
                    }, () =>
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)BackupNumber.BACKUP_PSW);
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)BackupNumber.BACKUP_CARD);
                        callback(ErrorCode.OK.ToYKTResultCode());

                    });
                };
                Action<Action<YKTResultCode>> setFingerAction = (callback) =>
                {
                    List<int> BackupNumberList = new List<int>() { 0, 1, 2 };
                    CommFunction.AsynForeachList(BackupNumberList, (index, nextAction) =>
                    {
                        //删除指定备份号的指纹登记数据
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, index);
                        nextAction();
                    }, () =>
                    {
                        callback(ErrorCode.OK.ToYKTResultCode());

                    });
                };
                Action<Action<YKTResultCode>> setFaceAction = (callback) =>
                {
                    result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)BackupNumber.BACKUP_Face);
                    ErrorCode indexResult = (ErrorCode)result;
                    callback(indexResult.ToYKTResultCode());
                };
                Action<Int32, Action<YKTResultCode>> setPwdorCardAction = (type, callback) =>
                {
                    BackupNumber machineBackupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                    result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)machineBackupNumber);
                    ErrorCode indexResult = (ErrorCode)result;
                    callback(indexResult.ToYKTResultCode());
                };

                Msg0x00000001Handler();
                YKTResultCode resultCode2 = YKTResultCode.OK;
                switch (m_RemoveBackupNumber)
                {
                    case 0://取消所有特别权限
                        setAllAction((resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    case 1://指纹
                        setFingerAction((resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    case 2://卡
                        setPwdorCardAction(1, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    case 3://密码
                        setPwdorCardAction(0, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    case 4://人脸
                        if (((MJNetDevice)Device).ObjectType == ObjectType.F370)
                        {
                            setFaceAction((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(machinePersonnelID, resultCode2);
                                Msg0x00000002Handler();
                            });
                        }
                        else
                        {
                            Msg0x00000002Handler();
                            resultAction(0, YKTResultCode.OK);
                        }
                        break;
                }
                return;
            }
            resultAction(0, YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 取消指定人员特别权限
        /// </summary>
        public override void Msg0x00000028Handler(List<DevToPersonnelRecord> personnelList, Int32 m_PersonnelNumber, Action<Int32, YKTResultCode, Boolean> resultAction)
        {
            if (IsConnect)
            {
                int result = 0;
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setPrivilegeAction = (record, callback) =>
                {
                    //修改人员权限
                    result = F392SDK.FK_ModifyPrivilege(AnHandleIndex, record.PersonnelID, 0, m_PersonnelNumber);
                    ErrorCode indexResult = (ErrorCode)result;
                    callback(indexResult.ToYKTResultCode());
                };

                // The SDK lambda is built before the list check. A null or empty list gets
                // ParamsError with the end flag, and the device is never disabled.
                if (null != personnelList && 0 < personnelList.Count)
                {
                    Msg0x00000001Handler();
                    CommFunction.AsynForeachList(personnelList, new Action<DevToPersonnelRecord, Action>((record, nextAction) =>
                    {
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        setPrivilegeAction(record, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(record.PersonnelID, resultCode2, false);
                            nextAction();
                        });
                    }), () =>
                    {
                        Msg0x00000002Handler();
                        resultAction(0, YKTResultCode.OK, true);
                    });
                    return;
                }
                resultAction(0, YKTResultCode.ParamsError, true);

            }
            else
            {
                resultAction(0, YKTResultCode.DeviceOffline, true);
            }
        }

        /// <summary>
        /// 导出通行记录
        /// </summary>
        public override void Msg0x00000029Handler(String path, Action<YKTResultCode, List<SwingRecord>> resultAction)
        {
            int read_UserID = 0;
            int read_IsValid = 0;
            int read_InOut = 0;
            DateTime machineTime = DateTime.MinValue;

            int nResult = 0;
            List<SwingRecord> swingRecordList = new List<SwingRecord>();

            //加载通用记录数据
            nResult = F392SDK.FK_USBLoadGeneralLogDataFromFile(AnHandleIndex, path);//old_generalrecord_(temp).txt

            // The machine number comes from the file name between the last '_' and the last '.',
            // so "log_7.txt" gives "7". A name without '_' uses the whole path, and a missing '.'
            // after it makes Substring throw ArgumentOutOfRangeException.
            string tempStr = path.Substring(path.LastIndexOf("_") + 1);
            string numStr = tempStr.Substring(0, tempStr.LastIndexOf("."));

            // Runs without an IsConnect check or bracket, and the log file is already loaded
            // before the name is checked. A non-numeric part such as "(temp)" ends with
            // INVALID_PARAM and an empty list.
            if (int.TryParse(numStr, out int nMachineNumber))
            {
                ErrorCode indexResult = (ErrorCode)nResult;
                if (indexResult != ErrorCode.OK)
                {
                    Log.WriteLog($"导入通行记录文件失败 原因：{LanguageManager.GetString(indexResult)}");
                }
                else//成功
                {
                    //从机器记录中读取出有关进出记录数据
                    while (true)
                    {
                        // Each record read is tagged with the machine number parsed from the file
                        // name, together with its user ID, verify mode and time.
                        nResult = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref read_UserID, ref read_IsValid, ref read_InOut, ref machineTime);

                        if (nResult == 1)//操作成功
                        {
                            SwingRecord record = new SwingRecord();
                            record.MachineID = nMachineNumber;
                            record.PersonnelID = read_UserID;
                            record.Mode = (VerifyMode)read_IsValid;
                            record.DTime = machineTime;
                            swingRecordList.Add(record);
                            continue;
                        }
                        else
                        {
                            // A return of -7 marks the end of the log like any other non-1 code,
                            // and the loop stops either way.
                            if (nResult == -7) //OUT_OF_LOG_MARK_BOUND
                            {
                                nResult = 1;
                            }
                        }
                        break;
                    }
                }

                // The reported code is the file load's. A read loop that stops early therefore
                // still reports the load's result.
                resultAction(indexResult.ToYKTResultCode(), swingRecordList);
            }
            else
            {
                resultAction(ErrorCode.INVALID_PARAM.ToYKTResultCode(), swingRecordList);
            }
        }

        public void Msg0x0000002AHandler(String json, Action<YKTResultCode> resultAction)
        {

            if (IsConnect)
            {
                int maxLength = 102400;// 1024 * 100;
                // The StringBuilder is created with that capacity, holds the JSON command, and is
                // passed by ref to FK_HS_ExecJsonCmd. This variant reports only the converted code
                // and ignores any text left in the builder.
                StringBuilder sb = new StringBuilder(maxLength);
                sb.Append(json);
                ErrorCode code = (ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);

                var result = code.ToYKTResultCode();
                resultAction(result);
                return;
            }
            resultAction(YKTResultCode.DeviceOffline);
        }

        public void Msg0x0000002BHandler(String json, Action<YKTResultCode, String> resultAction)
        {
            if (IsConnect)
            {
                int maxLength = 102400;// 1024 * 100;
                StringBuilder sb = new StringBuilder(maxLength);
                sb.Append(json);
                ErrorCode code = (ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);

                var result = code.ToYKTResultCode();

                // This variant returns the builder's text after the call, which is whatever
                // FK_HS_ExecJsonCmd left in it.
                resultAction(result, sb.ToString());
                return;
            }
            resultAction(YKTResultCode.DeviceOffline, String.Empty);
        }
        #endregion

        #endregion

        /// <summary>
        /// 把结构转换为byte数组,把object类型转换为byte[]数组
        /// </summary>
        /// <param name="aStruct">需要转换的结构数据</param>
        /// <param name="aByteArray">转换后存放结构数据的数组</param>
        public static void ConvertStructureToByteArray(object aStruct, byte[] aByteArray)
        {
            // Serialises a struct into the caller's array through a temporary unmanaged block.
            // Marshal.SizeOf gives the size, StructureToPtr writes the struct, and Copy moves that
            // many bytes into aByteArray from offset 0. A too-small array returns without writing,
            // and any exception is logged and swallowed, so callers cannot tell success from
            // failure.
            try
            {
                IntPtr buffer = IntPtr.Zero;

                // For TIME_ZONE this is 32 bytes; a longer destination array keeps its bytes
                // beyond that untouched.
                int size = Marshal.SizeOf(aStruct);
                if (aByteArray.Length < size)
                {
                    return;
                }

                buffer = Marshal.AllocHGlobal(size);

                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure whose references would need freeing.
                Marshal.StructureToPtr(aStruct, buffer, false);
                Marshal.Copy(buffer, aByteArray, 0, size);
                Marshal.FreeHGlobal(buffer);

            }
            catch (Exception ex)
            {
                Log.WriteLog($"ConvertStructureToByteArray异常 原因：{ex.Message}");
            }
        }

        /// <summary>
        /// Request and reply layout for FK_HS_GetTimeZone. Fields marshal in declaration order:
        /// Size, TimeZoneId, then six 4-byte slots, 32 bytes in total. Init has to run before
        /// marshalling, so that TimeSlots holds the six elements that SizeConst declares.
        /// </summary>
        private struct TIME_ZONE
        {
            public int Size;//结构大小
            public int TimeZoneId;//时间段ID
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public TIME_SLOT[] TimeSlots;//时间段定义

            public void Init(int timeZoneID)
            {
                Size = SIZE_TIME_ZONE_STRUCT;
                TimeZoneId = timeZoneID;
                TimeSlots = new TIME_SLOT[TIME_SLOT_COUNT];
            }
        }

        /// <summary>
        /// Four bytes per slot, one byte each for the start and end hour and minute, so each value
        /// stays within 0 to 255.
        /// </summary>
        private struct TIME_SLOT
        {
            public byte StartHour;
            public byte StartMinute;
            public byte EndHour;
            public byte EndMinute;
        }
    }
}
