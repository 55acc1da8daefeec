/*
 * Drives an F372 fingerprint and door terminal through native F392SDK calls: each numbered Msg
 * handler turns one request into SDK calls on the connection handle AnHandleIndex and reports back
 * through a result callback. Connect opens that handle on a background task, and OnKeepAlive pings
 * the device and reads its clock on a timer, dropping the connection when either check fails. Most
 * handlers that touch the device wrap their SDK work between Msg0x00000001Handler and
 * Msg0x00000002Handler. The first sets IsBusy and disables the terminal, the second re-enables it
 * and clears IsBusy, and while IsBusy is set the keep-alive skips its checks. Handlers that
 * process several people or items walk their lists with CommFunction.AsynForeachList. They report
 * each item with a false flag and finish with one call whose flag is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// F372 设备的服务端
    /// </summary>
    public class F372ServerHandler : F390ServerHandler
    {
        #region 初始化

        /// <summary>
        /// Byte length of a marshaled TIME_ZONE: two 4-byte ints plus TIME_SLOT_COUNT slots of four
        /// bytes each, 4 + 4 + 6 × 4 = 32. Msg0x00000017Handler sizes its request buffer with this
        /// value, and ConvertStructureToByteArray copies nothing if the structure ever marshals
        /// larger than the buffer.
        /// </summary>
        protected const int SIZE_TIME_ZONE_STRUCT = 32;

        /// <summary>
        /// Request layout for reading one door time zone. Fields marshal in declaration order, so
        /// Size and TimeZoneId fill the first eight bytes and the slot array fills the remaining
        /// 24.
        /// </summary>
        private struct TIME_ZONE
        {
            /// <summary>
            /// Init sets this to the structure's own byte length, and it travels to the device as
            /// part of the request bytes.
            /// </summary>
            public int Size;
            public int TimeZoneId;
            /// <summary>
            /// ByValArray places exactly TIME_SLOT_COUNT slots inline in the structure instead of a
            /// pointer, which keeps the marshaled size fixed at 32 bytes.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = TIME_SLOT_COUNT)]
            public TIME_SLOT[] TimeSlots;
            /// <summary>
            /// 初始化结构体
            /// </summary>
            /// <param name="timeZoneID"></param>
            public void Init(int timeZoneID)
            {
                // Call this before marshaling. It stamps the size and the requested zone ID and
                // allocates the slot array at the full SizeConst length, so the marshaled array
                // matches the declared layout.
                Size = SIZE_TIME_ZONE_STRUCT;
                TimeZoneId = timeZoneID;
                TimeSlots = new TIME_SLOT[TIME_SLOT_COUNT];
            }
        }

        /// <summary>
        /// JSON协议发送命令格式
        /// </summary>
        private class JsonCMD
        {
            /// <summary>
            /// cmd carries the command name and param its argument object. Msg0x00000023Handler
            /// serializes an instance with JsonHelper.ToJson, so renaming these properties changes
            /// the JSON text sent to the device.
            /// </summary>
            public string cmd { get; set; }
            public ServerInfo param { get; set; }
        }

        /// <summary>
        /// JSON协议服务端信息格式
        /// </summary>
        private class ServerInfo
        {
            /// <summary>
            /// Used both to build the set command in Msg0x00000023Handler and as the target type
            /// when Msg0x00000022Handler turns the device's reply into an object.
            /// </summary>
            public ServerInfo(string ip,int port)
            {
                server_ip = ip;
                server_port = port;
            }
            public string server_ip { get; set; }
            public int server_port { get; set; }
        }

        /// <summary>
        /// 时间段结构体
        /// </summary>
        private struct TIME_SLOT
        {
            /// <summary>
            /// Each slot is four single-byte fields, four bytes in all, holding an hour and minute
            /// for the start and for the end.
            /// </summary>
            public byte StartHour;
            public byte StartMinute;
            public byte EndHour;
            public byte EndMinute;
        }

        /// <summary>
        /// 时间段数量
        /// </summary>
        public const int TIME_SLOT_COUNT = 6;

        /// <summary>
        /// Guards Connect: it is set before the connection task is queued and cleared when the task
        /// finishes. A second Connect during that time is answered with false at once instead of
        /// opening another handle.
        /// </summary>
        private bool isConnectBusy = false;

        /// <summary>
        /// Passes the device straight to the base handler. Connect later reads it back through
        /// Device as an MJNetDevice to get the IP address.
        /// </summary>
        public F372ServerHandler(MJNetDevice device) : base(device) { }

        #endregion


        #region 方法
        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Connect(Action<bool> resultAction = null)
        {
            // The MJNetDevice cast supplies the IP address used both in the log text and in the
            // SDK connect call inside the task.
            var device = Device as MJNetDevice;
            // Only one connection attempt runs at a time. The else branch answers a concurrent
            // call with false without touching the handle or raising any event.
            if (!isConnectBusy)
            {
                isConnectBusy = true;
                try
                {
                    // The blocking SDK connect runs on a thread-pool task, so Connect returns
                    // immediately. resultAction and the connect or disconnect events are invoked
                    // later from that task's thread, not from the caller's.
                    Task.Factory.StartNew(() =>
                    {
                        int errorCode = 0;
                        Log.WriteLog($"正在连接F372 IP：{device.IP}");
                        // errorCode is passed to FK_ConnectNet by value, so the SDK cannot report
                        // anything back through it. The value assigned here is only what is sent.
                        errorCode = 1261;
                        // An existing handle is closed first so that reconnecting does not leave
                        // the earlier SDK connection open. Throughout this class a positive
                        // AnHandleIndex is the test for a live handle.
                        if (AnHandleIndex > 0)
                        {
                            F392SDK.FK_DisConnect(AnHandleIndex);
                        }
                        // MachineNum, ServerPort and TimeOutMillSec come from the base handler.
                        // The SDK returns a positive handle on success, and that return value
                        // alone decides which event fires below.
                        AnHandleIndex = F392SDK.FK_ConnectNet((int)MachineNum, device.IP, ServerPort, TimeOutMillSec, 0, 0, errorCode);
                        // On success the connect event fires before the keep-alive timer starts,
                        // so OnDeviceConnect handlers already see the new handle stored in
                        // AnHandleIndex.
                        if (AnHandleIndex > 0)
                        {
                            OnDeviceConnect(new DeviceEventArgs(this));
                            StartKeepAliveTime();
                        }
                        else
                        {
                            // A failed connect raises the disconnect event, so every attempt that
                            // reaches the SDK ends with exactly one of the two events.
                            OnDeviceDisConnect(new DeviceEventArgs(this));
                        }
                        // The busy flag is cleared only after resultAction returns. A caller that
                        // calls Connect again from inside the callback is therefore still answered
                        // as busy with false.
                        resultAction?.Invoke(AnHandleIndex > 0);
                        isConnectBusy = false;
                    });
                }
                catch (Exception ex)
                {
                    //连接出错，直接释放。
                    isConnectBusy = false;
                    Log.WriteLog($"连接F372设备异常 IP:{device.IP} 端口：{ServerPort} 原因：{ex.Message}");
                    // The catch reports the current handle state rather than a plain false, so a
                    // caller can be told true when an earlier connection is still held.
                    resultAction?.Invoke(AnHandleIndex > 0);
                }
            }
            else
            {
                //正忙
                Log.WriteLog($"连接F372繁忙 IP:{device.IP}");
                resultAction?.Invoke(false);
            }
        }

        /// <summary>
        /// 断开设备
        /// </summary>
        /// <param name="resultAction"></param>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            // Only a positive handle is passed to FK_DisConnect, but whenever IsConnect holds the
            // handle is reset to -2. The positive-handle checks in this class treat that value as
            // no connection.
            try
            {
                if (IsConnect)
                {
                    if (AnHandleIndex > 0)
                    {
                        Log.WriteLog($"准备断开指纹机连接 设备名：{Device.Name} ，时间：{DateTime.Now.ToString()}");
                        F392SDK.FK_DisConnect(AnHandleIndex);
                        Log.WriteLog($"断开指纹机连接完成 设备名：{Device.Name}，时间：{DateTime.Now.ToString()}");
                    }
                    AnHandleIndex = -2;
                }
                // resultAction gets true whether or not anything was connected. If the SDK call
                // throws, the catch only logs and the callback is not invoked.
                resultAction?.Invoke(true);
            }
            catch (Exception ex)
            {
                Log.WriteLog($"断开指纹机连接时异常 设备名：{Device.Name} ，标识：{Device.Identity}，原因：{ex.Message}");
            }
        }

        /// <summary>
        /// 关闭指纹机连接
        /// </summary>
        public override void Close()
        {
            // Same teardown as DisConnect but with no callback, for callers that only need the
            // handle released.
            try
            {
                if (IsConnect)
                {
                    if (AnHandleIndex > 0)
                    {
                        Log.WriteLog($"准备断开指纹机连接 设备名：{Device.Name} ，时间：{DateTime.Now.ToString()}");
                        F392SDK.FK_DisConnect(AnHandleIndex);
                        Log.WriteLog($"断开指纹机连接完成 设备名：{Device.Name}，时间：{DateTime.Now.ToString()}");
                    }
                    AnHandleIndex = -2;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"断开指纹机连接时异常 设备名：{Device.Name} ，标识：{Device.Identity}，原因：{ex.Message}");
            }
        }

        /// <summary>
        /// 心跳响应
        /// </summary>
        protected override void OnKeepAlive()
        {
            // 停止心跳
            StopKeepAliveTime();

            // The timer was stopped first so a slow check cannot overlap the next tick. Every
            // branch that keeps the connection restarts the timer, while the branches that call
            // DisConnect leave it stopped here.
            try
            {
                if (IsConnect)
                {
                    // While IsBusy is set by Msg0x00000001Handler the device is not queried and
                    // the timer is simply restarted, so the heartbeat does not interleave its
                    // clock read with a disabled-terminal operation.
                    if (!IsBusy)
                    {
                        // A failed ping disconnects without calling the SDK. A successful ping is
                        // followed by a clock read through Msg0x00000003Handler, which checks that
                        // the handle works and supplies the time for CheckValidTime.
                        if (NetHelper.Ping((Device as MJNetDevice).IP))
                        {
                            //检查设备是否可连接
                            Msg0x00000003Handler((dateTime, resultCode) =>
                            {
                                //查询状态成功
                                if (resultCode.IsOK())
                                {
                                    //校准设备时间
                                    CheckValidTime(dateTime);
                                    // On success a fresh Online state object replaces StateInfo.
                                    // The failure paths below only change State on the existing
                                    // object, so nothing is marked Offline while StateInfo is
                                    // still null.
                                    var stateInfo = new DeviceStateInfo() { State = DeviceState.Online };
                                    StateInfo = stateInfo;
                                    //门状态查询完成
                                    OnDoorState(new DeviceEventArgs(this));
                                    // 开启心跳
                                    StartKeepAliveTime();
                                }
                                else
                                {
                                    if (StateInfo != null)
                                    {
                                        StateInfo.State = DeviceState.Offline;
                                    }
                                    // DisConnect invokes its callback synchronously, so
                                    // OnDeviceDisConnect fires before OnKeepAlive returns. The
                                    // disconnect is therefore visible to listeners on this same
                                    // tick.
                                    this.DisConnect((result) =>
                                    {
                                        OnDeviceDisConnect(new DeviceEventArgs(this));
                                    });
                                }
                            });
                        }
                        else
                        {
                            this.DisConnect((result) =>
                            {
                                OnDeviceDisConnect(new DeviceEventArgs(this));
                            });
                        }
                    }
                    else
                    {
                        // 开启心跳
                        StartKeepAliveTime();
                    }
                }
                else
                {
                    try
                    {
                        // With no connection the heartbeat records Offline on any existing state
                        // object and keeps the timer running. This branch makes no attempt to
                        // reconnect.
                        if (!IsConnect && StateInfo != null)
                        {
                            StateInfo.State = DeviceState.Offline;
                        }
                        // 开启心跳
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
                // Any exception in the checks is logged and the timer restarted, so one failing
                // tick does not end the heartbeat.
                Log.WriteLog($"设备型号：{DeviceType.ToString()} 心跳包接收异常 原因:{ex.Message}");
                //开启心跳。
                StartKeepAliveTime();
            }
        }

        /// <summary>
        /// 禁用终端指令
        /// </summary>
        public override void Msg0x00000001Handler()
        {
            // IsBusy is raised even when not connected, before the disable command, so OnKeepAlive
            // backs off from this point on. Every handler that calls this must reach
            // Msg0x00000002Handler on all paths, or the heartbeat checks stay suspended.
            IsBusy = true;
            if (IsConnect)
            {
                // FK_EnableDevice gets 0 here and 1 in Msg0x00000002Handler. Its return value is
                // not checked in either place.
                F392SDK.FK_EnableDevice(AnHandleIndex, 0);
            }
        }

        /// <summary>
        /// 启用终端指令
        /// </summary>
        public override void Msg0x00000002Handler()
        {
            if (IsConnect)
            {
                F392SDK.FK_EnableDevice(AnHandleIndex, 1);
            }
            // IsBusy is cleared after the enable call. It is cleared even if the connection was
            // lost since the matching disable, so the heartbeat resumes either way.
            IsBusy = false;
        }

        /// <summary>
        /// 查询指纹机时间
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000003Handler(Action<DateTime, YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The SDK fills dTime through the ref argument. On failure the callback still
                // receives whatever dTime then holds, starting from DateTime.MinValue, together
                // with the converted error code.
                DateTime dTime = DateTime.MinValue;
                var result = F392SDK.FK_GetDeviceTime(AnHandleIndex, ref dTime);
                resultAction(dTime, ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(DateTime.MinValue, YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 设置指纹机的时间
        /// </summary>
        /// <param name="dTime"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000004Handler(DateTime dTime, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Setting the clock runs between disable and enable, and the code is converted
                // only after the terminal is re-enabled. A failed set therefore still leaves the
                // terminal enabled.
                Msg0x00000001Handler();
                var result = F392SDK.FK_SetDeviceTime(AnHandleIndex, dTime);
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 查询闹钟
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000005Handler(Action<YKTResultCode, byte[]> resultAction)
        {
            // The buffer is TIME_SLOT_COUNT × 12 = 72 bytes and is allocated before the connection
            // check. Even the offline reply carries a zero-filled 72-byte array rather than null.
            byte[] result = new byte[TIME_SLOT_COUNT * 12];
            if (IsConnect)
            {
                int bellCount = 0;
                Msg0x00000001Handler();
                // bellCount receives a count from the SDK but is not passed on. The caller gets
                // only the raw 72-byte buffer and must decode it itself.
                var errorCode = F392SDK.FK_GetBellTime(AnHandleIndex, ref bellCount, result);
                ErrorCode errMsg = (ErrorCode)errorCode;
                // A failure is logged but not hidden. The buffer is still returned alongside the
                // error code, holding whatever the SDK left in it.
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"下载闹钟失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)errorCode), result);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, result);
            }
        }

        /// <summary>
        /// 下传闹钟
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="resultAction"></param>

        public override void Msg0x00000006Handler(byte[] buffer, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The count sent is fixed at 24 whatever the buffer's length, so the caller must
                // supply the buffer in the layout the SDK expects for that count.
                int bellCount = 24;
                Msg0x00000001Handler();
                int result = F392SDK.FK_SetBellTime(AnHandleIndex, bellCount, buffer);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"下载闹钟失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 查询人数
        /// </summary>
        /// <param name="ManID"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000007Handler(GetAmountType m_GetAmountType, Action<Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>> resultAction)
        {
            // Results are grouped by result code, but only codes that pass IsOK are added, so a
            // failed query leaves its type out of the map. The outer map is empty when offline or
            // when every query failed.
            var resultDic = new Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>();
            if (IsConnect)
            {
                var amountList = new List<GetAmountType>();
                // Splits the flag mask into the single enum values it contains. For example, Admin
                // | Finger yields a list of just those two, which are then queried one at a time.
                foreach (GetAmountType tmpItem in Enum.GetValues(typeof(GetAmountType)))
                {
                    if ((m_GetAmountType & tmpItem) == tmpItem)
                    {
                        amountList.Add(tmpItem);
                    }
                }
                Msg0x00000001Handler();
                CommFunction.AsynForeachList(amountList, (sItem, nextAction) =>
                {
                    if ((m_GetAmountType & sItem) == sItem)
                    {
                        // count and result are reset for each item, so a failed query does not
                        // inherit the previous type's count. A type that reaches no case keeps
                        // result 0, which is converted like any SDK return.
                        int count = 0;
                        int result = 0;
                        // Each type maps to a fixed selector for FK_GetDeviceStatus: Admin 1,
                        // Personnel 2, Finger 3, Password 4, RegisterCard 5, AllNormalRecord 6,
                        // UnreadNormalRecord 7, Face 8, UnreadAdminRecord 9. UnreadNormalRecord is
                        // listed before AllNormalRecord, so go by the numbers, not the case order,
                        // when editing.
                        switch (sItem)
                        {
                            case GetAmountType.Admin:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 1, ref count);
                                break;
                            case GetAmountType.Personnel:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 2, ref count);
                                break;
                            case GetAmountType.Finger:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 3, ref count);
                                break;
                            case GetAmountType.Password:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 4, ref count);
                                break;
                            case GetAmountType.RegisterCard:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 5, ref count);
                                break;
                            case GetAmountType.UnreadNormalRecord:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 7, ref count);
                                break;
                            case GetAmountType.AllNormalRecord:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 6, ref count);
                                break;
                            case GetAmountType.Face:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 8, ref count);
                                break;
                            case GetAmountType.UnreadAdminRecord:
                                result = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 9, ref count);
                                break;
                        }
                        var currentResult = ResultCodeConverter.ToYKTResultCode((ErrorCode)result);
                        if (currentResult.IsOK())
                        {
                            // The first OK query creates the inner map for its code and later ones
                            // add to it. The ContainsKey check keeps a type from being added twice
                            // even if it appeared twice in the list.
                            if (!resultDic.ContainsKey(currentResult))
                            {
                                resultDic.Add(currentResult, new Dictionary<GetAmountType, int> { { sItem, count } });
                            }
                            else if (!resultDic[currentResult].ContainsKey(sItem))
                            {
                                resultDic[currentResult].Add(sItem, count);
                            }
                        }
                    }

                    // nextAction runs for every item, success or not, so one failed query does not
                    // stop the walk. The completion step re-enables the terminal before handing
                    // back the map.
                    nextAction();
                }, () =>
                {
                    Msg0x00000002Handler();
                    resultAction(resultDic);
                });
            }
            else
            {
                resultAction(resultDic);
            }
        }

        /// <summary>
        /// 下载头像文件
        /// </summary>
        /// <param name="personnelID"></param>
        /// <param name="type"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000008Handler(int personnelID, int type, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] imgBuffer = null;
            if (IsConnect)
            {
                int privilage = 0;
                byte[] pwdOrCardBuff = null;
                int pwdOrCardSize = 0;
                //获取密码
                BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                F392SDK.FK_GetEnrollData(AnHandleIndex, (int)MachineNum, (int)num, ref privilage, pwdOrCardBuff, ref pwdOrCardSize);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, imgBuffer);
            }
        }

        /// <summary>
        /// 上传头像文件
        /// </summary>
        /// <param name="personnelID"></param>
        /// <param name="type"></param>
        /// <param name="pwdOrCardBuff"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000009Handler(int personnelID, int type, byte[] pwdOrCardBuff, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public override void Msg0x0000000AHandler(int personnelID, int index, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] retBuff = null;
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, retBuff);
            }
        }

        /// <summary>
        /// 获取指纹
        /// </summary>
        /// <param name="personnelID"></param>
        /// <param name="fingerBufferDic"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x0000000BHandler(int personnelID, Dictionary<int, byte[]> fingerBufferDic, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public override void Msg0x0000000CHandler(int personnelID, Action<YKTResultCode, Dictionary<int, byte[]>> resultAction)
        {
            Dictionary<int, byte[]> retDic = null;
            retDic = new Dictionary<int, byte[]>();
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, retDic);
            }
        }

        public override void Msg0x0000000DHandler(int personnelID, Dictionary<int, byte[]> faceBufferDic, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public override void Msg0x0000000EHandler(Action<YKTResultCode, DevToPersonnelRecord, bool> resultAction)
        {
            // Keyed by personnel ID, so the SDK's listing of one entry per backup collapses into
            // one record per person.
            Dictionary<int, DevToPersonnelRecord> DevToPersonnelRecords = null;
            DevToPersonnelRecords = new Dictionary<int, DevToPersonnelRecord>();

            if (IsConnect)
            {
                // The terminal stays disabled for the whole two-pass read. That covers the ID
                // listing and then the per-person name, door, password and card reads, until the
                // completion step or the empty-listing branch re-enables it.
                Msg0x00000001Handler();
                int personnelID = 0; //工号
                int backupNumber = 0; //备份号
                int apnMachinePrivilege = 0; // 权限
                int tmpValue = 0; //过时间

                int result = F392SDK.FK_ReadAllUserID(AnHandleIndex);
                // FK_ReadAllUserID prepares the listing and returns 1 on success. Any other value
                // is treated like an empty device and reported as OK with no record and the final
                // flag.
                if (result == 1)
                {
                    int hasValue = 1;
                    int readTimes = 0;
                    // FK_GetAllUserID returns 1 while entries remain and fills the ref arguments
                    // with one entry per call. The first non-1 return ends the loop.
                    while (hasValue == 1)
                    {
                        readTimes++;
                        hasValue = F392SDK.FK_GetAllUserID(AnHandleIndex, ref personnelID, ref backupNumber, ref apnMachinePrivilege, ref tmpValue);
                        if (hasValue != 1)
                        {
                            break;
                        }
                        // The first entry seen for an ID fixes its privilege and its IsUse flag,
                        // where tmpValue 1 means in use. Later entries for the same ID only add
                        // features.
                        if (!DevToPersonnelRecords.ContainsKey(personnelID))
                        {
                            var personnelObj = new DevToPersonnelRecord()
                            {
                                MachinePrivilege = (MachinePrivilege)apnMachinePrivilege,
                                PersonnelID = personnelID,
                                IsUse = tmpValue == 1
                            };
                            DevToPersonnelRecords.Add(personnelID, personnelObj);
                        }
                        // Every backup number other than the password and card ones counts as a
                        // fingerprint. For example, entries 0, 1 and BACKUP_PSW for user 5 give
                        // Feature Fingerprint | Pwd and FingerCount 2.
                        switch ((BackupNumber)backupNumber)
                        {
                            case BackupNumber.BACKUP_PSW:
                                DevToPersonnelRecords[personnelID].Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                DevToPersonnelRecords[personnelID].Feature |= FeatureType.IDCard;
                                break;
                            default:
                                DevToPersonnelRecords[personnelID].Feature |= FeatureType.Fingerprint;
                                DevToPersonnelRecords[personnelID].FingerCount += 1;
                                break;
                        }
                    }

                    //逐个读取
                    var personnelList = DevToPersonnelRecords.ToList();
                    // The second pass handles one person at a time, using the IDs gathered above.
                    // It reuses result, apnMachinePrivilege and tmpValue from the outer scope as
                    // scratch outputs, so their first-pass values are overwritten.
                    CommFunction.AsynForeachList(personnelList, (item, nextAction) =>
                    {
                        string personnelName = string.Empty;
                        // A failed name read is logged and the record keeps its default Name. The
                        // remaining reads for that person still run.
                        result = F392SDK.FK_GetUserName(AnHandleIndex, item.Key, ref personnelName);
                        if (result == 1)
                        {
                            item.Value.Name = personnelName;
                        }
                        else
                        {
                            Log.WriteLog($"获取人员姓名失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                        }

                        //下载时间段码
                        int structSize = 84;//(84) + 24 + 24 + 4
                        // The 84-byte buffer is both request and reply. The structure goes in with
                        // the command name and ID, and the SDK works on the buffer in place. On a
                        // 1 result the buffer is unmarshaled back to read the weekly pass times
                        // and the validity dates.
                        byte[] timeBuff = new byte[structSize];
                        var timeIntervalStruct = new ExtCmd_USERDOORINFO();
                        timeIntervalStruct.Init("ECMD_GetUserDoorInfo", (uint)item.Key);
                        F392SDK.ConvertStructureToByteArray(timeIntervalStruct, timeBuff);
                        result = F392SDK.FK_ExtCommand(AnHandleIndex, timeBuff);
                        if (result == 1)
                        {
                            timeIntervalStruct = (ExtCmd_USERDOORINFO)F392SDK.ConvertByteArrayToStructure(timeBuff, typeof(ExtCmd_USERDOORINFO));
                            item.Value.WeekPassTimeBuffer = timeIntervalStruct.WeekPassTime;
                            DateTime startDate;
                            // The date parts are joined as year-month-day text and parsed. Parts
                            // that form no valid date, such as the year 1900 with month and day 0
                            // that Msg0x00000019Handler writes for an unset date, fail TryParse
                            // and leave StartTime unchanged. EndTime follows the same rule.
                            if (DateTime.TryParse($"{timeIntervalStruct.StartYear}-{timeIntervalStruct.StartMonth}-{timeIntervalStruct.StartDay}", out startDate))
                            {
                                item.Value.StartTime = startDate;
                            }
                            DateTime endDate;
                            if (DateTime.TryParse($"{timeIntervalStruct.EndYear}-{timeIntervalStruct.EndMonth}-{timeIntervalStruct.EndDay}", out endDate))
                            {
                                item.Value.EndTime = endDate;
                            }
                        }

                        //下载密码与卡号
                        if ((item.Value.Feature & FeatureType.Pwd) == FeatureType.Pwd)
                        {
                            // Password and card are fetched only for people whose first pass
                            // showed that backup. Each is read into a 40-byte buffer that is kept
                            // verbatim in PasswordData or CardNoData for later re-upload.
                            byte[] pwdDataBuff = new byte[40];
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (int)BackupNumber.BACKUP_PSW, ref apnMachinePrivilege, pwdDataBuff, ref tmpValue);
                            if (result == 1)
                            {
                                uint pwd;
                                // showCardorPasswd from the base handler turns the raw buffer into
                                // text. Password is set only when that text parses as a uint;
                                // otherwise it keeps its default, while PasswordData is stored
                                // either way.
                                var pwdStr = this.showCardorPasswd(pwdDataBuff);
                                item.Value.PasswordData = pwdDataBuff;
                                if (!string.IsNullOrWhiteSpace(pwdStr))
                                {
                                    if (uint.TryParse(pwdStr, out pwd))
                                    {
                                        item.Value.Password = pwd;
                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog($"获取人员密码失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                            }
                        }

                        if ((item.Value.Feature & FeatureType.IDCard) == FeatureType.IDCard)
                        {
                            byte[] cardDataBuff = new byte[40];
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (int)BackupNumber.BACKUP_CARD, ref apnMachinePrivilege, cardDataBuff, ref tmpValue);
                            if (result == 1)
                            {
                                uint cardNo;
                                // Same handling as the password: the raw bytes are always kept,
                                // and CardNo is set only when the text parses as a uint. A number
                                // above 4294967295 therefore leaves CardNo at its default.
                                var cardStr = this.showCardorPasswd(cardDataBuff);
                                item.Value.CardNoData = cardDataBuff;
                                if (!string.IsNullOrWhiteSpace(cardStr))
                                {
                                    if (uint.TryParse(cardStr, out cardNo))
                                    {
                                        item.Value.CardNo = cardNo;
                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog($"获取人员卡号失败 ID：{item.Key} 原因：{LanguageManager.GetString((ErrorCode)result)}");
                            }
                        }
                        // Each person is reported as soon as all of their reads are done, with the
                        // final flag false. The closing call after the walk passes a null record
                        // with true, so callers must check the flag before using the record.
                        resultAction(YKTResultCode.OK, item.Value, false);
                        nextAction();
                    }, () =>
                    {
                        Msg0x00000002Handler();
                        resultAction(YKTResultCode.OK, null, true);
                    });
                }
                else
                {
                    // When the ID listing cannot be started, the terminal is re-enabled and the
                    // result is OK with no records.
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, null, true);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }

        public override void Msg0x0000000FHandler(int personnelID, Action<YKTResultCode, string> resultAction)
        {
            string faceImgPath = string.Empty;
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, faceImgPath);
            }
        }

        public override void Msg0x00000010Handler(int readMark, Action<YKTResultCode, Dictionary<int, List<CardRecord>>, bool> resultAction)
        {
            // One dictionary, keyed by personnel ID, is reused for every batch and cleared right
            // after each intermediate callback. A callback that keeps the reference will find it
            // emptied, so it must copy what it needs.
            Dictionary<int, List<CardRecord>> DevToCardRecords = new Dictionary<int, List<CardRecord>>();
            if (IsConnect)
            {
                this.Msg0x00000001Handler();
                var recordStep = 0;
                int personnelID = 0;//工号
                int verifyType = 0;   //验证类型
                int ioMode = 0;
                DateTime date = DateTime.MinValue;
                // readMark is passed straight to FK_LoadGeneralLogData, which loads the records to
                // be read. Only a 1 result starts the read loop.
                var errorType = F392SDK.FK_LoadGeneralLogData(AnHandleIndex, readMark);
                if (errorType == 1)
                {
                    var hasValue = 1;
                    while (hasValue == 1)
                    {
                        // FK_GetGeneralLogData returns 1 per record, filling the ref arguments.
                        // Any other value ends the loop, and the code does not tell end of data
                        // apart from an error.
                        hasValue = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref personnelID, ref verifyType, ref ioMode, ref date);
                        if (hasValue == 1)
                        {
                            recordStep += 1;
                            var record = new CardRecord();
                            record.PersonnelID = personnelID;
                            record.VerifyMode = (VerifyMode)verifyType;
                            record.IOMode = (InOutMode)ioMode;
                            record.CreateTime = date;
                            // The cast a few lines up is always replaced here. 0x20000000 becomes
                            // LOG_PASSVERIFY, 0x30000000 becomes LOG_CARDVERIFY, and every other
                            // value becomes LOG_FPVERIFY.
                            if (verifyType == 0x20000000)
                            {
                                record.VerifyMode = VerifyMode.LOG_PASSVERIFY;
                            }
                            else if (verifyType == 0x30000000)
                            {
                                record.VerifyMode = VerifyMode.LOG_CARDVERIFY;
                            }
                            else
                            {
                                record.VerifyMode = VerifyMode.LOG_FPVERIFY;
                            }
                            if (!DevToCardRecords.ContainsKey(record.PersonnelID))
                            {
                                DevToCardRecords.Add(record.PersonnelID, new List<CardRecord>() { record });
                            }
                            else
                            {
                                DevToCardRecords[record.PersonnelID].Add(record);
                            }

                            // Records are handed out in batches of 50 with the final flag false.
                            // For example, 120 records give two batches of 50 and then a final
                            // call holding the last 20 with true, while exactly 100 give two
                            // batches and a final call with an empty dictionary.
                            if (recordStep == 50)
                            {
                                resultAction(YKTResultCode.OK, DevToCardRecords, false);
                                DevToCardRecords.Clear();
                                recordStep = 0;
                            }
                        }
                    }
                    // After the loop the remainder, between zero and 49 records, goes out with the
                    // final flag true, after the terminal is re-enabled.
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, DevToCardRecords, true);
                }
                else
                {
                    Msg0x00000002Handler();
                    // A load result of -8 is rewritten to 1 before conversion, so it is reported
                    // the same as a successful load with no records. Other failures are converted
                    // and returned with the final flag.
                    if (errorType == -8)
                    {
                        errorType = 1;
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)errorType), DevToCardRecords, true);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, DevToCardRecords, true);
            }
        }

        /// <summary>
        /// 门禁 读人员刷卡记录
        /// </summary>
        /// <param name="perID"></param>
        /// <param name="readMark"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000011Handler(Action<YKTResultCode, List<CardRecord>> resultAction)
        {
            List<CardRecord> DevToCardRecords = new List<CardRecord>();
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, DevToCardRecords);
            }
        }

        public override void Msg0x00000012Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 清除所有用户
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000013Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Clearing all enrolled users runs with the terminal disabled. The terminal is
                // re-enabled before the result is inspected, so a failure still leaves it enabled.
                Msg0x00000001Handler();
                var result = F392SDK.FK_EmptyEnrollData(AnHandleIndex);
                Msg0x00000002Handler();
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有用户失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 清除所有记录
        /// </summary>
        /// <param name="classID"></param>
        /// <param name="resultAction"></param>

        public override void Msg0x00000014Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // Same pattern as Msg0x00000013Handler, applied to the general log records through
                // FK_EmptyGeneralLogData.
                var result = F392SDK.FK_EmptyGeneralLogData(AnHandleIndex);
                Msg0x00000002Handler();
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有记录失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 执行门指令
        /// </summary>
        /// <param name="state"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000015Handler(DoorState state, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The door command is sent as the DoorState's integer value while the terminal is
                // disabled. A second FK_SetDoorStatus with 0 follows after re-enabling; only the
                // first call's result is reported and the second's return value is discarded.
                var result = F392SDK.FK_SetDoorStatus(AnHandleIndex, (int)state);
                Msg0x00000002Handler();
                F392SDK.FK_SetDoorStatus(AnHandleIndex, 0);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"执行门指令失败 动作：{state} 原因：{LanguageManager.GetString(errMsg)}");
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 门禁 上载时间段  组
        /// </summary>
        /// <param name="perID"></param>
        /// <param name="groupID"></param>
        /// <param name="aTimeInterval"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000016Handler(Dictionary<int, NoEntryTimeInterval> timeInterValDic, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // Holds one entry per input key with that key's upload result. A null dictionary or an
            // offline device gives an empty map with no separate error code.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();

            if (IsConnect && timeInterValDic != null)
            {
                int result = 0;

                Msg0x00000001Handler();
                foreach (var item in timeInterValDic)
                {
                    //开始发送
                    byte[] TimeArea = item.Value.Convert(item.Key).Write();

                    // Each interval is converted with its key as the zone ID and serialized by
                    // Write, and the bytes go to FK_HS_SetTimeZone. A failure is logged and
                    // recorded for that key without stopping the remaining keys.
                    result = F392SDK.FK_HS_SetTimeZone(AnHandleIndex, TimeArea);
                    ErrorCode errMsg = (ErrorCode)result;
                    if (errMsg != ErrorCode.OK)
                    {
                        Log.WriteLog($"上传门禁时段失败 原因：{LanguageManager.GetString(errMsg)}");
                    }
                    resultDic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(errMsg));
                }
                Msg0x00000002Handler();
                resultAction(resultDic);
            }
            else
            {
                resultAction(resultDic);
            }
        }

        /// <summary>
        /// 门禁 下载时间段  组
        /// </summary>
        /// <param name="indexList"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000017Handler(HashSet<int> indexList, Action<YKTResultCode, Dictionary<int, NoEntryTimeInterval>> resultAction)
        {
            Dictionary<int, NoEntryTimeInterval> resultDic = new Dictionary<int, NoEntryTimeInterval>();

            // When connected, every requested index gets an entry, including ones whose read
            // failed, and the overall code is OK. A null index set is answered as DeviceOffline
            // with an empty map.
            if (IsConnect && indexList != null)
            {
                int result = 0;

                Msg0x00000001Handler();
                foreach (int index in indexList)
                {
                    int _offset = 0;

                    //开始发送
                    TIME_ZONE timeZone = new TIME_ZONE();
                    // Init stamps the 32-byte size and the requested zone ID into the request. The
                    // structure is then marshaled into TimeArea, which FK_HS_GetTimeZone uses as
                    // both request and reply.
                    timeZone.Init(index);

                    byte[] TimeArea = new byte[SIZE_TIME_ZONE_STRUCT];
                    // Uses this class's own ConvertStructureToByteArray, which copies only when
                    // the buffer holds at least Marshal.SizeOf bytes. For TIME_ZONE that is 32,
                    // exactly the buffer length.
                    ConvertStructureToByteArray(timeZone, TimeArea);
                    result = F392SDK.FK_HS_GetTimeZone(AnHandleIndex, TimeArea);

                    ErrorCode errMsg = (ErrorCode)result;
                    if (errMsg != ErrorCode.OK)
                    {
                        Log.WriteLog($"下载门禁时段失败 原因：{LanguageManager.GetString(errMsg)}");
                    }

                    var timeZoneImp = new NoEntryTimeIntervalV2();
                    // The reply is parsed from offset 0 whether or not the SDK call succeeded. A
                    // failed index is therefore returned parsed from whatever TimeArea holds at
                    // that point.
                    timeZoneImp.Read(TimeArea, ref _offset);

                    timeZoneImp.Items.Add(new Selnetix.F370_390.SDK.TimeInterval(TimeSpan.Zero, TimeSpan.Zero));
                    resultDic.Add(index, timeZoneImp.Convert());
                }
                // The terminal is re-enabled once, after all indices, and the overall code stays
                // OK even when some reads failed.
                Msg0x00000002Handler();
                resultAction(YKTResultCode.OK, resultDic);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 上传人员信息
        /// </summary>
        /// <param name="personnelObj"></param>
        /// <param name="m_FeatureType"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000018Handler(DevToPersonnelRecord personnelObj, FeatureType m_FeatureType, Action<YKTResultCode, DevToPersonnelRecord> resultAction)
        {
            if (IsConnect)
            {
                // Reads fingerprint templates from the device into personnelObj.FingerBuffer and
                // hands the same object back. Only the Fingerprint flag of m_FeatureType has any
                // effect.
                Action<DevToPersonnelRecord, Action<YKTResultCode>> getFingerAction = null;
                var apnMachinePrivilege = 0;    // 权限
                var result = 0;
                var tmpValue = 0;   //过时间

                if (personnelObj != null)
                {
                    getFingerAction = (record, callback) =>
                    {
                        var fingerList = new List<int>();
                        // Backup numbers 0 to FingerCount − 1 are requested, so FingerCount must
                        // already be set, for example by Msg0x0000000EHandler. A count of 3 reads
                        // backups 0, 1 and 2, each into a fresh 1680-byte buffer.
                        for (int index = 0; index < record.FingerCount; index++)
                        {
                            fingerList.Add(index);
                        }
                        CommFunction.AsynForeachList(fingerList, (fingerFrequency, nextAction) =>
                        {
                            var enrollDataBuffer = new byte[1680];
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, fingerFrequency, ref apnMachinePrivilege, enrollDataBuffer, ref tmpValue);
                            var errMsg = (ErrorCode)result;
                            if (errMsg == ErrorCode.OK)
                            {
                                // Existing FingerBuffer entries are kept, so a template already
                                // present under an index is not replaced by the one just read.
                                if (!record.FingerBuffer.ContainsKey(fingerFrequency))
                                {
                                    record.FingerBuffer.Add(fingerFrequency, enrollDataBuffer);
                                }
                                nextAction();
                            }
                            else
                            {
                                // A failed read calls callback instead of nextAction, ending this
                                // person's finger loop. Templates read before the failure stay in
                                // FingerBuffer.
                                Log.WriteLog($"F392 获取人员登记ID：{record.PersonnelID} 的第{fingerFrequency}个指纹数据失败 原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                                callback(errMsg.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };

                    Msg0x00000001Handler();
                    var featureTypeList = new List<FeatureType>();
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        featureTypeList.Add(FeatureType.Fingerprint);
                    }
                    CommFunction.AsynForeachList(featureTypeList, (type, nextAction2) =>
                    {
                        switch (type)
                        {
                            case FeatureType.Fingerprint:
                                // The finger result code is not passed on, and the completion
                                // below reports OK. A failed read shows up for the caller only as
                                // missing indices in FingerBuffer.
                                getFingerAction(personnelObj, (resultCode) =>
                                {
                                    nextAction2();
                                });
                                break;
                        }
                    }, () =>
                    {
                        Msg0x00000002Handler();
                        resultAction(YKTResultCode.OK, personnelObj);
                    });
                    return;
                }
                // A null record gets ParamsError without the terminal ever being disabled.
                resultAction(YKTResultCode.ParamsError, personnelObj);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, personnelObj);
            }
        }

        /// <summary>
        /// 批量上传人员信息
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="m_FeatureType"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000019Handler(List<DevToPersonnelRecord> personnelList, FeatureType m_FeatureType, Action<int, YKTResultCode, bool> resultAction)
        {
            if (IsConnect)
            {
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
                Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = null;

                var result = 0;
                var tmpValue = 0;   //过时间
                // A null or empty list is rejected with ParamsError and the final flag before the
                // terminal is disabled.
                if (personnelList != null && personnelList.Count > 0)
                {
                    // For every template in FingerBuffer, the existing backup is deleted and the
                    // template is put back under the same key. The delete's return value is
                    // overwritten by the put's, so only the put decides success.
                    setFingerAction = (record, callback) =>
                    {
                        var recordList = record.FingerBuffer.ToList();
                        CommFunction.AsynForeachList(recordList, (keyPair, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (int)record.MachinePrivilege, keyPair.Value, tmpValue);
                            ErrorCode errMsg = (ErrorCode)result;
                            if (errMsg == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog($"F392 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                                callback(errMsg.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };
                    // Type 0 selects the password backup and PasswordData, and any other value
                    // selects the card backup and CardNoData. The selected buffer must be
                    // non-null, because its Length is read without a check.
                    setPwdorCardAction = (record, type, callback) =>
                    {
                        BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        var buffer = (type == 0) ? record.PasswordData : record.CardNoData;
                        // The old password or card is always deleted first. A buffer of length 0
                        // or 1 is then not re-sent and the step reports OK, so such a buffer just
                        // removes that credential.
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)num);
                        if (buffer.Length > 1)
                        {
                            if (buffer.Length != 1)
                            {
                                if (type != 0)
                                {
                                    byte[] bs = null;
                                    // For cards a positive CardNo takes precedence:
                                    // F370_390_Util.getCard builds the bytes from its decimal
                                    // text. CardNoData is sent as stored only when CardNo is 0.
                                    if (record.CardNo > 0)
                                    {

                                        bs = F370_390_Util.getCard(record.CardNo.ToString());

                                    }
                                    else
                                    {
                                        bs = buffer;
                                    }
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)num, (int)record.MachinePrivilege, bs, tmpValue);
                                }
                                else
                                {
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)num, (int)record.MachinePrivilege, buffer, tmpValue);
                                }
                            }

                            var errMsg = (ErrorCode)result;
                            if (errMsg != ErrorCode.OK)
                            {
                                Log.WriteLog($"F392 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                            }
                            callback(errMsg.ToYKTResultCode());
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    };
                    Msg0x00000001Handler();
                    var tmpFeatureTypeList = new List<FeatureType>();
                    // Features are processed in the order fingerprint, password, card, however the
                    // flags are combined. Flags outside these three are ignored.
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    if ((m_FeatureType & FeatureType.Pwd) == FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    if ((m_FeatureType & FeatureType.IDCard) == FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }
                    CommFunction.AsynForeachList(personnelList, (record, nextAction) =>
                    {
                        // resultCode2 belongs to one person and holds the last failing feature's
                        // code, since each error overwrites it and a success never resets it. It
                        // is what the per-person callback receives.
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        CommFunction.AsynForeachList(tmpFeatureTypeList, (featureType, nextAction2) =>
                        {
                            switch (featureType)
                            {
                                case FeatureType.Fingerprint:
                                    setFingerAction(record, (resultCode) =>
                                    {
                                        if (resultCode.IsError())
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    });
                                    break;
                                case FeatureType.IDCard:
                                    setPwdorCardAction(record, 1, (resultCode) =>
                                    {
                                        if (resultCode.IsError())
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    });
                                    break;
                                case FeatureType.Pwd:
                                    setPwdorCardAction(record, 0, (resultCode) =>
                                    {
                                        if (resultCode.IsError())
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    });
                                    break;
                            }
                        }, () =>
                        {
                            // The name and door attributes are written after the features, and
                            // their SDK results are not checked. resultCode2 therefore reflects
                            // only the fingerprint, password and card writes.
                            result = F392SDK.FK_SetUserName(AnHandleIndex, record.PersonnelID, record.Name);
                            //写入门禁属性
                            var structSize = 84;//(84) + 24 + 24 + 4
                            byte[] doorInfoBuff = new byte[structSize];

                            var extDoorInfo = new ExtCmd_USERDOORINFO();
                            extDoorInfo.Init("ECMD_SetUserDoorInfo", (uint)record.PersonnelID);
                            extDoorInfo.WeekPassTime = record.WeekPassTimeBuffer;

                            // An unset start date, DateTime.MinValue or the other sentinel
                            // compared here, is written as year 1900 with month and day 0.
                            // Msg0x0000000EHandler's TryParse rejects those parts, so the date
                            // reads back as unset.
                            if ((record.StartTime != DateTime.MinValue) && (record.StartTime != new DateTime(1899, 12, 30)))
                            {
                                extDoorInfo.StartYear = (short)record.StartTime.Year;
                                extDoorInfo.StartMonth = (byte)record.StartTime.Month;
                                extDoorInfo.StartDay = (byte)record.StartTime.Day;
                            }
                            else
                            {
                                extDoorInfo.StartYear = 1900;
                                extDoorInfo.StartMonth = 0;
                                extDoorInfo.StartDay = 0;
                            }
                            // The end date follows the same rule as the start date.
                            if ((record.EndTime != DateTime.MinValue) && (record.EndTime != new DateTime(1899, 12, 30)))
                            {
                                extDoorInfo.EndYear = (short)record.EndTime.Year;
                                extDoorInfo.EndMonth = (byte)record.EndTime.Month;
                                extDoorInfo.EndDay = (byte)record.EndTime.Day;
                            }
                            else
                            {
                                extDoorInfo.EndYear = 1900;
                                extDoorInfo.EndMonth = 0;
                                extDoorInfo.EndDay = 0;
                            }

                            // F392SDK's own conversion fills the 84-byte buffer from the structure
                            // before FK_ExtCommand sends it.
                            F392SDK.ConvertStructureToByteArray(extDoorInfo, doorInfoBuff);
                            result = F392SDK.FK_ExtCommand(AnHandleIndex, doorInfoBuff);
                            resultAction(record.PersonnelID, resultCode2, false);
                            nextAction();
                        });
                    }, () =>
                    {
                        // FK_SaveEnrollData runs once, after every person has been written. The
                        // terminal is then re-enabled, and the final callback carries ID 0 and OK
                        // whatever the per-person results were.
                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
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
        /// 批量上传人员信息（逐个上传）
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="m_FeatureType"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000019HandlerV2(DevToPersonnelRecord personnel, FeatureType m_FeatureType, Action<int, YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
                Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = null;

                var result = 0;
                var tmpValue = 0;   //过时间

                // Same per-feature writes as Msg0x00000019Handler, for a single person.
                // FK_SaveEnrollData and the re-enable run on every call, and the one callback
                // carries the person's ID and code with no final flag.
                if (personnel != null)
                {
                    setFingerAction = (record, callback) =>
                    {
                        var recordList = record.FingerBuffer.ToList();
                        CommFunction.AsynForeachList(recordList, (keyPair, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (int)record.MachinePrivilege, keyPair.Value, tmpValue);
                            ErrorCode errMsg = (ErrorCode)result;
                            if (errMsg == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog($"F392 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                                callback(errMsg.ToYKTResultCode());
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    };
                    setPwdorCardAction = (record, type, callback) =>
                    {
                        BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        var buffer = (type == 0) ? record.PasswordData : record.CardNoData;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)num);
                        if (buffer.Length > 1)
                        {
                            if (buffer.Length != 1)
                            {
                                if (type != 0)
                                {
                                    byte[] bs = null;
                                    if (record.CardNo > 0)
                                    {
                                        bs = F370_390_Util.getCard(record.CardNo.ToString());

                                    }
                                    else
                                    {
                                        bs = buffer;
                                    }
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)num, (int)record.MachinePrivilege, bs, tmpValue);
                                }
                                else
                                {
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)num, (int)record.MachinePrivilege, buffer, tmpValue);
                                }
                            }
                            var errMsg = (ErrorCode)result;
                            if (errMsg != ErrorCode.OK)
                            {
                                Log.WriteLog($"F392 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                            }
                            callback(errMsg.ToYKTResultCode());
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    };
                    Msg0x00000001Handler();
                    // resultCode2 keeps the last error from any feature for this one person, and
                    // successes do not reset it.
                    var resultCode2 = YKTResultCode.OK;
                    var tmpFeatureTypeList = new List<FeatureType>();
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    if ((m_FeatureType & FeatureType.Pwd) == FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    if ((m_FeatureType & FeatureType.IDCard) == FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }
                    CommFunction.AsynForeachList(tmpFeatureTypeList, (featureType, nextAction2) =>
                    {
                        switch (featureType)
                        {
                            case FeatureType.Fingerprint:
                                setFingerAction(personnel, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.IDCard:
                                setPwdorCardAction(personnel, 1, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Pwd:
                                setPwdorCardAction(personnel, 0, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    nextAction2();
                                });
                                break;
                        }
                    }, () =>
                    {
                        result = F392SDK.FK_SetUserName(AnHandleIndex, personnel.PersonnelID, personnel.Name);
                        //写入门禁属性
                        var structSize = 84;//(84) + 24 + 24 + 4
                        byte[] doorInfoBuff = new byte[structSize];

                        var extDoorInfo = new ExtCmd_USERDOORINFO();
                        extDoorInfo.Init("ECMD_SetUserDoorInfo", (uint)personnel.PersonnelID);
                        extDoorInfo.WeekPassTime = personnel.WeekPassTimeBuffer;

                        if ((personnel.StartTime != DateTime.MinValue) && (personnel.StartTime != new DateTime(1899, 12, 30)))
                        {
                            extDoorInfo.StartYear = (short)personnel.StartTime.Year;
                            extDoorInfo.StartMonth = (byte)personnel.StartTime.Month;
                            extDoorInfo.StartDay = (byte)personnel.StartTime.Day;
                        }
                        else
                        {
                            extDoorInfo.StartYear = 1900;
                            extDoorInfo.StartMonth = 0;
                            extDoorInfo.StartDay = 0;
                        }
                        if ((personnel.EndTime != DateTime.MinValue) && (personnel.EndTime != new DateTime(1899, 12, 30)))
                        {
                            extDoorInfo.EndYear = (short)personnel.EndTime.Year;
                            extDoorInfo.EndMonth = (byte)personnel.EndTime.Month;
                            extDoorInfo.EndDay = (byte)personnel.EndTime.Day;
                        }
                        else
                        {
                            extDoorInfo.EndYear = 1900;
                            extDoorInfo.EndMonth = 0;
                            extDoorInfo.EndDay = 0;
                        }

                        F392SDK.ConvertStructureToByteArray(extDoorInfo, doorInfoBuff);
                        result = F392SDK.FK_ExtCommand(AnHandleIndex, doorInfoBuff);
                        // FK_SaveEnrollData runs before the terminal is re-enabled and before the
                        // result is reported, and its return value is not checked.
                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
                        Msg0x00000002Handler();
                        resultAction(personnel.PersonnelID, resultCode2);
                    });
                    return;
                }
                // A null person gives ParamsError with ID 0 and leaves the terminal enabled.
                resultAction(0, YKTResultCode.ParamsError);
            }
            else
            {
                resultAction(0, YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 门禁 0x1A：读取权限时间组（门禁时间组1~3）
        /// </summary>
        /// <param name="groupList"></param>
        public override void Msg0x0000001AHandler(HashSet<int> groupList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390GroupRecord>> resultAction)
        {
            Dictionary<int, TimeIntervalF390GroupRecord> resultDic = new Dictionary<int, TimeIntervalF390GroupRecord>();
            if (IsConnect)
            {
                int result = 0;
                // Each group holds three time-interval numbers. They are read into one shared
                // 3-byte buffer and copied into a fresh record before the next group's read
                // overwrites it.
                int count = 3;
                byte[] groupNum = new byte[count];
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (int item in groupList)
                    {
                        result = F392SDK.FK_GetGroupPassTime(AnHandleIndex, item, groupNum, count);
                        ErrorCode errMsg = (ErrorCode)result;
                        // A failed group is logged and skipped with continue, so it is simply
                        // absent from the result while the overall code stays OK.
                        if (errMsg != ErrorCode.OK)
                        {
                            Log.WriteLog($"下载时间组失败 原因：{LanguageManager.GetString(errMsg)}");
                            continue;
                        }
                        //保存时间组1、时间组2、时间组3的数值。
                        TimeIntervalF390GroupRecord tmpRecord = null;
                        tmpRecord = new TimeIntervalF390GroupRecord();
                        tmpRecord.SelectedTimeInterval1 = groupNum[0];
                        tmpRecord.SelectedTimeInterval2 = groupNum[1];
                        tmpRecord.SelectedTimeInterval3 = groupNum[2];
                        resultDic.Add(item, tmpRecord);
                    }
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic);
                }
                else
                {
                    // An empty or null group list is reported as ParamsError, and the terminal
                    // is not disabled in that case.
                    resultAction(YKTResultCode.ParamsError, resultDic);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 门禁 0x1B：设置权限时间组（门禁时间组1~3）
        /// </summary>
        /// <param name="groupList"></param>
        public override void Msg0x0000001BHandler(Dictionary<int, TimeIntervalF390GroupRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();

            if (IsConnect)
            {
                int result = 0;
                int count = 3;
                byte[] groupNum = new byte[count];
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        // The three bytes are refilled for each group before FK_SetGroupPassTime.
                        // Values above 255 are truncated by the byte cast; for example, 257
                        // becomes 1.
                        groupNum[0] = (byte)item.Value.SelectedTimeInterval1;
                        groupNum[1] = (byte)item.Value.SelectedTimeInterval2;
                        groupNum[2] = (byte)item.Value.SelectedTimeInterval3;
                        result = F392SDK.FK_SetGroupPassTime(AnHandleIndex, item.Key, groupNum, count);
                        ErrorCode errMsg = (ErrorCode)result;
                        if (errMsg != ErrorCode.OK)
                        {
                            Log.WriteLog($"上传时间组失败 原因：{LanguageManager.GetString(errMsg)}");
                        }
                        // Every group gets its own result code, failures included, and the overall
                        // code is OK whenever the list was non-empty.
                        resultDic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(errMsg));
                    }
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic);
                }
                else
                {
                    resultAction(YKTResultCode.ParamsError, resultDic);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 门禁 0x1C：设置用户授权时间段（用户授权时间组、时间组1~3）
        /// </summary>
        /// <param name="personnelIDList"></param>
        public override void Msg0x0000001CHandler(HashSet<int> personnelIDList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390UserRecord>> resultAction)
        {
            // For each personnel ID, FK_GetUserPassTime reads the user's time-interval group and
            // the three interval numbers. IDs whose read fails are logged and left out of the map.
            Dictionary<int, TimeIntervalF390UserRecord> resultDic = new Dictionary<int, TimeIntervalF390UserRecord>();

            if (IsConnect)
            {
                int result = 0;
                int timeIntervalGroup = 0;
                int count = 3;
                byte[] groupNum = new byte[count];
                if (personnelIDList != null && personnelIDList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (int item in personnelIDList)
                    {
                        // timeIntervalGroup and groupNum are shared across IDs and overwritten by
                        // each call, so a successful read is copied into a new record straight
                        // away.
                        result = F392SDK.FK_GetUserPassTime(AnHandleIndex, item, ref timeIntervalGroup, groupNum, count);
                        ErrorCode errMsg = (ErrorCode)result;
                        if (errMsg != ErrorCode.OK)
                        {
                            Log.WriteLog($"下载用户时间段失败 原因：{LanguageManager.GetString(errMsg)}");
                            continue;
                        }
                        //保存时间组1、时间组2、时间组3的数值。
                        TimeIntervalF390UserRecord tmpRecord = null;
                        tmpRecord = new TimeIntervalF390UserRecord();
                        tmpRecord.SelectedTimeIntervalGroup = timeIntervalGroup;
                        tmpRecord.SelectedTimeInterval1 = groupNum[0];
                        tmpRecord.SelectedTimeInterval2 = groupNum[1];
                        tmpRecord.SelectedTimeInterval3 = groupNum[2];
                        resultDic.Add(item, tmpRecord);
                    }
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic);
                }
                else
                {
                    resultAction(YKTResultCode.ParamsError, resultDic);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 门禁 0x1D：下载用户授权时间段（用户授权时间组、时间组1~3）
        /// </summary>
        /// <param name="groupList"></param>
        public override void Msg0x0000001DHandler(Dictionary<int, TimeIntervalF390UserRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Writes each record's group number and its three interval bytes with
            // FK_SetUserPassTime, and every ID gets its own result code.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();

            if (IsConnect)
            {
                int result = 0;
                int count = 3;
                byte[] groupNum = new byte[count];
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        // As in Msg0x0000001BHandler, the interval numbers are truncated to single
                        // bytes.
                        groupNum[0] = (byte)item.Value.SelectedTimeInterval1;
                        groupNum[1] = (byte)item.Value.SelectedTimeInterval2;
                        groupNum[2] = (byte)item.Value.SelectedTimeInterval3;
                        result = F392SDK.FK_SetUserPassTime(AnHandleIndex, item.Key, item.Value.SelectedTimeIntervalGroup, groupNum, count);
                        ErrorCode errMsg = (ErrorCode)result;
                        if (errMsg != ErrorCode.OK)
                        {
                            Log.WriteLog($"上传用户时间段失败 原因：{LanguageManager.GetString(errMsg)}");
                        }
                        resultDic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(errMsg));
                    }
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic);
                }
                else
                {
                    resultAction(YKTResultCode.ParamsError, resultDic);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 门禁 0x1E：读取组合开门
        /// </summary>
        public override void Msg0x0000001EHandler(Action<YKTResultCode, Dictionary<int, TimeIntervalF390AssembleRecord>> resultAction)
        {
            Dictionary<int, TimeIntervalF390AssembleRecord> resultDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();
            if (IsConnect)
            {
                int result = 0;
                // The device answers with 20 bytes, read as ten two-byte values, one per
                // combination slot. The slots are keyed 0 to 9 in the result.
                int count = 20;
                byte[] groupmatch = new byte[count];
                Msg0x00000001Handler();
                result = F392SDK.FK_GetGroupMatch(AnHandleIndex, groupmatch, count);
                ErrorCode errMsg = (ErrorCode)result;
                // A failed read is logged and the terminal re-enabled, but the callback still
                // receives OK with an empty dictionary.
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"下载组合开门失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                else
                {
                    byte[] btByteArray = new byte[2];
                    int offSet = 0;
                    // offSet steps by two and i by one, so slot i comes from bytes 2i and 2i + 1.
                    for (int i = 0; offSet < groupmatch.Length;)
                    {
                        btByteArray[0] = groupmatch[offSet];
                        btByteArray[1] = groupmatch[offSet + 1];
                        // BitConverter follows the machine's byte order. On a little-endian
                        // machine, bytes 0x0D, 0x00 give 13.
                        short nIndex = BitConverter.ToInt16(btByteArray, 0);

                        TimeIntervalF390AssembleRecord AssembleRecordItem = new TimeIntervalF390AssembleRecord();
                        foreach (AssembleRecord assembleRecord in AssembleRecordItem.AssembleList)
                        {
                            // An entry is checked when the decimal text of the slot value contains
                            // its Tag's decimal text. A value of 13 checks tags 1 and 3 and would
                            // also check a tag of 13.
                            assembleRecord.IsChecked = (nIndex.ToString().Contains(assembleRecord.Tag.ToString()));
                        }
                        resultDic.Add(i, AssembleRecordItem);
                        offSet = offSet + 2;
                        i++;
                    }
                }
                Msg0x00000002Handler();
                resultAction(YKTResultCode.OK, resultDic);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 门禁 0x1F：下载组合开门
        /// </summary>
        /// <param name="assembleList"></param>
        public override void Msg0x0000001FHandler(List<TimeIntervalF390AssembleRecord> assembleList, Action<YKTResultCode> resultAction)
        {
            Dictionary<int, TimeIntervalF390AssembleRecord> resultDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();

            if (IsConnect)
            {
                int result = 0;
                int count = 20;
                byte[] groupmatch = new byte[count];
                // The 20-byte array allocated just above is replaced by the bytes GetByte builds
                // from assembleList. FK_SetGroupMatch is still told 20 bytes, whatever length
                // GetByte returns.
                groupmatch = TimeIntervalF390AssembleRecord.GetByte(assembleList).ToArray();
                Msg0x00000001Handler();

                result = F392SDK.FK_SetGroupMatch(AnHandleIndex, groupmatch, count);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"上传组合开门失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                else
                {
                    byte[] btByteArray = new byte[2];
                    int offSet = 0;
                    for (int i = 0; offSet < groupmatch.Length;)
                    {
                        btByteArray[0] = groupmatch[offSet];
                        btByteArray[1] = groupmatch[offSet + 1];
                        short nIndex = BitConverter.ToInt16(btByteArray, 0);

                        TimeIntervalF390AssembleRecord AssembleRecordItem = new TimeIntervalF390AssembleRecord();
                        foreach (AssembleRecord assembleRecord in AssembleRecordItem.AssembleList)
                        {
                            assembleRecord.IsChecked = nIndex.ToString().Contains((char)assembleRecord.Tag);
                        }
                        resultDic.Add(i, AssembleRecordItem);
                        offSet = offSet + 2;
                        i++;
                    }
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 门禁 0x20： 获取系统参数
        /// </summary>
        /// <param name="m_DeviceInfoIndex"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000020Handler(DeviceInfoIndex m_DeviceInfoIndex, Action<YKTResultCode, int> resultAction)
        {
            int result;
            int value = 0;
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // value is filled through the ref argument and returned with the code even on
                // failure. The caller gets whatever value holds after the call, which is 0 if the
                // SDK left it untouched.
                result = F392SDK.FK_GetDeviceInfo(AnHandleIndex, (int)m_DeviceInfoIndex, ref value);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"获取系统参数失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg), value);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, value);
            }
        }

        /// <summary>
        /// 门禁 0x21： 设置系统参数
        /// </summary>
        /// <param name="m_DeviceInfoIndex"></param>
        /// <param name="tmpValue"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000021Handler(DeviceInfoIndex m_DeviceInfoIndex, int tmpValue, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The DeviceInfoIndex is sent as its integer value, together with tmpValue, as a
                // single parameter write.
                var result = F392SDK.FK_SetDeviceInfo(AnHandleIndex, (int)m_DeviceInfoIndex, tmpValue);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"设置系统参数失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取服务器信息
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000022Handler(Action<YKTResultCode, string, int, int> resultAction)
        {
            string serverIp = string.Empty;
            int serverPort = 0;
            // serverMode is not read from the device and is always reported as 0.
            int serverMode = 0;
            if (IsConnect)
            {
                Msg0x00000001Handler();

                // The StringBuilder carries the JSON command in and, being passed by ref, the
                // device's reply out. On success its text is parsed into a ServerInfo for the IP
                // and port.
                StringBuilder sb = new StringBuilder();
                sb.Append("{\"cmd\":\"cs_serverinfo_get\"}");
                var result = F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"获取服务器信息失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                else
                {
                    var serverInfo = JsonHelper.ToObject(sb.ToString(), typeof(ServerInfo)) as ServerInfo;
                    serverIp = serverInfo.server_ip;
                    serverPort = serverInfo.server_port;
                }

                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg), serverIp, serverPort, serverMode);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, serverIp, serverPort, serverMode);
            }
        }

        /// <summary>
        /// 设置服务器信息
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000023Handler(string ip, int port, int serverMode, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();

                //添加服务器IP和端口号。
                var cmd = new JsonCMD() { cmd = "cs_serverinfo_set", param = new ServerInfo(ip, port) };
                // The command object nests ServerInfo under param. serverMode is accepted but not
                // included, so only the IP and port are sent.
                string jsonConfig = JsonHelper.ToJson(cmd);

                StringBuilder sb = new StringBuilder();
                sb.Append(jsonConfig);
                // The reply left in sb is not inspected; only the SDK return code is reported.
                var result = F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"设置服务器信息失败 原因：{LanguageManager.GetString(errMsg)}");
                }

                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 导入文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000024Handler(string path, Action<YKTResultCode, Dictionary<int, DevToPersonnelRecord>> resultAction)
        {
            // The terminal is disabled here without an IsConnect check, and the file is read on
            // the current handle. Msg0x00000002Handler at the end clears IsBusy in every case.
            Msg0x00000001Handler();

            // The U-disk file model is set first with a fixed string argument. Its return value is
            // overwritten by the file read's straight away.
            var result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "FOW638FFi3");
            var resultDic = new Dictionary<int, DevToPersonnelRecord>();

            // The file read's code is the one finally reported. Later per-entry failures only end
            // the loop and do not change it.
            result = F392SDK.FK_USBReadAllEnrollDataFromFile(AnHandleIndex, path);
            ErrorCode errorCode = (ErrorCode)result;
            if (errorCode != ErrorCode.OK)
            {
                Log.WriteLog($"导入文件失败 原因：{LanguageManager.GetString(errorCode)}");
            }
            // Each successful FK_USBGetOneEnrollData returns one backup of one user. The loop
            // stops at the first non-1 result, which is also how the end of the file is reached.
            while (result == 1)
            {
                int iEnrollNumber = 0;//用户标识
                int iBackupNumber = 0;//指纹或密码或（卡）标识
                int iPrivilege = 0; //权限
                int iTmpValue = 0;
                // A fresh 20080-byte buffer is used for each entry. Password and card take its
                // first 40 bytes and fingerprints its first FP_DATA_SIZE bytes, so the copies are
                // never shared between records.
                byte[] memBufferValue = new byte[20080];//指纹数据、密码数据，人脸数据
                uint dwEnrolldateValue = 0;//指纹或密码或（卡）登记时间
                string userName = new string(' ', 256);
                result = F392SDK.FK_USBGetOneEnrollData(AnHandleIndex, ref iEnrollNumber,
                                          ref iBackupNumber, ref iPrivilege, memBufferValue,
                                          ref dwEnrolldateValue, ref iTmpValue, ref userName);
                if (result == 1)
                {
                    // The first entry for a user creates the record and sets its privilege, IsUse
                    // and name. Later entries for that user only add credentials.
                    if (!resultDic.ContainsKey(iEnrollNumber))
                    {
                        var record = new DevToPersonnelRecord();
                        record.MachinePrivilege = (MachinePrivilege)iPrivilege;
                        record.PersonnelID = iEnrollNumber;
                        record.IsUse = iTmpValue == 1;
                        record.Name = userName;
                        var backupType = (BackupNumber)iBackupNumber;
                        switch (backupType)
                        {
                            case BackupNumber.BACKUP_PSW:
                                var pwdBuff = new byte[40];
                                Array.Copy(memBufferValue, pwdBuff, 40);
                                // dwEnrolldateValue is taken as the password number. Only when it
                                // is 0 is the number parsed from the buffer text cut at the first
                                // NUL; for example, a buffer holding 1234 followed by zero bytes
                                // gives 1234.
                                record.Password = dwEnrolldateValue;
                                record.PasswordData = pwdBuff;
                                uint pwd = 0;
                                if (record.Password == 0)
                                {
                                    var pwdStr = this.showCardorPasswd(pwdBuff);
                                    if (!string.IsNullOrWhiteSpace(pwdStr))
                                    {
                                        if (pwdStr.Contains('\0'))
                                        {
                                            if (uint.TryParse(pwdStr.Substring(0, pwdStr.IndexOf('\0')), out pwd))
                                            {
                                                record.Password = pwd;
                                            }
                                        }
                                        else
                                        {
                                            if (uint.TryParse(pwdStr, out pwd))
                                            {
                                                record.Password = pwd;
                                            }
                                        }

                                    }
                                }
                                record.Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                var cardBuff = new byte[40];
                                Array.Copy(memBufferValue, cardBuff, 40);
                                record.CardNo = dwEnrolldateValue;
                                record.CardNoData = cardBuff;
                                if (record.CardNo == 0)
                                {
                                    var cardStr = this.showCardorPasswd(cardBuff);
                                    if (!string.IsNullOrWhiteSpace(cardStr))
                                    {
                                        // As on the password path, the text is cut at the first
                                        // NUL, and text that does not parse leaves the card at 0.
                                        uint cardNo;
                                        if (uint.TryParse(cardStr.Split('\0')[0], out cardNo))
                                        {
                                            record.CardNo = cardNo;
                                        }
                                    }
                                }
                                record.Feature |= FeatureType.IDCard;
                                break;
                            default:
                                // Backup numbers outside 0 to 9 that are neither password nor card
                                // are ignored, but the record itself is still added.
                                if (iBackupNumber < 0 || iBackupNumber > 9)
                                {
                                    break;
                                }
                                var fingerBuffer = new byte[FP_DATA_SIZE];
                                Array.Copy(memBufferValue, fingerBuffer, FP_DATA_SIZE);
                                var fingerIndex = 0;
                                // Templates are stored under the lowest free index rather than
                                // their backup number. For example, backups 0 and 3 for one user
                                // end up as FingerBuffer keys 0 and 1.
                                while (record.FingerBuffer.ContainsKey(fingerIndex)) { fingerIndex++; }
                                record.FingerBuffer.Add(fingerIndex, fingerBuffer);
                                record.Feature += (int)FeatureType.Fingerprint;
                                record.FingerCount += 1;
                                break;
                        }

                        resultDic.Add(iEnrollNumber, record);
                    }
                    else
                    {
                        // For an existing record the same credential handling applies, and a later
                        // password or card entry overwrites the earlier value for that user.
                        var record = resultDic[iEnrollNumber];
                        switch ((BackupNumber)iBackupNumber)
                        {
                            case BackupNumber.BACKUP_PSW:
                                var pwdBuff = new byte[40];
                                Array.Copy(memBufferValue, pwdBuff, 40);
                                record.Password = dwEnrolldateValue;
                                record.PasswordData = pwdBuff;
                                uint pwd = 0;
                                if (record.Password == 0)
                                {
                                    var pwdStr = this.showCardorPasswd(pwdBuff);
                                    if (!string.IsNullOrWhiteSpace(pwdStr))
                                    {
                                        if (pwdStr.Contains('\0'))
                                        {
                                            if (uint.TryParse(pwdStr.Substring(0, pwdStr.IndexOf('\0')), out pwd))
                                            {
                                                record.Password = pwd;
                                            }
                                        }
                                        else
                                        {
                                            if (uint.TryParse(pwdStr, out pwd))
                                            {
                                                record.Password = pwd;
                                            }
                                        }

                                    }
                                }
                                record.Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                var cardBuff = new byte[40];
                                Array.Copy(memBufferValue, cardBuff, 40);
                                record.CardNo = dwEnrolldateValue;
                                record.CardNoData = cardBuff;
                                if (record.CardNo == 0)
                                {
                                    var cardStr = this.showCardorPasswd(cardBuff);
                                    if (!string.IsNullOrWhiteSpace(cardStr))
                                    {
                                        uint cardNo;
                                        if (uint.TryParse(cardStr.Split('\0')[0], out cardNo))
                                        {
                                            record.CardNo = cardNo;
                                        }
                                    }
                                }
                                record.Feature |= FeatureType.IDCard;
                                break;
                            default:
                                if (iBackupNumber < 0 || iBackupNumber > 9)
                                {
                                    break;
                                }
                                var fingerBuffer = new byte[FP_DATA_SIZE];
                                Array.Copy(memBufferValue, fingerBuffer, FP_DATA_SIZE);

                                var fingerIndex = 0;
                                while (record.FingerBuffer.ContainsKey(fingerIndex)) { fingerIndex++; }
                                record.FingerBuffer.Add(fingerIndex, fingerBuffer);
                                record.Feature |= FeatureType.Fingerprint;
                                record.FingerCount += 1;
                                break;
                        }
                    }
                }
            }
            Msg0x00000002Handler();
            resultAction(ResultCodeConverter.ToYKTResultCode(errorCode), resultDic);
        }

        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000025Handler(string path, List<DevToPersonnelRecord> recordList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            var result = 0;
            var resultDic = new Dictionary<int, YKTResultCode>();

            // The terminal is disabled before the connection check, so both branches end with
            // Msg0x00000002Handler to clear IsBusy.
            Msg0x00000001Handler();
            if (IsConnect)
            {
                result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "FOW638FFi3");
                // A blank name is replaced with 256 spaces on the record itself before writing, so
                // an export changes the caller's objects.
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = (record, callback) =>
               {
                   if (string.IsNullOrWhiteSpace(record.Name))
                   {
                       record.Name = new string(' ', 256);
                   }
                   var fingerList = record.FingerBuffer.ToList();
                   CommFunction.AsynForeachList(fingerList, (keyPair, nextAction) =>
                   {
                       // Each template is staged with FK_USBSetOneEnrollData together with the
                       // privilege, the password number, IsUse as 1 or 0, and the name. The file
                       // itself is written only once, by FK_USBWriteAllEnrollDataToFile after the
                       // last record.
                       result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, keyPair.Key, (int)record.MachinePrivilege, keyPair.Value, (int)record.Password, record.IsUse ? 1 : 0, record.Name);
                       ErrorCode errMsg = (ErrorCode)result;
                       if (errMsg == ErrorCode.OK)
                       {
                           nextAction();
                       }
                       else
                       {
                           Log.WriteLog($"F392 上传人员登记ID：{record.PersonnelID} 的第{keyPair.Key}个指纹数据失败 原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                           callback(errMsg.ToYKTResultCode());
                       }
                   }, () =>
                   {
                       callback(YKTResultCode.OK);
                   });
               };
                Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = (record, type, callback) =>
                 {
                     if (string.IsNullOrWhiteSpace(record.Name))
                     {
                         record.Name = new string(' ', 256);
                     }
                     BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                     // As on the upload path, a password or card buffer of length 0 or 1 is
                     // skipped with OK. Unlike that path, nothing is deleted first and the card
                     // bytes are used as stored, without rebuilding them from CardNo.
                     var buffer = (type == 0) ? record.PasswordData : record.CardNoData;
                     if (buffer.Length > 1)
                     {
                         if (buffer.Length != 1)
                         {
                             result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, (int)num, (int)record.MachinePrivilege, buffer, (int)record.Password, record.IsUse ? 1 : 0, record.Name);
                         }
                         var errMsg = (ErrorCode)result;
                         if (errMsg != ErrorCode.OK)
                         {
                             Log.WriteLog($"F392 上传人员密码或卡号失败 登记ID：{record.PersonnelID}  原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                         }
                         callback(errMsg.ToYKTResultCode());
                     }
                     else
                     {
                         callback(YKTResultCode.OK);
                     }
                 };

                CommFunction.AsynForeachList(recordList, (record, nextAction) =>
                {
                    YKTResultCode resultCode2 = YKTResultCode.OK;
                    var tmpFeatureTypeList = new List<FeatureType>();
                    // Features come from each record's own Feature flags, not from a
                    // caller-supplied mask, and run in the order fingerprint, password, card.
                    if ((record.Feature & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    if ((record.Feature & FeatureType.Pwd) == FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    if ((record.Feature & FeatureType.IDCard) == FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }
                    CommFunction.AsynForeachList(tmpFeatureTypeList, (featureType, nextAction2) =>
                   {
                       switch (featureType)
                       {
                           case FeatureType.Fingerprint:
                               setFingerAction(record, (resultCode) =>
                               {
                                   if (resultCode.IsError())
                                   {
                                       resultCode2 = resultCode;
                                   }
                                   nextAction2();
                               });
                               break;
                           case FeatureType.IDCard:
                               setPwdorCardAction(record, 1, (resultCode) =>
                               {
                                   if (resultCode.IsError())
                                   {
                                       resultCode2 = resultCode;
                                   }
                                   nextAction2();
                               });
                               break;
                           case FeatureType.Pwd:
                               setPwdorCardAction(record, 0, (resultCode) =>
                               {
                                   if (resultCode.IsError())
                                   {
                                       resultCode2 = resultCode;
                                   }
                                   nextAction2();
                               });
                               break;
                       }
                   }, () =>
                   {
                       // A personnel ID that appears twice keeps the result of its first
                       // occurrence.
                       if (!resultDic.ContainsKey(record.PersonnelID))
                       {
                           resultDic.Add(record.PersonnelID, resultCode2);
                       }
                       nextAction();
                   });
                }, () =>
               {
                   // The file is written once, after every record is staged. A write failure is
                   // logged, but the final callback still reports OK along with the per-person
                   // map.
                   result = F392SDK.FK_USBWriteAllEnrollDataToFile(AnHandleIndex, path);
                   ErrorCode errMsg = (ErrorCode)result;
                   if (errMsg != ErrorCode.OK)
                   {
                       Log.WriteLog($"F392 导出人员信息文件失败  原因：{LanguageManager.GetString(errMsg.ToYKTResultCode())}");
                   }
                   Msg0x00000002Handler();
                   resultAction(YKTResultCode.OK, resultDic);
               });
            }
            else
            {
                Msg0x00000002Handler();
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000026Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // Same disable, act, enable pattern as Msg0x00000013Handler. FK_ClearKeeperData's
                // failure is logged as clearing users and pass records together.
                var result = F392SDK.FK_ClearKeeperData(AnHandleIndex);
                Msg0x00000002Handler();
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"清除所有用户与出入记录失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 用户人脸分配 或 删除
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="m_RemoveBackupNumber"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000027Handler(List<DevToPersonnelRecord> personnelList, int m_RemoveBackupNumber, Action<int, YKTResultCode, bool> resultAction)
        {
            if (IsConnect)
            {
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setAllAction = null;
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null; //0
                Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction2 = null;//1 和3
                var result = 0;
                if (personnelList != null && personnelList.Count > 0)
                {
                    // Mode 0 deletes backups 0, 1 and 2 and then the password and card backups.
                    // Every return value is ignored, so this mode always reports OK.
                    setAllAction = (record, callback) =>
                    {
                        var tmpBackupNumberList = new List<int>();
                        tmpBackupNumberList.Add(0);
                        tmpBackupNumberList.Add(1);
                        tmpBackupNumberList.Add(2);
                        CommFunction.AsynForeachList(tmpBackupNumberList, (index, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                            nextAction();
                        }, () =>
                        {
                            //删除卡号和密码
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_PSW);
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_CARD);
                            callback(ErrorCode.OK.ToYKTResultCode());
                        });
                    };
                    // Mode 1 deletes backups 0, 1 and 2 only, again reporting OK whatever the SDK
                    // returns.
                    setFingerAction = (record, callback) =>
                    {
                        var tmpBackupNumberList = new List<int>();
                        tmpBackupNumberList.Add(0);
                        tmpBackupNumberList.Add(1);
                        tmpBackupNumberList.Add(2);
                        CommFunction.AsynForeachList(tmpBackupNumberList, (index, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);

                            nextAction();
                        }, () =>
                        {
                            callback(ErrorCode.OK.ToYKTResultCode());
                        });
                    };
                    // Type 1 deletes the card backup and type 0 the password backup. These are the
                    // only modes whose reported code comes from the SDK.
                    setPwdorCardAction2 = (record, type, callback) =>
                    {
                        BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)num);

                        var errMsg = (ErrorCode)result;
                        callback(errMsg.ToYKTResultCode());
                    };
                    Msg0x00000001Handler();
                    CommFunction.AsynForeachList(personnelList, (record, nextAction) =>
                    {
                        var resultCode2 = YKTResultCode.OK;
                        // Mode 2 removes the card and mode 3 the password. Each person is reported
                        // with the final flag false before the walk moves on, and the walk ends
                        // with ID 0 and OK marked final.
                        switch (m_RemoveBackupNumber)
                        {
                            case 0:
                                setAllAction(record, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 1:
                                setFingerAction(record, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 2:
                                setPwdorCardAction2(record, 1, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                            case 3:
                                setPwdorCardAction2(record, 0, (resultCode) =>
                                {
                                    if (resultCode.IsError())
                                    {
                                        resultCode2 = resultCode;
                                    }
                                    resultAction(record.PersonnelID, resultCode2, false);
                                    nextAction();
                                });
                                break;
                        }
                    }, () =>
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
        /// 用户人脸分配 或 删除（逐个设置）
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="m_RemoveBackupNumber"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000027HandlerV2(int machinePersonnelID, int m_RemoveBackupNumber, Action<int, YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                var result = 0;
                //删除人员的指纹
                Action<Action<YKTResultCode>> setFingerAction = (callback) =>
                 {
                     var tmpBackupNumberList = new List<int>();
                     tmpBackupNumberList.Add(0);
                     tmpBackupNumberList.Add(1);
                     tmpBackupNumberList.Add(2);
                     CommFunction.AsynForeachList(tmpBackupNumberList, (index, nextAction) =>
                     {
                         result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, index);
                         nextAction();
                     }, () =>
                     {
                         //删除卡号和密码
                         result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)BackupNumber.BACKUP_PSW);
                         result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)BackupNumber.BACKUP_CARD);
                         //回调
                         callback(ErrorCode.OK.ToYKTResultCode());
                     });
                 };
                //删除人员的卡号和密码
                Action<Action<YKTResultCode>> setPwdorCardAction = (callback) =>
                 {
                     // Serves mode 1: removes backups 0 to 2 only, again ignoring the return
                     // values.
                     var tmpBackupNumberList = new List<int>();
                     tmpBackupNumberList.Add(0);
                     tmpBackupNumberList.Add(1);
                     tmpBackupNumberList.Add(2);
                     CommFunction.AsynForeachList(tmpBackupNumberList, (index, nextAction) =>
                     {
                         result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, index);
                         nextAction();
                     }, () =>
                     {
                         //回调
                         callback(ErrorCode.OK.ToYKTResultCode());
                     });
                 };

                //删除人员的卡号或密码
                Action<int, Action<YKTResultCode>> setPwdorCardAction2 = (type, callback) =>
                 {
                     // Type 1 removes the card backup and type 0 the password backup, and the
                     // delete's code is what gets reported.
                     BackupNumber num = (type == 0) ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                     result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)num);

                     var errMsg = (ErrorCode)result;
                     callback(errMsg.ToYKTResultCode());
                 };

                Msg0x00000001Handler();
                var resultCode2 = YKTResultCode.OK;
                // Mode 2 passes type 1 and so removes the card; mode 3 passes type 0 and removes
                // the password.
                switch (m_RemoveBackupNumber)
                {
                    //全部生物特征
                    case 0:

                        setFingerAction((resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                resultCode2 = resultCode;
                            }
                            // The caller's callback runs before Msg0x00000002Handler. The terminal
                            // is therefore still disabled, and IsBusy still set, while
                            // resultAction executes.
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    //指纹
                    case 1:
                        setPwdorCardAction((resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    //密码
                    case 2:
                        setPwdorCardAction2(1, (resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                    //卡号
                    case 3:
                        setPwdorCardAction2(0, (resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(machinePersonnelID, resultCode2);
                            Msg0x00000002Handler();
                        });
                        break;
                }
                return;
            }
            // Only the offline case reaches this line, because the connected branch returns after
            // starting the removal.
            resultAction(0, YKTResultCode.DeviceOffline);
        }

        /// <summary>
        /// 设置再人员超期处理方式
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="m_PersonnelNumber"></param>
        /// <param name="resultAction"></param>
        public override void Msg0x00000028Handler(List<DevToPersonnelRecord> personnelList, int m_PersonnelNumber, Action<int, YKTResultCode, bool> resultAction)
        {
            if (IsConnect)
            {
                Action<DevToPersonnelRecord, Action<YKTResultCode>> setPrivilegeAction = (record, callback) =>
                {
                    // FK_ModifyPrivilege receives the person's ID, 0 and m_PersonnelNumber for
                    // every record. Each person's converted code is reported with the final flag
                    // false, and after the walk comes ID 0 and OK with true.
                    var result = F392SDK.FK_ModifyPrivilege(AnHandleIndex, record.PersonnelID, 0, m_PersonnelNumber);
                    ErrorCode errMsg = (ErrorCode)result;
                    callback(ResultCodeConverter.ToYKTResultCode(errMsg));
                };

                if (personnelList != null && personnelList.Count > 0)
                {
                    Msg0x00000001Handler();

                    CommFunction.AsynForeachList(personnelList, (record, nextAction) =>
                    {
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        setPrivilegeAction(record, (resultCode) =>
                        {
                            if (resultCode.IsError())
                            {
                                resultCode2 = resultCode;
                            }
                            resultAction(record.PersonnelID, resultCode2, false);
                            nextAction();
                        });
                    }, () =>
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
        /// 读取刷卡记录文件
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Msg0x00000029Handler(string path, Action<YKTResultCode, List<SwingRecord>> resultAction)
        {
            int iEnrollNumber = 0;  //用户标识
            int iVerifyType = 0;    //验证类型
            int iInOutMode = 0;     //出入模式(即出入状态)
            DateTime date = DateTime.MinValue;
            int result = 0;
            var resultList = new List<SwingRecord>();
            // The log file is loaded before the file name is checked. This handler uses neither
            // IsConnect nor the disable and enable calls.
            result = F392SDK.FK_USBLoadGeneralLogDataFromFile(AnHandleIndex, path);
            //path = EXPORT管理员权限记录_20180621152431232.rec
            string tmpStr = path.Substring(path.LastIndexOf("_") + 1);
            // The device ID is the text between the last underscore and the last dot of path; for
            // example, a name ending in _42.rec gives 42. The path must contain a dot after that
            // underscore, and a digit run too long for int fails TryParse and is reported as
            // INVALID_PARAM with an empty list.
            string strDevID = tmpStr.Substring(0, tmpStr.LastIndexOf("."));
            if (int.TryParse(strDevID, out int devID))
            {
                ErrorCode errMsg = (ErrorCode)result;
                if (errMsg != ErrorCode.OK)
                {
                    Log.WriteLog($"导入通行记录文件失败 原因：{LanguageManager.GetString(errMsg)}");
                }
                else
                {
                    while (true)
                    {
                        // Each 1 result adds one record tagged with the device ID from the file
                        // name, while -7 or any other value ends the loop. The code reported
                        // afterwards is the load's, not the read loop's.
                        result = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref iEnrollNumber, ref iVerifyType, ref iInOutMode, ref date);
                        if (result == 1)
                        {
                            var record = new SwingRecord();
                            record.MachineID = devID;
                            record.PersonnelID = iEnrollNumber;
                            // Unlike Msg0x00000010Handler, the verify type is cast directly to
                            // VerifyMode with no remapping.
                            record.Mode = (VerifyMode)iVerifyType;
                            record.DTime = date;
                            resultList.Add(record);
                        }
                        else if (result == -7)
                        {
                            result = 1;//文件最后一行
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(errMsg), resultList);
            }
            else
            {
                resultAction(ResultCodeConverter.ToYKTResultCode(ErrorCode.INVALID_PARAM), resultList);
            }
        }

        public void Msg0x0000002AHandler(string json, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The StringBuilder is created with a capacity of 102400 characters before the
                // command is appended, and the SDK gets it by ref. Neither this handler nor
                // Msg0x0000002BHandler disables the terminal.
                int capacity = 102400;
                StringBuilder sb = new StringBuilder(capacity);
                sb.Append(json);
                ErrorCode result = (ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);
                var resultCode = ResultCodeConverter.ToYKTResultCode(result);
                resultAction(resultCode);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        public void Msg0x0000002BHandler(string json, Action<YKTResultCode, string> resultAction)
        {
            if (IsConnect)
            {
                int capacity = 102400;
                StringBuilder sb = new StringBuilder(capacity);
                sb.Append(json);
                ErrorCode result = (ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sb);
                var resultCode = ResultCodeConverter.ToYKTResultCode(result);
                // The callback receives the text sb holds after the call, together with the
                // converted code. Offline callers get an empty string.
                resultAction(resultCode, sb.ToString());
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, string.Empty);
            }
        }

        /// <summary>
        /// 结构体转换为字节数组
        /// </summary>
        /// <param name="aStruct"></param>
        /// <param name="aByteArray"></param>
        public static void ConvertStructureToByteArray(object aStruct, byte[] aByteArray)
        {
            try
            {
                IntPtr structPtr = IntPtr.Zero;
                // Marshal.SizeOf gives the unmanaged size of the structure, 32 bytes for
                // TIME_ZONE. A smaller target array makes the method return without copying,
                // leaving the array as it was.
                int structSize = Marshal.SizeOf(aStruct);
                if (aByteArray.Length < structSize)
                {
                    return;
                }
                // The structure is marshaled into a temporary unmanaged block and then copied out,
                // so only the first structSize bytes of a larger array are overwritten.
                structPtr = Marshal.AllocHGlobal(structSize);
                Marshal.StructureToPtr(aStruct, structPtr, false);
                Marshal.Copy(structPtr, aByteArray, 0, structSize);
                Marshal.FreeHGlobal(structPtr);
            }
            catch (Exception ex)
            {
                // Marshaling errors are logged and not rethrown, so the caller sees only a buffer
                // left as it was.
                Log.WriteLog($"ConvertStructureToByteArray异常 原因：{ex.Message}");
            }
        }
        #endregion
    }
}
