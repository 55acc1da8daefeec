/*
 * Drives an F392 terminal through the native F392SDK calls. The class opens a network handle,
 * polls it with a heartbeat, and maps each numbered Msg handler to one SDK call or a short
 * sequence of them, turning the SDK's int result into an ErrorCode and then a YKTResultCode for
 * the caller's callback. AnHandleIndex is the shared connection handle: Connect stores what
 * FK_ConnectNet returns, DisConnect and Close reset it to -2 when connected, and the handlers pass
 * it to every SDK call. Most device operations are bracketed by Msg0x00000001Handler, which sets
 * IsBusy and disables the terminal, and Msg0x00000002Handler, which re-enables it and clears
 * IsBusy; OnKeepAlive skips its probe while IsBusy is set. Multi-step uploads, downloads and
 * deletions chain per-item steps through CommFunction.AsynForeachList, where each step calls its
 * next action to continue and a final action re-enables the device and reports completion.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// F392 行态服务器对象
    /// </summary>
    public class F392ServerHandler : F390ServerHandler
    {

        #region 常量定义
        /// <summary>
        /// 标识TIME_ZONE结构体的大小
        /// </summary>
        protected const int SIZE_TIME_ZONE_STRUCT = 32;
        /// <summary>
        /// 时间段数量 {声明一个由TIME_SLOT组成的容量大小为6的数组}
        /// </summary>
        public const int TIME_SLOT_COUNT = 6;

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="device"></param>
        public F392ServerHandler(MJNetDevice device) : base(device)
        {
            
        }

        #endregion

        #region 重载方法


        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="resultAction">连接结果回调</param>
        public override void Connect(Action<bool> resultAction = null)
        {
            // The device's IP comes from this cast; it is read inside the background task and also
            // by the busy and error log messages below.
            MJNetDevice tmpObj = Device as MJNetDevice;
            // isConnectBusy stops overlapping connect attempts: a call made while one is pending
            // only logs and reports false to its own callback, leaving the running attempt to
            // report through the callback it was given.
            if (!isConnectBusy)
            {
                // The flag is set before the task is scheduled and cleared at the end of the task
                // body, so it covers the whole connect attempt, not just the scheduling step.
                isConnectBusy = true;
                // This try only covers scheduling the task; an exception thrown inside the task
                // body is captured by the Task and does not reach the catch below.
                try
                {
                    // The connect runs on a background task so the caller returns at once; the
                    // connect and disconnect events and resultAction are all raised from that
                    // task, not from the calling thread.
                    Task.Factory.StartNew(new Action(() =>
                    {
                        // timeout is passed as FK_ConnectNet's last argument and is separate from
                        // TimeOutMillSec, which goes in as the fourth argument.
                        int timeout = 0;
                        Log.WriteLog(string.Format("正在连接F371 IP：{0}", tmpObj.IP));
                        timeout = 1261;

                        // A positive handle means an earlier connection was never released, so it
                        // is passed to FK_DisConnect before the field is overwritten by the new
                        // handle.
                        if (AnHandleIndex > 0)
                        {
                            F392SDK.FK_DisConnect(AnHandleIndex);
                        }
                        // FK_ConnectNet returns the new handle; everything that follows treats a
                        // value above zero as a live connection and zero or a negative value as a
                        // failed connect.
                        AnHandleIndex = F392SDK.FK_ConnectNet((int)MachineNum, tmpObj.IP, ServerPort, TimeOutMillSec, 0, 0, timeout);
                        if (AnHandleIndex > 0)
                        {
                            // On success the connect event fires first and then the keep-alive
                            // timer starts; OnKeepAlive stops that timer on entry and restarts it
                            // on each path that keeps polling.
                            OnDeviceConnect(new DeviceEventArgs(this));
                            StartKeepAliveTime();
                        }
                        else
                        {
                            // A failed connect raises the disconnect event, so listeners see the
                            // device as not connected even if it was never connected before.
                            OnDeviceDisConnect(new DeviceEventArgs(this));
                        }

                        if (resultAction != null)
                        {
                            // The callback gets the same positive-handle test used above: true
                            // only when FK_ConnectNet returned a handle above zero.
                            resultAction(AnHandleIndex > 0);
                        }
                        // The flag is cleared last, after resultAction returns, so a Connect
                        // issued from inside that callback is still rejected as busy.
                        isConnectBusy = false;
                    }));
                }
                catch (Exception ex)
                {
                    // This path runs only if StartNew itself throws; resetting the flag here keeps
                    // later Connect calls from being refused forever.
                    isConnectBusy = false;
                    Log.WriteLog(string.Format("连接F392设备异常 IP:{0} 端口：{1} 原因：{2}", tmpObj.IP, ServerPort, ex.Message));
                    if (resultAction != null)
                    {
                        // Because the task never ran, the callback reports whatever handle this
                        // object held before the attempt began.
                        resultAction(AnHandleIndex > 0);
                    }
                }
            }
            else
            {
                // Busy path: the attempt already in flight reports through its own callback, and
                // this caller is told false straight away.
                Log.WriteLog(string.Format("连接F371繁忙 IP:{0}",  tmpObj.IP));
                if (resultAction != null)
                {
                    resultAction(false);
                }
            }

        }
        /// <summary>
        /// 断开设备连接
        /// </summary>
        /// <param name="resultAction">断开结果回调</param>
        public override void DisConnect(Action<bool> resultAction = null)
        {
            try
            {
                // Nothing is released unless IsConnect holds; in either case the callback below
                // still receives true.
                if (IsConnect)
                {
                    // Only a positive handle is passed to FK_DisConnect; a handle that is already
                    // zero or negative is simply overwritten.
                    if (AnHandleIndex > 0)
                    {
                        Log.WriteLog(string.Format("准备断开指纹机连接 设备名：{0} ，时间：{1}", Device.Name, DateTime.Now.ToString()));
                        F392SDK.FK_DisConnect(AnHandleIndex);
                        Log.WriteLog(string.Format("断开指纹机连接完成 设备名：{0}，时间：{1}", Device.Name, DateTime.Now.ToString()));
                    }
                    // -2 is below zero, so the AnHandleIndex > 0 checks in Connect, DisConnect and
                    // Close all treat the device as having no open handle from here on.
                    AnHandleIndex = -2;
                }
                // resultAction gets true even when the device was not connected; if an exception
                // is caught below, the callback is not called at all.
                if (resultAction != null)
                {
                    resultAction(true);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("断开指纹机连接时异常 设备名：{0} ，标识：{1}，原因：{2}", Device.Name, Device.Identity, ex.Message));
            }

        }
        /// <summary>
        /// 执行断开连接指纹机的具体业务，与DisConnect的区别在于没有Action回调，用于ServerManager类中移除连接的操作,避免多次释放
        /// CS交互指纹机执行的测试及二维码支付下载动作会导致此句柄被释放后，ServerManager中仍然可以找到此对象，其中DisConnet函数中对于端口号及句柄的设置会再次
        /// 执行F392SDK.FK_DisConnect(AnHandleIndex);
        /// </summary>
        public override void Close()
        {
            // Runs the same release steps and -2 reset as DisConnect, without a callback. Because
            // the reset leaves the handle non-positive, calling Close after DisConnect, or twice,
            // does not pass the same handle to FK_DisConnect again.
            try
            {
                if (IsConnect)
                {
                    if (AnHandleIndex > 0)
                    {
                        Log.WriteLog(string.Format("准备断开指纹机连接 设备名：{0} ，时间：{1}", Device.Name, DateTime.Now.ToString()));
                        F392SDK.FK_DisConnect(AnHandleIndex);
                        Log.WriteLog(string.Format("断开指纹机连接完成 设备名：{0}，时间：{1}", Device.Name, DateTime.Now.ToString()));
                    }
                    AnHandleIndex = -2;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("断开指纹机连接时异常 设备名：{0} ，标识：{1}，原因：{2}", Device.Name, Device.Identity, ex.Message));
            }

        }

        /// <summary>
        /// Heartbeat tick. When connected and idle, it checks that the host is reachable and then
        /// reads the device clock. A good read marks the device online; a failed reachability check
        /// or failed read disconnects it. Every path below restarts the timer except the two that
        /// disconnect, so after such a failure polling resumes only when a later Connect succeeds
        /// and calls StartKeepAliveTime.
        /// </summary>
        protected override void OnKeepAlive()
        {
            // The timer is stopped first so it does not fire again while this tick runs the SDK
            // calls; each branch then decides whether to restart it.
            StopKeepAliveTime();
            try
            {
                if (IsConnect)
                {
                    // While a handler holds the device disabled (IsBusy set by
                    // Msg0x00000001Handler), the probe is skipped and the timer is only
                    // rescheduled, so the heartbeat never talks to the SDK in the middle of
                    // another operation.
                    if (!IsBusy)
                    {
                        //空闲状态
                        //获取设备时间,得到设备心跳
                        if (NetHelper.Ping((Device as MJNetDevice).IP))
                        {
                            // Only once the reachability check passes is the device clock read.
                            // Msg0x00000003Handler runs its callback before returning, so the rest
                            // of this tick finishes inside that lambda.
                            Msg0x00000003Handler((dateTime, resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // CheckValidTime receives the clock value only when the read
                                    // succeeded; on failure dateTime would be DateTime.MinValue.
                                    CheckValidTime(dateTime);
                                    //在线状态
                                    StateInfo = new DeviceStateInfo();
                                    // A fresh DeviceStateInfo replaces any earlier state object on
                                    // each successful probe, before the door-state event is raised
                                    // and the timer restarted.
                                    StateInfo.State = DeviceState.Online;
                                    OnDoorState(new DeviceEventArgs(this));
                                    StartKeepAliveTime();
                                }
                                else
                                {
                                    // StateInfo can still be null if no probe has ever succeeded,
                                    // hence the guard before it is marked offline.
                                    if (StateInfo != null)
                                    {
                                        StateInfo.State = DeviceState.Offline;
                                    }
                                    // A failed clock read tears the connection down; DisConnect's
                                    // callback raises the disconnect event, and the timer is not
                                    // restarted on this path.
                                    DisConnect((result) =>
                                    {
                                        OnDeviceDisConnect(new DeviceEventArgs(this));
                                    });
                                }
                                
                            });
                        }
                        else
                        {
                            // An unreachable host takes the same disconnect path without making
                            // any SDK call.
                            DisConnect((result) =>
                            {
                                OnDeviceDisConnect(new DeviceEventArgs(this));
                            });
                        }

                    }
                    else
                    {
                        StartKeepAliveTime();
                    }
                }
                else
                {
                    // Not connected: the device is marked offline and the timer keeps running;
                    // this method does not try to reconnect by itself.
                    try
                    {
                        if (!IsConnect)
                        {
                            if (StateInfo != null)
                            {
                                StateInfo.State = DeviceState.Offline;
                            }
                        }
                        StartKeepAliveTime();

                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("设备名称：{0} 心跳包重连异常 原因:{1}", Device.Name, ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the probe is logged and the timer restarted, so one bad tick
                // does not end polling.
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", DeviceType.ToString(), ex.Message));
                StartKeepAliveTime();
            }
        }
        /// <summary>
        /// 禁用设备
        /// </summary>
        public override void Msg0x00000001Handler()
        {
            // IsBusy is set before the connection check, so it stays set even when offline; it
            // remains set until Msg0x00000002Handler clears it, and the heartbeat skips its probe
            // for the whole span.
            IsBusy = true;
            if (IsConnect)
            {
                // FK_EnableDevice takes 0 here to disable the terminal and 1 in
                // Msg0x00000002Handler to enable it again.
                F392SDK.FK_EnableDevice(AnHandleIndex, 0);
            }
        }
        /// <summary>
        /// 启用设备
        /// </summary>
        public override void Msg0x00000002Handler()
        {
            // The device is re-enabled before IsBusy is cleared, so the heartbeat can never probe
            // a terminal that is still disabled.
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
        /// <returns></returns>
        public override void Msg0x00000003Handler(Action<DateTime, YKTResultCode> resultAction)
        {
            // This handler calls its callback synchronously and neither disables the device nor
            // touches IsBusy, which lets OnKeepAlive use it as the heartbeat probe even in the
            // middle of its own tick.
            if (IsConnect)
            {
                // dTime starts as DateTime.MinValue and keeps that value unless FK_GetDeviceTime
                // fills it in; the offline path reports the same MinValue.
                DateTime dTime = DateTime.MinValue;
                int result = F392SDK.FK_GetDeviceTime(AnHandleIndex, ref dTime);
                // The SDK's int result is cast to ErrorCode and mapped to the caller-facing
                // YKTResultCode; the time is handed over whether or not the read succeeded.
                resultAction(dTime, ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(DateTime.MinValue, YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 设置设备时间
        /// </summary>
        /// <param name="dTime">设置的时间</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000004Handler(DateTime dTime, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The clock is written between disable and enable, and the callback runs only
                // after the device has been re-enabled.
                Msg0x00000001Handler();
                int result = F392SDK.FK_SetDeviceTime(AnHandleIndex, dTime);
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取闹钟时间
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000005Handler(Action<YKTResultCode, byte[]> resultAction)
        {
            // The buffer is allocated before the connection check, so even the offline callback
            // gets a zero-filled array of 24 * 3 = 72 bytes rather than null.
            byte[] buffer = new byte[24 * 3];
            if (IsConnect)
            {
                // BuffCount is filled by the SDK but not passed on; the caller receives the whole
                // 72-byte buffer whatever count came back.
                int BuffCount = 0;
                Msg0x00000001Handler();

                int result = F392SDK.FK_GetBellTime(AnHandleIndex, ref BuffCount, buffer);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    // A failed read is only logged; the callback still receives the buffer
                    // together with the mapped error code.
                    Log.WriteLog(string.Format("下载闹钟失败 原因：{0}", LanguageManager.GetString(er)));
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result), buffer);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, buffer);
            }
        }

        /// <summary>
        /// 上传闹钟
        /// </summary>
        /// <param name="buffer">闹钟字节流</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000006Handler(byte[] buffer, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // A fixed count of 24 is passed whatever buffer.Length is, the same 24 that sizes
                // the 24 * 3 buffer in Msg0x00000005Handler.
                var BuffCount = 24;
                Msg0x00000001Handler();
                int result = F392SDK.FK_SetBellTime(AnHandleIndex, BuffCount, buffer);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("下载闹钟失败 原因：{0}", LanguageManager.GetString(er)));
                }
                // The device is re-enabled before the callback, and the code passed on is the
                // mapped result of FK_SetBellTime.
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取设备统计数值
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000007Handler(GetAmountType m_GetAmountType, Action<Dictionary<YKTResultCode, Dictionary<GetAmountType, Int32>>> resultAction)
        {
            // Only codes that YKTResultCodeHelper.IsOK accepts are ever added as outer keys, so a
            // failed read leaves no trace in the result; callers read counts from the inner
            // dictionary under the success key.
            Dictionary<YKTResultCode, Dictionary<GetAmountType, Int32>> resultDic = new Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>();
            if (IsConnect)
            {
                // getCountAction reads one counter if its flag is in the requested mask, and in
                // every case calls its callback, so the list walk keeps going after a failed read.
                Action<GetAmountType, Action> getCountAction = new Action<GetAmountType, Action>((tmpGetAmountType, callback) =>
                {
                    if ((m_GetAmountType & tmpGetAmountType) == tmpGetAmountType)
                    {
                        Int32 count = 0;
                        Int32 tmpValue = 0;
                        // Each flag maps to a fixed FK_GetDeviceStatus index; UnreadNormalRecord
                        // uses 7 and AllNormalRecord 6, so the case order does not follow the
                        // index order.
                        switch (tmpGetAmountType)
                        {
                            case GetAmountType.Admin:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 1, ref tmpValue);
                                }
                                break;
                            case GetAmountType.Personnel:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 2, ref tmpValue);
                                }
                                break;
                            case GetAmountType.Finger:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 3, ref tmpValue);
                                }
                                break;
                            case GetAmountType.Password:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 4, ref tmpValue);
                                }
                                break;
                            case GetAmountType.RegisterCard:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 5, ref tmpValue);
                                }
                                break;
                            case GetAmountType.UnreadNormalRecord:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 7, ref tmpValue);
                                }
                                break;
                            case GetAmountType.AllNormalRecord:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 6, ref tmpValue);
                                }
                                break;
                            case GetAmountType.Face:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 8, ref tmpValue);
                                }
                                break;
                            case GetAmountType.UnreadAdminRecord:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 9, ref tmpValue);
                                }
                                break;
                            case GetAmountType.AllAdminRecord:
                                {
                                    count = F392SDK.FK_GetDeviceStatus(AnHandleIndex, 10, ref tmpValue);
                                }
                                break;
                            // A flag with no case leaves count and tmpValue at 0, and that 0 is
                            // what goes into the conversion below.
                            default: break;
                        }
                        // count holds the SDK status code, not the counter; the counter value
                        // comes back through tmpValue.
                        var resultCode = ResultCodeConverter.ToYKTResultCode((ErrorCode)count);
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // The first successful flag creates the inner dictionary, and later
                            // ones are added to it; a flag that is already present is not
                            // overwritten.
                            if (!resultDic.ContainsKey(resultCode))
                            {
                                resultDic.Add(resultCode, new Dictionary<GetAmountType, int>() { { tmpGetAmountType, tmpValue } });
                            }
                            else if (!resultDic[resultCode].ContainsKey(tmpGetAmountType))
                            {
                                resultDic[resultCode].Add(tmpGetAmountType, tmpValue);
                            }
                        }
                        callback();
                    }
                    else
                    {
                        callback();
                    }
                });

                var getCountTypeList = new List<GetAmountType>();
                // Enum.GetValues returns members in ascending value order, so the reads run in
                // that order; a member is queued when all of its bits are set in the mask.
                // Example: Admin|Finger queues Admin and Finger, giving two status reads.
                foreach (GetAmountType itemType in Enum.GetValues(typeof(GetAmountType)))
                {
                    if ((m_GetAmountType & itemType) == itemType)
                    {
                        getCountTypeList.Add(itemType);
                    }
                }
                //获取统计项
                Msg0x00000001Handler();
                // The device stays disabled across all the reads; the completion action re-enables
                // it and then hands back resultDic.
                CommFunction.AsynForeachList<GetAmountType>(getCountTypeList, (item, nextAction) =>
                {
                    getCountAction(item, nextAction);
                }, () =>
                {
                    Msg0x00000002Handler();
                    resultAction(resultDic);
                });
            }
            else
            {
                // Offline yields an empty dictionary, with no result code of its own to tell the
                // caller why.
                resultAction(resultDic);
            }
        }


        /// <summary>
        /// 获取人员的原始数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000008Handler(int personnelID, int type, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] buffer = null;
            if (IsConnect)
            {
                var tmpValue = 0;
                //引用的InBuferBytes 及 MachinePrivilege 必须为数组形式，未注明总字节数，默认30个字节，F371文档重新对方法的最大传入值及闪存最大存储数字做了修改，具体查看各方法中的注解。
                var buff = new byte[30];

                var apnMachinPrivilege = 0;
                // type 0 selects the password slot and any other value the card slot.
                var backupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                var result = F392SDK.FK_GetEnrollData(AnHandleIndex, (int)MachineNum, (int)backupNumber, ref apnMachinPrivilege, buff, ref tmpValue);
            }
            else
            {
                // When offline the callback receives DeviceOffline and a null buffer.
                resultAction(YKTResultCode.DeviceOffline, buffer);
            }
        }

        /// <summary>
        /// 设置人员的原始数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="pwdOrCardBuff">密码或卡号字节流</param>
        /// <param name="resultAction">回调结果</param>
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

        /// <summary>
        /// 获取指纹数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="index">手指序号</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000000AHandler(int personnelID, int index, Action<YKTResultCode, byte[]> resultAction)
        {
            byte[] buffer = null;
            if (IsConnect)
            {
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, buffer);
            }

        }

        /// <summary>
        /// 设置指纹数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="fingerBufferDic">指纹的字节集合（指纹序号，指纹字节流）</param>
        /// <param name="resultAction">回调结果</param>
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

        /// <summary>
        /// 获取所有指纹数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000000CHandler(int personnelID, Action<YKTResultCode, Dictionary<int, byte[]>> resultAction)
        {
            Dictionary<int, byte[]> fingerBufferDic = null;
            fingerBufferDic = new Dictionary<int, byte[]>();
            if (IsConnect)
            {
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, fingerBufferDic);
            }
        }


        /// <summary>
        /// 设置人脸数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="faceBufferDic">人脸的字节流</param>
        /// <param name="resultAction">回调结果</param>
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

        /// <summary>
        /// 获取设备上的所有人员
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000000EHandler(Action<YKTResultCode, DevToPersonnelRecord, bool> resultAction)
        {

            // dic holds one DevToPersonnelRecord per enrollment ID. The SDK returns one row per ID
            // and backup slot, so several rows for the same person are merged into one record
            // here.
            Dictionary<int, DevToPersonnelRecord> dic = null;
            dic = new Dictionary<int, DevToPersonnelRecord>();
            if (IsConnect)
            {
                // The device stays disabled from here until the name and detail walk completes, or
                // until opening the user list fails.
                Msg0x00000001Handler();
                var enrollNumber = 0;
                var backupNumber = 0;
                var apnMachinePrivilege = 0;
                var apnEnrollFlag = 0;
                var tmpValue = 0;
                // These user-list calls count only a return of 1 as success, unlike the
                // ErrorCode.OK comparisons used elsewhere; any other result skips straight to the
                // end marker below.
                var result = F392SDK.FK_ReadAllUserID(AnHandleIndex);
                if (result == 1)
                {
                    int nRet = 1;
                    int nCount = 0;
                    while (nRet == 1)
                    {
                        nCount++;
                        // Each call fills the four ref values for the next row; any return other
                        // than 1 ends the loop, whether it means end of data or an error.
                        nRet = F392SDK.FK_GetAllUserID(AnHandleIndex, ref enrollNumber, ref backupNumber, ref apnMachinePrivilege, ref apnEnrollFlag);
                        if (nRet == 1)
                        {
                            // The first row for an ID sets its privilege and enabled flag; later
                            // rows for the same ID only add features and counts.
                            if (!dic.ContainsKey(enrollNumber))
                            {
                                DevToPersonnelRecord tmpObj = new DevToPersonnelRecord();
                                tmpObj.MachinePrivilege = (MachinePrivilege)apnMachinePrivilege;
                                tmpObj.PersonnelID = enrollNumber;
                                // An apnEnrollFlag of 1 means in use; any other value means not in
                                // use.
                                tmpObj.IsUse = apnEnrollFlag == 1;
                                dic.Add(enrollNumber, tmpObj);
                            }
                            // Slot numbers are grouped as follows: password, card and face by
                            // exact value, the four palm-vein slots together, and any other value
                            // counted as a fingerprint. Example: two finger rows plus a card row
                            // give Fingerprint|IDCard with FingerCount 2.
                            switch ((BackupNumber)backupNumber)
                            {
                                //密码
                                case BackupNumber.BACKUP_PSW:
                                    dic[enrollNumber].Feature |= FeatureType.Pwd;
                                    break;
                                // 卡号
                                case BackupNumber.BACKUP_CARD:
                                    dic[enrollNumber].Feature |= FeatureType.IDCard;
                                    break;
                                // 人脸
                                case BackupNumber.BACKUP_Face:
                                    dic[enrollNumber].Feature |= FeatureType.Face;
                                    // FaceCount and PalmveinCount count rows, so two palm-vein
                                    // rows for one ID give PalmveinCount 2.
                                    dic[enrollNumber].FaceCount += 1;
                                    break;
                                case BackupNumber.BACKUP_PALMVEIN_0:
                                case BackupNumber.BACKUP_PALMVEIN_1:
                                case BackupNumber.BACKUP_PALMVEIN_2:
                                case BackupNumber.BACKUP_PALMVEIN_3:
                                    dic[enrollNumber].Feature |= FeatureType.Palmvein;
                                    dic[enrollNumber].PalmveinCount += 1;
                                    break;
                                // 指纹
                                default:
                                    dic[enrollNumber].Feature |= FeatureType.Fingerprint;
                                    dic[enrollNumber].FingerCount += 1;
                                    break;

                            }

                        }
                    }
                    // The merged records are then walked one at a time to fetch each person's
                    // name, door info, password and card, and each person is passed to the caller
                    // as soon as it is complete.
                    List<KeyValuePair<int, DevToPersonnelRecord>> resultList = dic.ToList();
                    CommFunction.AsynForeachList<KeyValuePair<int, DevToPersonnelRecord>>(resultList, (item, nextAction) =>
                    {
                        string name = string.Empty;
                        // A failed name read is logged and the record keeps its default Name; the
                        // walk goes on to the door info and credentials.
                        result = F392SDK.FK_GetUserName(AnHandleIndex, item.Key, ref name);
                        if (result == 1)
                        {
                            item.Value.Name = name;
                        }
                        else
                        {
                            Log.WriteLog(string.Format("获取人员姓名失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString((ErrorCode)result)));
                        }

                        // The door-info exchange shares one 84-byte buffer: the request struct is
                        // serialized into it, and when FK_ExtCommand returns 1 the reply is read
                        // back from the same buffer.
                        var datalen = 84;
                        var databuf = new byte[datalen];
                        var sCmd = new ExtCmd_USERDOORINFO();
                        // Init puts the command name and this person's ID, cast to uint, into the
                        // request struct.
                        sCmd.Init("ECMD_GetUserDoorInfo", (uint)item.Key);
                        F392SDK.ConvertStructureToByteArray(sCmd, databuf);

                        var ret = F392SDK.FK_ExtCommand(AnHandleIndex, databuf);
                        if (ret == 1)
                        {
                            sCmd = (ExtCmd_USERDOORINFO)F392SDK.ConvertByteArrayToStructure(databuf, typeof(ExtCmd_USERDOORINFO));
                            // WeekPassTime is taken as the raw array from the reply struct, with
                            // no decoding here.
                            item.Value.WeekPassTimeBuffer = sCmd.WeekPassTime;
                            DateTime tmpStartTime;
                            // Dates are rebuilt as year-month-day text and parsed, and a failed
                            // parse keeps the record's existing date. Msg0x00000019Handler writes
                            // year 1900 with month and day 0 for an unset date, which fails to
                            // parse here, so such a person keeps the default StartTime and
                            // EndTime.
                            if (DateTime.TryParse(string.Format("{0}-{1}-{2}", sCmd.StartYear, sCmd.StartMonth, sCmd.StartDay), out tmpStartTime))
                            {
                                item.Value.StartTime = tmpStartTime;
                            }
                            DateTime tmpEndTime;
                            if (DateTime.TryParse(string.Format("{0}-{1}-{2}", sCmd.EndYear, sCmd.EndMonth, sCmd.EndDay), out tmpEndTime))
                            {
                                item.Value.EndTime = tmpEndTime;
                            }
                        }

                        //密码
                        if ((item.Value.Feature & FeatureType.Pwd) == FeatureType.Pwd)
                        {
                            // A 40-byte buffer receives the password slot. PasswordData keeps the
                            // raw bytes on any successful read, while Password is set only when
                            // showCardorPasswd's string parses as uint.
                            var buffer = new byte[40];
                            // apnMachinePrivilege and tmpValue from the row loop are reused here
                            // as scratch ref arguments; the privilege stored on the record is not
                            // changed by this read.
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (int)BackupNumber.BACKUP_PSW, ref apnMachinePrivilege, buffer, ref tmpValue);
                            if (result == 1)
                            {
                                var str = showCardorPasswd(buffer);
                                item.Value.PasswordData = buffer;
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    uint tmpPwd;
                                    if (uint.TryParse(str, out tmpPwd))
                                    {
                                        item.Value.Password = tmpPwd;
                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog(string.Format("获取人员密码失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString((ErrorCode)result)));
                            }
                        }

                        //卡号
                        if ((item.Value.Feature & FeatureType.IDCard) == FeatureType.IDCard)
                        {
                            // The card slot gets the same handling: CardNoData keeps the raw 40
                            // bytes, and CardNo is set only when the text parses as uint.
                            var buffer = new byte[40];
                            result = F392SDK.FK_GetEnrollData(AnHandleIndex, item.Value.PersonnelID, (int)BackupNumber.BACKUP_CARD, ref apnMachinePrivilege, buffer, ref tmpValue);
                            if (result == 1)
                            {
                                var str = showCardorPasswd(buffer);
                                item.Value.CardNoData = buffer;
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    uint tmpPwd;
                                    if (uint.TryParse(str, out tmpPwd))
                                    {
                                        item.Value.CardNo = tmpPwd;
                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog(string.Format("获取人员卡号失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString((ErrorCode)result)));
                            }
                        }
                        // Each person is reported with completed = false as soon as its details
                        // are fetched, before the next person is processed.
                        resultAction(YKTResultCode.OK, item.Value, false);
                        nextAction();
                    }, () =>
                    {
                        // After the last person the device is re-enabled, and a final call with a
                        // null record and completed = true marks the end of the stream.
                        Msg0x00000002Handler();
                        resultAction(YKTResultCode.OK, null, true);
                    });


                }
                else
                {
                    // If the user list could not be opened, the stream ends the same way, with OK
                    // and no records.
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, null, true);
                }
            }

            else
            {
                // Offline also ends the stream with completed = true, but reports DeviceOffline.
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }



        }

        /// <summary>
        /// 设置人员的原始数据
        /// </summary>
        /// <param name="personnelID">登记ID</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000000FHandler(int personnelID, Action<YKTResultCode, string> resultAction)
        {
            string strCardNo = string.Empty;

            if (IsConnect)
            {
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, strCardNo);
            }
        }

        /// <summary>
        /// 读取出入记录
        /// </summary>
        /// <param name="readMark">读取标记(0保留、1全新记录、2从头开始)</param>
        /// <param name="resultAction">回调</param>
        public override void Msg0x00000010Handler(int readMark, Action<YKTResultCode, Dictionary<int, List<CardRecord>>, bool> resultAction)
        {
            // resultDic groups records by PersonnelID. The same instance is passed to every batch
            // callback and cleared right after it returns, so a caller that keeps the reference
            // must copy its contents first.
            Dictionary<int, List<CardRecord>> resultDic = new Dictionary<int, List<CardRecord>>();
            if (IsConnect)
            {
                Msg0x00000001Handler();
                int nCount = 0;
                int nEnrollNumber = 0;
                int nVerifyMode = 0;
                int nInOutMode = 0;
                DateTime dtTime = DateTime.MinValue;
                // Loading returns 1 on success; any other result goes to the else branch, where an
                // end-of-data code is reported as OK.
                int result = F392SDK.FK_LoadGeneralLogData(AnHandleIndex, readMark);
                if (result == 1)
                {
                    int nRet = 1;
                    while (nRet == 1)
                    {
                        // Rows are pulled one at a time until FK_GetGeneralLogData returns
                        // something other than 1.
                        nRet = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref nEnrollNumber, ref nVerifyMode, ref nInOutMode, ref dtTime);
                        if (nRet == 1)
                        {
                            nCount++;
                            CardRecord item = new CardRecord();
                            item.PersonnelID = nEnrollNumber;
                            item.VerifyMode = (VerifyMode)nVerifyMode;
                            item.IOMode = (InOutMode)nInOutMode;
                            item.CreateTime = dtTime;
                            // Some verify modes are folded together: LOG_FPVERIFY2 becomes
                            // LOG_FPVERIFY, and both LOG_FACEVERIFYV2 and FP_FC become
                            // LOG_FACEVERIFY.
                            if (nVerifyMode == (Int32)VerifyMode.LOG_FPVERIFY2)
                            {
                                item.VerifyMode = VerifyMode.LOG_FPVERIFY;
                            }
                            else if (nVerifyMode == (Int32)VerifyMode.LOG_FACEVERIFYV2)
                            {
                                item.VerifyMode = VerifyMode.LOG_FACEVERIFY;
                            }
                            else if (nVerifyMode == (Int32)VerifyMode.FP_FC)
                            {
                                item.VerifyMode = VerifyMode.LOG_FACEVERIFY;
                            }
                            else
                            {
                                // A code that is not a defined VerifyMode is reported as
                                // LOG_PASSVERIFY rather than left as an undefined enum value;
                                // IOMode is cast without such a check.
                                if (!Enum.IsDefined(typeof(VerifyMode), nVerifyMode))
                                {
                                    item.VerifyMode = VerifyMode.LOG_PASSVERIFY;
                                }
                            }
                            if (!resultDic.ContainsKey(item.PersonnelID))
                            {
                                resultDic.Add(item.PersonnelID, new List<CardRecord>() { item });
                            }
                            else
                            {
                                resultDic[item.PersonnelID].Add(item);
                            }
                            // Records go out in batches of 50 with completed = false. Example: 120
                            // rows give two such batches, then a final call with the remaining 20
                            // and completed = true; exactly 100 rows end with an empty final
                            // batch.
                            if (nCount == 50)
                            {
                                resultAction(YKTResultCode.OK, resultDic, false);
                                resultDic.Clear();
                                nCount = 0;
                            }
                        }
                    }
                    // The device is re-enabled before the final batch is handed to the caller.
                    Msg0x00000002Handler();
                    resultAction(YKTResultCode.OK, resultDic,  true);
                }
                else
                {
                    Msg0x00000002Handler();
                    // An end-of-data result from the load means there is nothing to read, so the
                    // caller gets OK with an empty, completed result.
                    if (result == (int)ErrorCode.DATAARRAY_END)
                    {
                        result = (int)ErrorCode.OK;
                    }
                    resultAction(ResultCodeConverter.ToYKTResultCode((ErrorCode)result), resultDic,  true);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic,  true);
            }
        }

        /// <summary>
        /// 读取出入记录
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000011Handler(Action<YKTResultCode, List<CardRecord>> resultAction)
        {
            List<CardRecord> resultList = new List<CardRecord>();
            if (IsConnect)
            {
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultList);
            }

        }

        /// <summary>
        /// 擦除验证员数据
        /// </summary>
        /// <param name="resultAction">回调庭结果</param>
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
        /// 清除所有登记信息
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000013Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The device is re-enabled before the result is checked, so the log entry and the
                // callback both happen with the terminal already active again.
                var result = F392SDK.FK_EmptyEnrollData(AnHandleIndex);
                Msg0x00000002Handler();
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("清除所有用户失败 原因：{0}", LanguageManager.GetString(er)));
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }

        }



        /// <summary>
        /// 清除所有记录数据
        /// </summary>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000014Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // As with the enrollment wipe, re-enabling happens before the result is mapped,
                // and a failure is logged as well as passed to the callback.
                var result = F392SDK.FK_EmptyGeneralLogData(AnHandleIndex);
                Msg0x00000002Handler();
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("清除所有记录失败 原因：{0}", LanguageManager.GetString(er)));
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }

        }

        /// <summary>
        /// 执行设备门
        /// </summary>
        /// <param name="state">动作类型 1)4)正常状态 2)强行打开 3)强行关闭 5)设置胁迫报警码 6)取消强行状态回到上一动作 7)解除胁迫报警码</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000015Handler(DoorState state, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The requested DoorState is sent as its integer value, and this call's result is
                // the one reported.
                var result = F392SDK.FK_SetDoorStatus(AnHandleIndex, (int)state);
                Msg0x00000002Handler();
                // After re-enabling, a second FK_SetDoorStatus with 0 is sent and its result
                // discarded; only the first call's result reaches the callback.
                F392SDK.FK_SetDoorStatus(AnHandleIndex, 0);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("执行门指令失败 动作：{0} 原因：{1}", state, LanguageManager.GetString(er)));
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 上传门禁时段
        /// </summary>
        /// <param name="timeInterValDic">门禁时段集合(ID，门禁时段数据)ID从0开始</param>
        /// <param name="resultAction">回调结果集合(ID，执行结果) </param>
        public override void Msg0x00000016Handler(Dictionary<int, NoEntryTimeInterval> timeInterValDic, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            Dictionary<int, YKTResultCode> dic = new Dictionary<int, YKTResultCode>();
            // A null dictionary is treated like offline: the callback gets an empty result map and
            // the device is not contacted or disabled.
            if (IsConnect && timeInterValDic != null)
            {
                var result = 0;
                Msg0x00000001Handler();
                foreach (var item in timeInterValDic)
                {
                    // Each entry is converted with its key as the zone ID, then serialized by
                    // Write into the byte buffer handed to FK_HS_SetTimeZone.
                    var buff = item.Value.Convert(item.Key).Write();
                    result = F392SDK.FK_HS_SetTimeZone(AnHandleIndex, buff);
                    var er = (ErrorCode)result;
                    if (er != ErrorCode.OK)
                    {
                        Log.WriteLog(string.Format("上传门禁时段失败 原因：{0}", LanguageManager.GetString(er)));
                    }
                    // Every key gets its own result, and a failure on one zone does not stop the
                    // rest; keys come from a dictionary, so the Add cannot meet a duplicate.
                    dic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(er));
                }

                Msg0x00000002Handler();
                resultAction(dic);
            }
            else
            {
                resultAction(dic);
            }

        }

        /// <summary>
        /// 获取门禁时段
        /// </summary>
        /// <param name="indexList">门禁时段序号集合,最大64个</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000017Handler(HashSet<int> indexList, Action<YKTResultCode, Dictionary<int, NoEntryTimeInterval>> resultAction)
        {
            Dictionary<int, NoEntryTimeInterval> dic = new Dictionary<int, NoEntryTimeInterval>();
            // A null indexList is reported as DeviceOffline, the same code a real offline device
            // produces.
            if (IsConnect && indexList != null)
            {
                int result = 0;
                Msg0x00000001Handler();
                foreach (int index in indexList)
                {
                    int intTmp = 0;
                    // The request is a TIME_ZONE with Size and TimeZoneId set and six empty slots,
                    // marshalled into a 32-byte buffer (4 + 4 + 6 slots of 4 bytes). The SDK fills
                    // the slots in that same buffer, which is then parsed.
                    TIME_ZONE timeZone = new TIME_ZONE();
                    timeZone.Init(index);
                    byte[] byTemp = new byte[SIZE_TIME_ZONE_STRUCT];
                    // This uses the class's own ConvertStructureToByteArray, which leaves the
                    // buffer untouched if the struct is larger than the array.
                    ConvertStructureToByteArray(timeZone, byTemp);
                    result = F392SDK.FK_HS_GetTimeZone(AnHandleIndex, byTemp);
                    var er = (ErrorCode)result;
                    if (er != ErrorCode.OK)
                    {
                        Log.WriteLog(string.Format("下载门禁时段失败 原因：{0}", LanguageManager.GetString(er)));
                    }

                    // The bytes are parsed from offset 0 whether or not the SDK call succeeded, so
                    // each requested index still gets an entry built from what the buffer holds.
                    NoEntryTimeIntervalV2 timeInterVal = null;
                    timeInterVal = new NoEntryTimeIntervalV2();
                    timeInterVal.Read(byTemp, ref intTmp);
                    // An extra zero-to-zero interval is appended after the parsed ones, before the
                    // conversion to NoEntryTimeInterval.
                    timeInterVal.Items.Add(new Selnetix.F370_390.SDK.TimeInterval(TimeSpan.Zero, TimeSpan.Zero));
                    dic.Add(index, timeInterVal.Convert());
                }
                Msg0x00000002Handler();
                // The overall code is OK whenever the device was connected and the set was
                // non-null; per-index failures appear only in the log.
                resultAction(YKTResultCode.OK, dic);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, dic);
            }
        }

        /// <summary>
        /// 下载人员
        /// </summary>
        /// <param name="personnelObj">登记ID</param>
        /// <param name="m_FeatureType">特征标记</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000018Handler(DevToPersonnelRecord personnelObj, FeatureType m_FeatureType, Action<YKTResultCode, DevToPersonnelRecord> resultAction)
        {
            // Three per-feature readers are built as delegates, then run one after another for the
            // requested features against the single record passed in, which is filled in place and
            // returned.
            Action<DevToPersonnelRecord, Action<YKTResultCode>> getFingerAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> getFaceAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> getPalmveinAction = null;
            if (IsConnect)
            {
                // tmpValue is shared by every SDK read below as a scratch ref argument.
                int tmpValue = 0;
                if (personnelObj != null)
                {
                    getFingerAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        List<int> tmpFingerList = new List<int>();
                        // Fingers are read by slot 0 through FingerCount - 1, so FingerCount must
                        // already be set, for example by Msg0x0000000EHandler; a count of 0 reads
                        // nothing and reports OK.
                        for (int i = 0; i < record.FingerCount; i++)
                        {
                            tmpFingerList.Add(i);
                        }
                        CommFunction.AsynForeachList<Int32>(tmpFingerList, (fingerFrequency, nextAction) =>
                        {
                            // Each slot gets its own 1680-byte buffer, stored as-is in
                            // FingerBuffer under the slot number; a key that already exists is not
                            // replaced.
                            var buffer = new byte[1680];
                            var apnMachinePrivilege = 0;                                // 机器对人员的权限
                            var result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, fingerFrequency, ref apnMachinePrivilege, buffer, ref tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                if (!record.FingerBuffer.ContainsKey(fingerFrequency))
                                {
                                    record.FingerBuffer.Add(fingerFrequency, buffer);
                                }
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 获取人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}", record.PersonnelID, fingerFrequency, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                // On failure the callback gets the error and nextAction is not
                                // called, so the remaining finger slots of this person are not
                                // read.
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });

                    getFaceAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        // The face slot is read into a 20080-byte buffer, which replaces
                        // FaceBuffer only when the read succeeds.
                        var buffer = new byte[20080];            // 指针指向登记人脸内存
                        var apnMachinePrivilege = 0;             // 机器对人员的权限
                        var result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_Face, ref apnMachinePrivilege, buffer, ref tmpValue);
                        var er = (ErrorCode)result;
                        if (er == ErrorCode.OK)
                        {
                            record.FaceBuffer = buffer;
                        }
                        else
                        {
                            Log.WriteLog(string.Format("F392 获取人员登记ID：{0} 的人脸数据失败 原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                        }
                        callback(ResultCodeConverter.ToYKTResultCode(er));
                    });

                    getPalmveinAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        List<int> tmpPalmveinList = new List<int>();
                        // Only the first two palm-vein slots are read, although
                        // Msg0x0000000EHandler counts four slot numbers as palm vein.
                        tmpPalmveinList.Add((Int32)BackupNumber.BACKUP_PALMVEIN_0);
                        tmpPalmveinList.Add((Int32)BackupNumber.BACKUP_PALMVEIN_1);

                        CommFunction.AsynForeachList<Int32>(tmpPalmveinList, (palmvein, nextAction) =>
                        {
                            var buffer = new byte[20080];
                            var apnMachinePrivilege = 0;        //引用的机器对人员的权限
                            var result = F392SDK.FK_GetEnrollData(AnHandleIndex, record.PersonnelID, palmvein, ref apnMachinePrivilege, buffer, ref tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                if (!record.PalmveinBuffer.ContainsKey(palmvein))
                                {
                                    record.PalmveinBuffer.Add(palmvein, buffer);
                                }
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 获取人员登记ID：{0} 的第{1}个掌纹数据失败 原因：{2}", record.PersonnelID, palmvein, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });


                    // The device is disabled only after the delegates are built and just before
                    // the first read.
                    Msg0x00000001Handler();
                    //下载此人员指纹、人脸、掌纹
                    List<FeatureType> resultList = new List<FeatureType>();
                    //指纹
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        resultList.Add(FeatureType.Fingerprint);
                    }
                    //人脸
                    if ((m_FeatureType & FeatureType.Face) == FeatureType.Face)
                    {
                        resultList.Add(FeatureType.Face);
                    }
                    //掌纹
                    if ((m_FeatureType & FeatureType.Palmvein) == FeatureType.Palmvein)
                    {
                        resultList.Add(FeatureType.Palmvein);
                    }

                    // Per-feature result codes are ignored here: each callback just moves on, and
                    // the completion always reports OK with the record as far as it was filled.
                    CommFunction.AsynForeachList<FeatureType>(resultList, (type, nextAction2) =>
                    {
                        switch (type)
                        {
                            case FeatureType.Fingerprint:
                                getFingerAction(personnelObj, (resultCode) =>
                                {
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Face:
                                getFaceAction(personnelObj, (resultCode) =>
                                {
                                    nextAction2();
                                });
                                break;
                            case FeatureType.Palmvein:
                                getPalmveinAction(personnelObj, (resultCode) =>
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
                }
                else
                {
                    // A null record is rejected as ParamsError without disabling the device.
                    resultAction(YKTResultCode.ParamsError, personnelObj);
                }

            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, personnelObj);
            }
        }

        /// <summary>
        /// 上传人员
        /// </summary>
        /// <param name="personnelList">人员数据集合</param>
        /// <param name="m_FeatureType">特征标识</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x00000019Handler(List<DevToPersonnelRecord> personnelList, FeatureType m_FeatureType, Action<Int32, YKTResultCode, bool> resultAction)
        {
            // Uploads each listed person in turn: every requested feature is written, then the
            // name and door info, and a per-person result is reported. After the last person the
            // enrollment data is saved once, the device is re-enabled, and a completion call
            // follows.
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
            Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>> setPwdorCardAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setPalmveinAction = null;
            Action getCompleteAction = null;
            if (IsConnect)
            {
                // result and tmpValue are shared by all the delegates below; tmpValue stays 0 and
                // is the last argument of every FK_PutEnrollData.
                int result = 0;
                int tmpValue = 0;
                // A null or empty list is rejected as ParamsError, sent as the completion call (ID
                // 0, completed = true) without disabling the device.
                if (personnelList != null && personnelList.Count > 0)
                {
                    setFingerAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        CommFunction.AsynForeachList<KeyValuePair<int, byte[]>>(record.FingerBuffer.ToList(), (item, nextAction) =>
                        {
                            // Each finger slot is deleted before it is written, so the upload
                            // replaces what the terminal holds for that slot; the delete's result
                            // is overwritten by the put's.
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, item.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, item.Key, (Int32)record.MachinePrivilege, item.Value, tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}", record.PersonnelID, item.Key, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                // A failed put reports its code and skips the remaining finger
                                // slots of this person, because nextAction is not called.
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });

                    setFaceAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face);
                        // A FaceBuffer of length 0 or 1 means there is no face to send; since the
                        // face slot was already deleted above, the net effect is removing the
                        // face.
                        if (record.FaceBuffer.Length > 1)
                        {
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (Int32)record.MachinePrivilege, record.FaceBuffer, tmpValue);
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人脸数据失败 人员登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });

                    // type 0 targets the password slot with PasswordData; any other value targets
                    // the card slot with CardNoData.
                    setPwdorCardAction = new Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>>((record, type, callback) =>
                    {
                        var backupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        var pwdOrCardBuffer = type == 0 ? record.PasswordData : record.CardNoData;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber);
                        // As with faces, a buffer of at most one byte only deletes the slot and
                        // reports OK.
                        if (pwdOrCardBuffer.Length > 1)
                        {
                            byte[] tmpData;
                            if (pwdOrCardBuffer.Length != 1)
                            {
                                if (type != 0)
                                {
                                    tmpData = null;
                                    // For cards a positive CardNo takes precedence: it is
                                    // re-encoded from its decimal text by F370_390_Util.getCard
                                    // (CardNo 12345 is passed as "12345"), and only when CardNo is
                                    // 0 are the raw CardNoData bytes sent.
                                    if (record.CardNo > 0)
                                    {
                                        tmpData = F370_390_Util.getCard(record.CardNo.ToString());
                                    }
                                    else
                                    {
                                        tmpData = pwdOrCardBuffer;
                                    }
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber, (int)record.MachinePrivilege, tmpData, tmpValue);
                                }
                                else
                                {
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber, (int)record.MachinePrivilege, pwdOrCardBuffer, tmpValue);
                                }
                            }
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人员密码或卡号失败 登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });

                    setPalmveinAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        // Palm-vein entries are written per key in PalmveinBuffer, delete then
                        // put, stopping at the first failed put.
                        CommFunction.AsynForeachList<KeyValuePair<int, byte[]>>(record.PalmveinBuffer.ToList(), (item, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, item.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, item.Key, (Int32)record.MachinePrivilege, item.Value, tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 上传人员登记ID：{0} 的第{1}个掌纹数据失败 原因：{2}", record.PersonnelID, item.Key, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });

                    // getCompleteAction runs once, after every person: it saves the enrollment
                    // data, re-enables the device and sends ID 0 with OK and completed = true,
                    // whatever the individual results were.
                    getCompleteAction = new Action(() =>
                    {
                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
                        Msg0x00000002Handler();
                        resultAction(0, YKTResultCode.OK, true);
                    });

                    Msg0x00000001Handler();

                    //上传人员指纹、人脸、密码、卡号、掌纹
                    List<FeatureType> tmpFeatureTypeList = new List<FeatureType>();
                    //指纹
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Fingerprint);
                    }
                    //人脸
                    if ((m_FeatureType & FeatureType.Face) == FeatureType.Face)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Face);
                    }
                    //密码
                    if ((m_FeatureType & FeatureType.Pwd) == FeatureType.Pwd)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Pwd);
                    }
                    //卡号
                    if ((m_FeatureType & FeatureType.IDCard) == FeatureType.IDCard)
                    {
                        tmpFeatureTypeList.Add(FeatureType.IDCard);
                    }
                    //掌纹
                    if ((m_FeatureType & FeatureType.Palmvein) == FeatureType.Palmvein)
                    {
                        tmpFeatureTypeList.Add(FeatureType.Palmvein);
                    }

                    // People are processed one at a time, and resultCode2 is declared per person,
                    // so one person's failure does not change another's reported code.
                    CommFunction.AsynForeachList<DevToPersonnelRecord>(personnelList, (record, nextAction) =>
                    {
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        // Features run in the order the list was built: fingerprint, face,
                        // password, card, palm vein.
                        CommFunction.AsynForeachList<FeatureType>(tmpFeatureTypeList, (featureType, nextAction2) =>
                        {
                            switch (featureType)
                            {
                                case FeatureType.Fingerprint:
                                    setFingerAction(record, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            // Only an error overwrites resultCode2, so the code
                                            // reported is the last failing feature's, or OK if
                                            // none failed.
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
                                case FeatureType.Palmvein:
                                    setPalmveinAction(record, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    });
                                    break;
                            }
                        }, () =>
                        {
                            // Name and door info are written after the features whatever their
                            // results; the return values of FK_SetUserName and FK_ExtCommand are
                            // not folded into resultCode2.
                            result = F392SDK.FK_SetUserName(AnHandleIndex, record.PersonnelID, record.Name);

                            var datalen = 84;
                            var databuf = new byte[datalen];
                            var p = new ExtCmd_USERDOORINFO();
                            p.Init("ECMD_SetUserDoorInfo", (uint)record.PersonnelID);
                            p.WeekPassTime = record.WeekPassTimeBuffer;
                            // A StartTime equal to DateTime.MinValue or to the OLE Automation zero
                            // date is treated as unset and sent as year 1900 with month and day 0;
                            // any other value is sent as its year, month and day.
                            if (record.StartTime != DateTime.MinValue && record.StartTime != new DateTime(1899, 12, 30))
                            {
                                // The year is narrowed to Int16 and month and day to byte; the
                                // time of day is dropped.
                                p.StartYear = (Int16)record.StartTime.Year;
                                p.StartMonth = (byte)record.StartTime.Month;
                                p.StartDay = (byte)record.StartTime.Day;
                            }
                            else
                            {
                                p.StartYear = 1900;
                                p.StartMonth = 0;
                                p.StartDay = 0;
                            }
                            if (record.EndTime != DateTime.MinValue && record.EndTime != new DateTime(1899, 12, 30))
                            {
                                p.EndYear = (Int16)record.EndTime.Year;
                                p.EndMonth = (byte)record.EndTime.Month;
                                p.EndDay = (byte)record.EndTime.Day;
                            }
                            else
                            {
                                p.EndYear = 1900;
                                p.EndMonth = 0;
                                p.EndDay = 0;
                            }
                            F392SDK.ConvertStructureToByteArray(p, databuf);
                            F392SDK.FK_ExtCommand(AnHandleIndex, databuf);
                            // The per-person callback (completed = false) fires after the door
                            // info is sent and before the next person starts.
                            resultAction(record.PersonnelID, resultCode2, false);
                            nextAction();
                        });
                    }, getCompleteAction);
                }
                else
                {
                    resultAction(0, YKTResultCode.ParamsError, true);
                }

            }
            else
            {
                resultAction(0, YKTResultCode.DeviceOffline, true);
            }
        }

        /// <summary>
        /// Single-person form of Msg0x00000019Handler, with the same delete-then-put feature steps
        /// and the same name and door-info writes. FK_SaveEnrollData and re-enabling happen right
        /// after this one person, and the callback carries only the ID and result, with no
        /// completed flag.
        /// </summary>
        public override void Msg0x00000019HandlerV2(DevToPersonnelRecord personnel, FeatureType m_FeatureType, Action<Int32, YKTResultCode> resultAction)
        {
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
            Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>> setPwdorCardAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setPalmveinAction = null;
            if (IsConnect)
            {
                int result = 0;
                int tmpValue = 0;
                // A null person gives ParamsError with ID 0 and leaves the device enabled.
                if (personnel != null)
                {
                    setFingerAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        CommFunction.AsynForeachList<KeyValuePair<int, byte[]>>(record.FingerBuffer.ToList(), (item, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, item.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, item.Key, (Int32)record.MachinePrivilege, item.Value, tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}", record.PersonnelID, item.Key, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });

                    setFaceAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face);
                        if (record.FaceBuffer.Length > 1)
                        {
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (Int32)record.MachinePrivilege, record.FaceBuffer, tmpValue);
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人脸数据失败 人员登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });

                    setPwdorCardAction = new Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>>((record, type, callback) =>
                    {
                        var backupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        var pwdOrCardBuffer = type == 0 ? record.PasswordData : record.CardNoData;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber);
                        if (pwdOrCardBuffer.Length > 1)
                        {
                            byte[] tmpData;
                            if (pwdOrCardBuffer.Length != 1)
                            {
                                if (type != 0)
                                {
                                    tmpData = null;
                                    if (record.CardNo > 0)
                                    {
                                        tmpData = F370_390_Util.getCard(record.CardNo.ToString());
                                    }
                                    else
                                    {
                                        tmpData = pwdOrCardBuffer;
                                    }
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber, (int)record.MachinePrivilege, tmpData, tmpValue);
                                }
                                else
                                {
                                    result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber, (int)record.MachinePrivilege, pwdOrCardBuffer, tmpValue);
                                }
                            }
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人员密码或卡号失败 登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });

                    setPalmveinAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        CommFunction.AsynForeachList<KeyValuePair<int, byte[]>>(record.PalmveinBuffer.ToList(), (item, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, item.Key);
                            result = F392SDK.FK_PutEnrollData(AnHandleIndex, record.PersonnelID, item.Key, (Int32)record.MachinePrivilege, item.Value, tmpValue);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 上传人员登记ID：{0} 的第{1}个掌纹数据失败 原因：{2}", record.PersonnelID, item.Key, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });

                    Msg0x00000001Handler();

                    //上传此人员指纹、人脸、密码、卡号、掌纹
                    List<FeatureType> resultList = new List<FeatureType>();
                    //指纹
                    if ((m_FeatureType & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                    {
                        resultList.Add(FeatureType.Fingerprint);
                    }
                    //人脸
                    if ((m_FeatureType & FeatureType.Face) == FeatureType.Face)
                    {
                        resultList.Add(FeatureType.Face);
                    }
                    //密码
                    if ((m_FeatureType & FeatureType.Pwd) == FeatureType.Pwd)
                    {
                        resultList.Add(FeatureType.Pwd);
                    }
                    //卡号
                    if ((m_FeatureType & FeatureType.IDCard) == FeatureType.IDCard)
                    {
                        resultList.Add(FeatureType.IDCard);
                    }
                    //掌纹
                    if ((m_FeatureType & FeatureType.Palmvein) == FeatureType.Palmvein)
                    {
                        resultList.Add(FeatureType.Palmvein);
                    }
                    // resultCode2 ends up holding the last error among the requested features, or
                    // OK if all of them succeeded.
                    YKTResultCode resultCode2 = YKTResultCode.OK;
                    CommFunction.AsynForeachList<FeatureType>(resultList, (featureType, nextAction2) =>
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

                                setFaceAction(personnel, (resultCode) =>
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
                            case FeatureType.Palmvein:
                                setPalmveinAction(personnel, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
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

                        var datalen = 84;
                        var databuf = new byte[datalen];
                        var p = new ExtCmd_USERDOORINFO();
                        p.Init("ECMD_SetUserDoorInfo", (uint)personnel.PersonnelID);
                        p.WeekPassTime = personnel.WeekPassTimeBuffer;
                        if (personnel.StartTime != DateTime.MinValue && personnel.StartTime != new DateTime(1899, 12, 30))
                        {
                            p.StartYear = (Int16)personnel.StartTime.Year;
                            p.StartMonth = (byte)personnel.StartTime.Month;
                            p.StartDay = (byte)personnel.StartTime.Day;
                        }
                        else
                        {
                            p.StartYear = 1900;
                            p.StartMonth = 0;
                            p.StartDay = 0;
                        }
                        if (personnel.EndTime != DateTime.MinValue && personnel.EndTime != new DateTime(1899, 12, 30))
                        {
                            p.EndYear = (Int16)personnel.EndTime.Year;
                            p.EndMonth = (byte)personnel.EndTime.Month;
                            p.EndDay = (byte)personnel.EndTime.Day;
                        }
                        else
                        {
                            p.EndYear = 1900;
                            p.EndMonth = 0;
                            p.EndDay = 0;
                        }
                        F392SDK.ConvertStructureToByteArray(p, databuf);
                        F392SDK.FK_ExtCommand(AnHandleIndex, databuf);
                        // FK_SaveEnrollData runs once, after the name and door-info writes; its
                        // result is not passed on.
                        result = F392SDK.FK_SaveEnrollData(AnHandleIndex);
                        Msg0x00000002Handler();
                        // The device is re-enabled before the callback, which carries the person's
                        // ID and the feature-level result only.
                        resultAction(personnel.PersonnelID, resultCode2);
                    });
                }
                else
                {
                    resultAction(0, YKTResultCode.ParamsError);
                }

            }
            else
            {
                resultAction(0, YKTResultCode.DeviceOffline);
            }
        }


        /// <summary>
        /// 获取时间段与组合开门
        /// </summary>
        /// <param name="groupList">时间组集合</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000001AHandler(HashSet<Int32> groupList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390GroupRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390GroupRecord> resultDic = new Dictionary<int, TimeIntervalF390GroupRecord>();
            if (IsConnect)
            {
                var result = 0;
                // Each group read returns three bytes, one per selected interval, into a single
                // buffer reused for every group.
                var iLength = 3;
                var buffer = new byte[iLength];
                // A null or empty set returns ParamsError without disabling the device.
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        // The buffer is read only after a successful call, so a group whose read
                        // failed simply has no entry in resultDic.
                        result = F392SDK.FK_GetGroupPassTime(AnHandleIndex, item, buffer, iLength);
                        var er = (ErrorCode)result;
                        if (er != ErrorCode.OK)
                        {
                            Log.WriteLog(string.Format("下载时间组失败 原因：{0}", LanguageManager.GetString(er)));
                        }
                        else
                        {
                            TimeIntervalF390GroupRecord tmpObj = null;
                            tmpObj = new TimeIntervalF390GroupRecord();
                            // The bytes are widened to Int32, so each interval number is in the
                            // range 0 to 255.
                            tmpObj.SelectedTimeInterval1 = (Int32)buffer[0];
                            tmpObj.SelectedTimeInterval2 = (Int32)buffer[1];
                            tmpObj.SelectedTimeInterval3 = (Int32)buffer[2];
                            resultDic.Add(item, tmpObj);
                        }
                    }
                    Msg0x00000002Handler();
                    // OK is reported whenever the set was valid; failed groups appear only in the
                    // log and are missing from resultDic.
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
        /// 上传时间段与组合开门
        /// </summary>
        /// <param name="groupList">时间组集合</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000001BHandler(Dictionary<int, TimeIntervalF390GroupRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            Dictionary<Int32, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            if (IsConnect)
            {
                var result = 0;
                var iLength = 3;
                var buffer = new byte[iLength];
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        // Each interval number is truncated to a byte, so values above 255 wrap
                        // around (256 becomes 0).
                        buffer[0] = (byte)item.Value.SelectedTimeInterval1;
                        buffer[1] = (byte)item.Value.SelectedTimeInterval2;
                        buffer[2] = (byte)item.Value.SelectedTimeInterval3;
                        result = F392SDK.FK_SetGroupPassTime(AnHandleIndex, item.Key, buffer, iLength);
                        var er = (ErrorCode)result;
                        if (er != ErrorCode.OK)
                        {
                            Log.WriteLog(string.Format("上传时间组失败 原因：{0}", LanguageManager.GetString(er)));
                        }
                        // Per-group codes go into resultDic while the overall code stays OK.
                        resultDic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(er));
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
        /// 获取用户有效附加信息(用户与时间段、自定义数据)
        /// </summary>
        /// <param name="personnelIDList">登记ID集合</param>
        /// <param name="resultAction">回调结果</param>
        public override void Msg0x0000001CHandler(HashSet<Int32> personnelIDList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390UserRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390UserRecord> resultDic = new Dictionary<int, TimeIntervalF390UserRecord>();
            if (IsConnect)
            {
                var result = 0;
                var tmpValue = 0;
                var iLength = 3;
                var buffer = new byte[iLength];
                if (personnelIDList != null && personnelIDList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in personnelIDList)
                    {

                        // tmpValue receives the group number and the buffer the three interval
                        // bytes; both are reused for each ID.
                        result = F392SDK.FK_GetUserPassTime(AnHandleIndex, item, ref tmpValue, buffer, iLength);
                        var er = (ErrorCode)result;
                        if (er != ErrorCode.OK)
                        {
                            Log.WriteLog(string.Format("下载用户时间段失败 原因：{0}", LanguageManager.GetString(er)));
                        }
                        else
                        {
                            TimeIntervalF390UserRecord tmpObj = null;
                            tmpObj = new TimeIntervalF390UserRecord();
                            // The group comes from the ref value and the intervals from the three
                            // buffer bytes, in order.
                            tmpObj.SelectedTimeIntervalGroup = tmpValue;
                            tmpObj.SelectedTimeInterval1 = (Int32)buffer[0];
                            tmpObj.SelectedTimeInterval2 = (Int32)buffer[1];
                            tmpObj.SelectedTimeInterval3 = (Int32)buffer[2];
                            resultDic.Add(item, tmpObj);
                        }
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
        /// 上传用户有效附加信息(用户与时间段、自定义数据)
        /// </summary>
        /// <param name="groupList">用户时间段集合</param>
        /// <param name="resultAction">回调结果</param> 
        public override void Msg0x0000001DHandler(Dictionary<int, TimeIntervalF390UserRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            Dictionary<Int32, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            if (IsConnect)
            {
                var result = 0;
                var iLength = 3;
                var buffer = new byte[iLength];
                if (groupList != null && groupList.Count > 0)
                {
                    Msg0x00000001Handler();
                    foreach (var item in groupList)
                    {
                        buffer[0] = (byte)item.Value.SelectedTimeInterval1;
                        buffer[1] = (byte)item.Value.SelectedTimeInterval2;
                        buffer[2] = (byte)item.Value.SelectedTimeInterval3;
                        // The group is passed as its own argument and the three intervals through
                        // the byte buffer, each truncated to a byte as in the group upload.
                        result = F392SDK.FK_SetUserPassTime(AnHandleIndex, item.Key, item.Value.SelectedTimeIntervalGroup, buffer, iLength);
                        var er = (ErrorCode)result;
                        if (er != ErrorCode.OK)
                        {
                            Log.WriteLog(string.Format("上传用户时间段失败 原因：{0}", LanguageManager.GetString(er)));
                        }
                        resultDic.Add(item.Key, ResultCodeConverter.ToYKTResultCode(er));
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
        /// 获取组合开门时间段
        /// </summary>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x0000001EHandler(Action<YKTResultCode, Dictionary<int, TimeIntervalF390AssembleRecord>> resultAction)
        {
            Dictionary<Int32, TimeIntervalF390AssembleRecord> resultDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();
            if (IsConnect)
            {
                var result = 0;
                // The combined-open table is read as 20 bytes and split into ten 16-bit values,
                // one record per pair, keyed 0 to 9.
                var iLength = 20;
                var buffer = new byte[iLength];
                Msg0x00000001Handler();
                result = F392SDK.FK_GetGroupMatch(AnHandleIndex, buffer, iLength);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("下载组合开门失败 原因：{0}", LanguageManager.GetString(er)));
                }
                else
                {
                    var tmpBuffer2 = new byte[2];
                    int i = 0;
                    int j = 0;
                    while (i < buffer.Length)
                    {
                        tmpBuffer2[0] = buffer[i];
                        tmpBuffer2[1] = buffer[i + 1];

                        // BitConverter reads the pair in host byte order; on a little-endian host
                        // the bytes 0x0C, 0x00 give 12.
                        Int16 resultShot = System.BitConverter.ToInt16(tmpBuffer2, 0);
                        TimeIntervalF390AssembleRecord assembleObj = new TimeIntervalF390AssembleRecord();
                        foreach (var tag in assembleObj.AssembleList)
                        {
                            // A tag is checked when its text appears in the decimal text of the
                            // value. Example: value 12 checks any tag whose text is 1, 2 or 12,
                            // since "12" contains each of them.
                            tag.IsChecked = resultShot.ToString().Contains(tag.Tag.ToString());
                        }
                        resultDic.Add(j, assembleObj);
                        i += 2;
                        j += 1;
                    }
                }
                // OK is reported even when the read failed; that failure is only logged, and
                // resultDic stays empty.
                Msg0x00000002Handler();
                resultAction(YKTResultCode.OK, resultDic);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, resultDic);
            }
        }

        /// <summary>
        /// 上传组合开门时间段
        /// </summary>
        /// <param name="assembleList">组合开门顺序集合</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x0000001FHandler(List<TimeIntervalF390AssembleRecord> assembleList, Action<YKTResultCode> resultAction)
        {

            Dictionary<Int32, TimeIntervalF390AssembleRecord> resultDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();
            if (IsConnect)
            {
                var result = 0;
                var iLength = 20;
                var buffer = new byte[iLength];
                // GetByte builds the bytes from assembleList, and its array replaces the 20-byte
                // buffer; FK_SetGroupMatch still receives iLength, which is 20.
                buffer = TimeIntervalF390AssembleRecord.GetByte(assembleList).ToArray();
                Msg0x00000001Handler();
                result = F392SDK.FK_SetGroupMatch(AnHandleIndex, buffer, iLength);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("上传组合开门失败 原因：{0}", LanguageManager.GetString(er)));
                }
                else
                {
                    var tmpBuffer2 = new byte[2];
                    int i = 0;
                    int j = 0;
                    while (i < buffer.Length)
                    {
                        tmpBuffer2[0] = buffer[i];
                        tmpBuffer2[1] = buffer[i + 1];

                        Int16 resultShot = System.BitConverter.ToInt16(tmpBuffer2, 0);
                        TimeIntervalF390AssembleRecord assembleObj = new TimeIntervalF390AssembleRecord();
                        foreach (var tag in assembleObj.AssembleList)
                        {
                            tag.IsChecked = resultShot.ToString().Contains((char)tag.Tag);
                        }
                        resultDic.Add(j, assembleObj);
                        i += 2;
                        j += 1;
                    }
                }
                Msg0x00000002Handler();
                // Unlike the read handler, this callback gets the mapped SDK code.
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <param name="m_DeviceInfoIndex">系统参数类型</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000020Handler(DeviceInfoIndex m_DeviceInfoIndex, Action<YKTResultCode, int> resultAction)
        {
            int result;
            int tmpValue = 0;
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The DeviceInfoIndex is passed as its integer value and the setting comes back
                // through tmpValue, which stays 0 when offline.
                result = F392SDK.FK_GetDeviceInfo(this.AnHandleIndex, (int)m_DeviceInfoIndex, ref tmpValue);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("获取系统参数失败 原因：{0}", LanguageManager.GetString(er)));
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(er), tmpValue);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, tmpValue);
            }
        }


        /// <summary>
        /// 设置系统参数
        /// </summary>
        /// <param name="m_DeviceInfoIndex">系统参数类型</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000021Handler(DeviceInfoIndex m_DeviceInfoIndex, int tmpValue, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // The new value is written between disable and enable, and the result is mapped
                // only after the device is re-enabled.
                var result = F392SDK.FK_SetDeviceInfo(AnHandleIndex, (int)m_DeviceInfoIndex, tmpValue);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("设置系统参数失败 原因：{0}", LanguageManager.GetString(er)));
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }


        /// <summary>
        /// 获取连接服务器信息
        /// </summary>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000022Handler(Action<YKTResultCode, string, Int32, Int32> resultAction)
        {
            Int32 result;
            string ip = string.Empty;
            Int32 port = 0;
            // serverMode is not read from the device here, so it is always reported as 0.
            Int32 serverMode = 0;
            if (IsConnect)
            {
                Msg0x00000001Handler();
                var sendStr = new StringBuilder();
                // The request is a JSON object naming the cs_serverinfo_get command;
                // FK_HS_ExecJsonCmd takes the StringBuilder by ref, and the reply JSON is read
                // back from it.
                sendStr.Append("{\"cmd\":\"cs_serverinfo_get\"}");
                result = F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sendStr);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("获取服务器信息失败 原因：{0}", LanguageManager.GetString(er)));
                }
                else
                {
                    // The reply is deserialized into ServerInfo, and only server_ip and
                    // server_port are taken from it.
                    ServerInfo entity = JsonHelper.ToObject(sendStr.ToString(), typeof(ServerInfo)) as ServerInfo;
                    ip = entity.server_ip;
                    port = entity.server_port;
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(er), ip, port, serverMode);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, ip, port, serverMode);
            }
        }


        /// <summary>
        /// 设置连接服务器信息
        /// </summary>
        /// <param name="ip">服务器IP</param>
        /// <param name="port">服务器端口</param>
        /// <param name="serverMode">服务器工作模式</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000023Handler(string ip, Int32 port, Int32 serverMode, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                Int32 result;
                // JsonCMD wraps the command name and a ServerInfo param, and JsonHelper.ToJson
                // turns it into the JSON text sent to the device; the serverMode argument is not
                // part of the request.
                JsonCMD cmd = new JsonCMD();
                cmd.cmd = "cs_serverinfo_set";
                cmd.param = new ServerInfo(ip, port);
                string jsonStr = JsonHelper.ToJson(cmd);
                var sendStr = new StringBuilder();
                sendStr.Append(jsonStr);
                result = F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sendStr);
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("设置服务器信息失败 原因：{0}", LanguageManager.GetString(er)));
                }
                Msg0x00000002Handler();
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }


        /// <summary>
        /// 导入数据文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000024Handler(string path, Action<YKTResultCode, Dictionary<int, DevToPersonnelRecord>> resultAction)
        {
            // Reads an enrollment file through the SDK and rebuilds one DevToPersonnelRecord per
            // enrollment ID, merging per-slot rows into one record per ID the way
            // Msg0x0000000EHandler does for live data. The terminal stays disabled for the whole
            // import.
            Msg0x00000001Handler();
            Int32 result;
            Dictionary<Int32, DevToPersonnelRecord> resultDic = new Dictionary<int, DevToPersonnelRecord>();
            //加密导出解决设置USB模型
            result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "UDISK_FILE_MODEL_KEY");

            // The mapped code of this first call is what the callback finally reports, even if
            // later rows fail; only a return of 1 starts the row loop.
            result = F392SDK.FK_USBReadAllEnrollDataFromFile(AnHandleIndex, path);
            var er = (ErrorCode)result;
            if (er != ErrorCode.OK)
            {
                Log.WriteLog(string.Format("导入文件失败 原因：{0}", LanguageManager.GetString(er)));
            }
            // Rows are read until FK_USBGetOneEnrollData returns something other than 1; each row
            // carries one slot for one person.
            while (result == 1)
            {
                int enrollNumber = 0;			//return pEnrollNumber
                int backupNumber = 0;			//return pBackupNumber
                int machinePrivilege = 0;	    //return pMachinePrivilege
                int userFlag1 = 0;				//return pUserFlag1
                // Only a prefix of this buffer is kept: 40 bytes for password and card rows,
                // FP_DATA_SIZE bytes for fingerprint rows.
                byte[] buffer = new byte[20080];
                UInt32 tmpPwd = 0;
                // name starts as 256 spaces before being passed by ref, and the value that comes
                // back is stored as the record's Name without trimming.
                string name = new string(' ', 256);
                result = F392SDK.FK_USBGetOneEnrollData(AnHandleIndex, ref enrollNumber, ref backupNumber, ref machinePrivilege, buffer, ref tmpPwd, ref userFlag1, ref name);
                if (result == 1)
                {
                    // The first row for an ID creates the record and sets its privilege, enabled
                    // flag and name; rows for an ID already seen only add data.
                    if (!resultDic.ContainsKey(enrollNumber))
                    {
                        DevToPersonnelRecord item = new DevToPersonnelRecord();
                        item.MachinePrivilege = (MachinePrivilege)machinePrivilege;
                        item.PersonnelID = enrollNumber;
                        item.IsUse = userFlag1 == 1;
                        item.Name = name;
                        // Rows whose slot matches none of these cases, such as face or palm-vein
                        // rows, still create the record for a new ID but add no data to it.
                        switch ((BackupNumber)backupNumber)
                        {
                            case BackupNumber.BACKUP_PSW:
                                var data = new byte[40];
                                Array.Copy(buffer, data, 40);
                                // tmpPwd is the numeric value the SDK returns for the row. When it
                                // is 0, the 40 bytes are decoded as text and the digits before the
                                // first NUL are parsed instead, so text "1234" followed by NULs
                                // gives 1234.
                                item.Password = tmpPwd;
                                item.PasswordData = data;
                                UInt32 tmpPwd2 = 0;
                                if (item.Password == 0)
                                {
                                    var str = showCardorPasswd(data);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        if (str.Contains('\0'))
                                        {
                                            if (uint.TryParse(str.Substring(0, str.IndexOf('\0')), out tmpPwd2))
                                            {
                                                item.Password = tmpPwd2;
                                            }
                                        }
                                        else
                                        {
                                            if (uint.TryParse(str, out tmpPwd2))
                                            {
                                                item.Password = tmpPwd2;
                                            }
                                        }
                                    }
                                }
                                item.Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                data = new byte[40];
                                Array.Copy(buffer, data, 40);
                                item.CardNo = tmpPwd;
                                item.CardNoData = data;
                                if (item.CardNo == 0)
                                {
                                    var str = showCardorPasswd(data);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        UInt32 cardNo;
                                        // For cards, Split('\0')[0] takes the text before the
                                        // first NUL, the same rule the password branch applies
                                        // with IndexOf.
                                        if (uint.TryParse(str.Split('\0')[0], out cardNo))
                                        {
                                            item.CardNo = cardNo;
                                        }
                                    }
                                }
                                item.Feature |= FeatureType.IDCard;
                                break;
                            // 指纹
                            case BackupNumber.BACKUP_FP_0:
                            case BackupNumber.BACKUP_FP_1:
                            case BackupNumber.BACKUP_FP_2:
                            case BackupNumber.BACKUP_FP_3:
                            case BackupNumber.BACKUP_FP_4:
                            case BackupNumber.BACKUP_FP_5:
                            case BackupNumber.BACKUP_FP_6:
                            case BackupNumber.BACKUP_FP_7:
                            case BackupNumber.BACKUP_FP_8:
                            case BackupNumber.BACKUP_FP_9:
                                // Fingerprint rows keep the first FP_DATA_SIZE bytes and are
                                // stored under the lowest free key from 0, so the original slot
                                // number is not kept: rows from slots 3 and 7 become keys 0 and 1.
                                data = new byte[FP_DATA_SIZE];
                                Array.Copy(buffer, data, FP_DATA_SIZE);
                                var index = 0;
                                for (; item.FingerBuffer.ContainsKey(index); index++) ;
                                item.FingerBuffer.Add(index, data);
                                item.Feature += (int)FeatureType.Fingerprint;
                                item.FingerCount += 1;
                                break;

                        }
                        resultDic.Add(enrollNumber, item);
                    }
                    else
                    {
                        // For an ID already seen, the same per-slot rules update the existing
                        // record.
                        DevToPersonnelRecord item = resultDic[enrollNumber];
                        switch ((BackupNumber)backupNumber)
                        {
                            case BackupNumber.BACKUP_PSW:
                                var data = new byte[40];
                                Array.Copy(buffer, data, 40);
                                item.Password = tmpPwd;
                                item.PasswordData = data;
                                UInt32 tmpPwd2 = 0;
                                if (item.Password == 0)
                                {
                                    var str = showCardorPasswd(data);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        if (str.Contains('\0'))
                                        {
                                            if (uint.TryParse(str.Substring(0, str.IndexOf('\0')), out tmpPwd2))
                                            {
                                                item.Password = tmpPwd2;
                                            }
                                        }
                                        else
                                        {
                                            if (uint.TryParse(str, out tmpPwd2))
                                            {
                                                item.Password = tmpPwd2;
                                            }
                                        }
                                    }
                                }
                                item.Feature |= FeatureType.Pwd;
                                break;
                            case BackupNumber.BACKUP_CARD:
                                data = new byte[40];
                                Array.Copy(buffer, data, 40);
                                item.CardNo = tmpPwd;
                                item.CardNoData = data;
                                if (item.CardNo == 0)
                                {
                                    var str = showCardorPasswd(data);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        UInt32 cardNo;
                                        if (uint.TryParse(str.Split('\0')[0], out cardNo))
                                        {
                                            item.CardNo = cardNo;
                                        }
                                    }
                                }
                                item.Feature |= FeatureType.IDCard;
                                break;
                            // 指纹
                            case BackupNumber.BACKUP_FP_0:
                            case BackupNumber.BACKUP_FP_1:
                            case BackupNumber.BACKUP_FP_2:
                            case BackupNumber.BACKUP_FP_3:
                            case BackupNumber.BACKUP_FP_4:
                            case BackupNumber.BACKUP_FP_5:
                            case BackupNumber.BACKUP_FP_6:
                            case BackupNumber.BACKUP_FP_7:
                            case BackupNumber.BACKUP_FP_8:
                            case BackupNumber.BACKUP_FP_9:
                                data = new byte[FP_DATA_SIZE];
                                Array.Copy(buffer, data, FP_DATA_SIZE);
                                var index = 0;
                                for (; item.FingerBuffer.ContainsKey(index); index++) ;
                                item.FingerBuffer.Add(index, data);
                                item.Feature |= FeatureType.Fingerprint;
                                item.FingerCount += 1;
                                break;

                        }
                    }
                }
            }
            // The device is re-enabled only after the whole file has been read.
            Msg0x00000002Handler();
            resultAction(ResultCodeConverter.ToYKTResultCode(er), resultDic);
        }


        /// <summary>
        /// 导出数据文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="recordList">人员集合</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000025Handler(string path, List<DevToPersonnelRecord> recordList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction)
        {
            // Adds the given people slot by slot to the SDK's export set with
            // FK_USBSetOneEnrollData, then writes the whole set to path once at the end.
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
            Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>> setPwdorCardAction = null;
            {
                var result = 0;
                var resultDic = new Dictionary<int, YKTResultCode>();
                // The device is disabled before the IsConnect check, so the offline branch also
                // calls Msg0x00000002Handler to clear IsBusy.
                Msg0x00000001Handler();
                if (IsConnect)
                {
                    //加密导出解决设置USB模型
                    result = F392SDK.FK_SetUDiskFileFKModel(AnHandleIndex, "UDISK_FILE_MODEL_KEY");
                    setFingerAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        // A blank name is replaced with 256 spaces on the record itself, so the
                        // caller's object is changed by the export.
                        if (string.IsNullOrWhiteSpace(record.Name))
                        {
                            record.Name = new string(' ', 256);
                        }
                        CommFunction.AsynForeachList<KeyValuePair<int, byte[]>>(record.FingerBuffer.ToList(), (item, nextAction) =>
                        {
                            // Each slot row repeats the person's password number, enabled flag and
                            // name alongside the slot data.
                            result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, item.Key, (Int32)record.MachinePrivilege, item.Value, (Int32)record.Password, record.IsUse ? 1 : 0, record.Name);
                            var er = (ErrorCode)result;
                            if (er == ErrorCode.OK)
                            {
                                nextAction();
                            }
                            else
                            {
                                Log.WriteLog(string.Format("F392 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}", record.PersonnelID, item.Key, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                                callback(ResultCodeConverter.ToYKTResultCode(er));
                            }
                        }, () =>
                        {
                            callback(YKTResultCode.OK);
                        });
                    });
                    setFaceAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                    {
                        if (string.IsNullOrWhiteSpace(record.Name))
                        {
                            record.Name = new string(' ', 256);
                        }
                        if (record.FaceBuffer.Length > 1)
                        {
                            result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, (Int32)BackupNumber.BACKUP_Face, (Int32)record.MachinePrivilege, record.FaceBuffer, (Int32)record.Password, record.IsUse ? 1 : 0, record.Name);
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人脸数据失败 人员登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });
                    setPwdorCardAction = new Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>>((record, type, callback) =>
                    {
                        if (string.IsNullOrWhiteSpace(record.Name))
                        {
                            record.Name = new string(' ', 256);
                        }
                        var backupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        var pwdOrCardBuffer = type == 0 ? record.PasswordData : record.CardNoData;
                        // Password or card bytes of length 0 or 1 are skipped and count as OK.
                        if (pwdOrCardBuffer.Length > 1)
                        {
                            if (pwdOrCardBuffer.Length != 1)
                            {
                                result = F392SDK.FK_USBSetOneEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber, (int)record.MachinePrivilege, pwdOrCardBuffer, (int)record.Password, record.IsUse ? 1 : 0, record.Name);
                            }
                            var er = (ErrorCode)result;
                            if (er != ErrorCode.OK)
                            {
                                Log.WriteLog(string.Format("F392 上传人员密码或卡号失败 登记ID：{0}  原因：{1}", record.PersonnelID, LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        }
                        else
                        {
                            callback(YKTResultCode.OK);
                        }
                    });

                    // The features come from each record's own Feature flags rather than from a
                    // parameter, and palm vein is not among those exported.
                    CommFunction.AsynForeachList<DevToPersonnelRecord>(recordList, (record, nextAction) =>
                    {
                        YKTResultCode resultCode2 = YKTResultCode.OK;
                        List<FeatureType> featureTypeList = new List<FeatureType>();
                        //指纹
                        if ((record.Feature & FeatureType.Fingerprint) == FeatureType.Fingerprint)
                        {
                            featureTypeList.Add(FeatureType.Fingerprint);
                        }
                        //人脸
                        if ((record.Feature & FeatureType.Face) == FeatureType.Face)
                        {
                            featureTypeList.Add(FeatureType.Face);
                        }
                        //密码
                        if ((record.Feature & FeatureType.Pwd) == FeatureType.Pwd)
                        {
                            featureTypeList.Add(FeatureType.Pwd);
                        }
                        //卡号
                        if ((record.Feature & FeatureType.IDCard) == FeatureType.IDCard)
                        {
                            featureTypeList.Add(FeatureType.IDCard);
                        }
                        CommFunction.AsynForeachList<FeatureType>(featureTypeList, (featureType, nextAction2) =>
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
                                case FeatureType.IDCard:
                                    setPwdorCardAction(record, 1, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    }); break;
                                case FeatureType.Pwd:
                                    setPwdorCardAction(record, 0, (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            resultCode2 = resultCode;
                                        }
                                        nextAction2();
                                    }); break;
                            }
                        }, () =>
                        {
                            // Each person's code is recorded once, so a repeated PersonnelID keeps
                            // its first code.
                            if (!resultDic.ContainsKey(record.PersonnelID))
                            {
                                resultDic.Add(record.PersonnelID, resultCode2);
                            }
                            nextAction();
                        });
                    }, () =>
                    {
                        //保存数据
                        result = F392SDK.FK_USBWriteAllEnrollDataToFile(AnHandleIndex, path);
                        // A failed file write is only logged; the callback still reports OK along
                        // with the per-person codes.
                        var er = (ErrorCode)result;
                        if (er != ErrorCode.OK)
                        {
                            Log.WriteLog(string.Format("F392 导出人员信息文件失败  原因：{0}", LanguageManager.GetString(ResultCodeConverter.ToYKTResultCode(er))));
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
        }

        /// <summary>
        /// 清除所有用户与出入记录
        /// </summary>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000026Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                Msg0x00000001Handler();
                // Users and records are cleared with one SDK call, and the device is re-enabled
                // before the result is mapped.
                var result = F392SDK.FK_ClearKeeperData(AnHandleIndex);
                Msg0x00000002Handler();
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("清除所有用户与出入记录失败 原因：{0}", LanguageManager.GetString(er)));
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(er));
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 删除人员
        /// </summary>
        /// <param name="personnelList">人员集合</param>
        /// <param name="m_RemoveBackupNumber">删除的类型</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000027Handler(List<DevToPersonnelRecord> personnelList, Int32 m_RemoveBackupNumber, Action<Int32, YKTResultCode, bool> resultAction)
        {
            // Builds one deleter per removal kind and applies the one chosen by
            // m_RemoveBackupNumber to each person in turn: 0 all, 1 fingers, 2 card, 3 password, 4
            // face, 5 palm vein.
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setAllAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
            Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>> setPwdorCardAction = null;
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setPalmveinAction = null;
            {
                if (IsConnect)
                {
                    if (personnelList != null && personnelList.Count > 0)
                    {
                        setAllAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                        {
                            var result = 0;
                            // Only finger slots FP_0 to FP_2 are deleted, then password, card,
                            // face and the first two palm-vein slots; the delete results are
                            // ignored and OK is always reported.
                            var indexList = new List<Int32>() {
                                (int)BackupNumber.BACKUP_FP_0,(int)BackupNumber.BACKUP_FP_1,(int)BackupNumber.BACKUP_FP_2
                            };

                            CommFunction.AsynForeachList<Int32>(indexList, (index, nextAction) =>
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                                nextAction();
                            }, () =>
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_PSW);
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_CARD);
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_Face);
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_PALMVEIN_0);
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_PALMVEIN_1);
                                callback(ResultCodeConverter.ToYKTResultCode(ErrorCode.OK));
                            });
                        });
                        // Uses the same three finger slots as the full delete, and likewise
                        // reports OK whatever the deletes return.
                        setFingerAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                        {
                            var result = 0;
                            var indexList = new List<Int32>() {
                                (int)BackupNumber.BACKUP_FP_0,(int)BackupNumber.BACKUP_FP_1,(int)BackupNumber.BACKUP_FP_2
                            };

                            CommFunction.AsynForeachList<Int32>(indexList, (index, nextAction) =>
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                                nextAction();
                            }, () =>
                            {
                                callback(ResultCodeConverter.ToYKTResultCode(ErrorCode.OK));
                            });
                        });
                        // The face deleter passes on the SDK's mapped code, as the password and
                        // card deleter does.
                        setFaceAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                        {
                            var result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)BackupNumber.BACKUP_Face);
                            var er = (ErrorCode)result;
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        });
                        setPwdorCardAction = new Action<DevToPersonnelRecord, Int32, Action<YKTResultCode>>((record, type, callback) =>
                        {
                            var backupNumber = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                            var result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, (int)backupNumber);
                            var er = (ErrorCode)result;
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        });
                        setPalmveinAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                        {
                            var result = 0;
                            var indexList = new List<Int32>() {
                                (int)BackupNumber.BACKUP_PALMVEIN_0,(int)BackupNumber.BACKUP_PALMVEIN_1
                            };

                            CommFunction.AsynForeachList<Int32>(indexList, (index, nextAction) =>
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, record.PersonnelID, index);
                                nextAction();
                            }, () =>
                            {
                                callback(ResultCodeConverter.ToYKTResultCode(ErrorCode.OK));
                            });
                        });

                        Msg0x00000001Handler();
                        CommFunction.AsynForeachList<DevToPersonnelRecord>(personnelList, (record, nextAction) =>
                        {
                            YKTResultCode resultCode2 = YKTResultCode.OK;
                            // deleteCallback reports the person with completed = false and then
                            // advances to the next person; only an error replaces the OK default.
                            Action<YKTResultCode> deleteCallback = (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(record.PersonnelID, resultCode2, false);
                                nextAction();
                            };
                            switch (m_RemoveBackupNumber)
                            {
                                case 0:
                                    setAllAction(record, deleteCallback);
                                    break;
                                case 1:
                                    setFingerAction(record, deleteCallback);
                                    break;
                                case 2:
                                    setPwdorCardAction(record, 1, deleteCallback);
                                    break;
                                case 3:
                                    setPwdorCardAction(record, 0, deleteCallback);
                                    break;
                                case 4:
                                    setFaceAction(record, deleteCallback);
                                    break;
                                case 5:
                                    setPalmveinAction(record, deleteCallback);
                                    break;
                            }
                        }, () =>
                        {
                            // After the last person, the device is re-enabled and a completion
                            // call with ID 0 and completed = true is sent.
                            Msg0x00000002Handler();
                            resultAction(0, YKTResultCode.OK, true);
                        });


                    }
                    else
                    {
                        resultAction(0, YKTResultCode.ParamsError, true);
                    }
                }
                else
                {
                    resultAction(0, YKTResultCode.DeviceOffline, true);
                }
            }
        }

        /// <summary>
        /// 删除人员
        /// </summary>
        /// <param name="machinePersonnelID">人员ID</param>
        /// <param name="m_RemoveBackupNumber">删除的类型</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000027HandlerV2(Int32 machinePersonnelID, Int32 m_RemoveBackupNumber, Action<Int32, YKTResultCode> resultAction)
        {
            // Single-person delete. Unlike most handlers here, each branch calls resultAction
            // before Msg0x00000002Handler, so the device is still disabled and IsBusy still set
            // while the callback runs.
            if (IsConnect)
            {
                Action<Action<YKTResultCode>> delAllFunction;                               // 删除所有令牌
                Action<Action<YKTResultCode>> delFingerFunction;                            // 删除指纹
                Action<int, Action<YKTResultCode>> delBackupNumberFunction;                 // 删除单个令牌
                Action<Action<YKTResultCode>> delFaceFunction;                              // 删除人脸

                {
                    int result;

                    // Finger slots FP_0 to FP_2, password and card are deleted on every call, and
                    // OK is reported whatever the deletes return.
                    delAllFunction = delegate (Action<YKTResultCode> callback)
                    {
                        List<BackupNumber> indexs = new List<BackupNumber>();
                        indexs.Add(BackupNumber.BACKUP_FP_0);
                        indexs.Add(BackupNumber.BACKUP_FP_1);
                        indexs.Add(BackupNumber.BACKUP_FP_2);
                        CommFunction.AsynForeachList<BackupNumber>(indexs, (index, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)index);
                            nextAction();
                        }, () =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_PSW);
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_CARD);
                            // Face and palms are deleted on F392 (its UA800 and FV10N models have no type of their own).
                            if (Device.ObjectType == ObjectType.F392 || Device.ObjectType == ObjectType.F392)
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_Face);
                            }
                            if (Device.ObjectType == ObjectType.F392)
                            {
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_PALMVEIN_0);
                                result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_PALMVEIN_1);
                            }
                            callback(ResultCodeConverter.ToYKTResultCode(ErrorCode.OK));
                        });
                    };

                    delFingerFunction = delegate (Action<YKTResultCode> callback)
                    {
                        List<BackupNumber> indexs = new List<BackupNumber>();
                        indexs.Add(BackupNumber.BACKUP_FP_0);
                        indexs.Add(BackupNumber.BACKUP_FP_1);
                        indexs.Add(BackupNumber.BACKUP_FP_2);
                        CommFunction.AsynForeachList<BackupNumber>(indexs, (index, nextAction) =>
                        {
                            result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)index);
                            nextAction();
                        }, () =>
                        {
                            callback(ResultCodeConverter.ToYKTResultCode(ErrorCode.OK));
                        });
                    };

                    // type 0 targets the password slot and any other value the card slot; the
                    // SDK's mapped code is passed on.
                    delBackupNumberFunction = delegate (int type, Action<YKTResultCode> callback)
                    {
                        BackupNumber numberType = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (int)numberType);
                        var er = (ErrorCode)result;
                        callback(ResultCodeConverter.ToYKTResultCode(er));
                    };

                    delFaceFunction = delegate (Action<YKTResultCode> callback)
                    {
                        result = F392SDK.FK_DeleteEnrollData(AnHandleIndex, machinePersonnelID, (Int32)BackupNumber.BACKUP_Face);
                        var er = (ErrorCode)result;
                        callback(ResultCodeConverter.ToYKTResultCode(er));
                    };

                    Msg0x00000001Handler();
                    YKTResultCode resultCode2 = YKTResultCode.OK;
                    switch (m_RemoveBackupNumber)
                    {
                        case 0:
                            delAllFunction((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(machinePersonnelID, resultCode2);
                                Msg0x00000002Handler();
                            });
                            break;
                        case 1:
                            delFingerFunction((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(machinePersonnelID, resultCode2);
                                Msg0x00000002Handler();
                            }); break;
                        case 2:
                            delBackupNumberFunction(1, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(machinePersonnelID, resultCode2);
                                Msg0x00000002Handler();
                            });
                            break;
                        case 3:
                            delBackupNumberFunction(0, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                resultAction(machinePersonnelID, resultCode2);
                                Msg0x00000002Handler();
                            });
                            break;
                        case 4:
                            // The face delete runs only when Device.ObjectType is F392; any other
                            // device type takes the branch below.
                            if (Device.ObjectType == ObjectType.F392)
                            {
                                delFaceFunction((resultCode) =>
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
                                // On models other than F392, a face delete is skipped and reports
                                // success with ID 0.
                                Msg0x00000002Handler();
                                resultAction(0, YKTResultCode.OK);
                            }
                            break;
                    }
                }
            }
            else
            {
                resultAction(0, YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 删除特殊开门人员
        /// </summary>
        /// <param name="personnelList">特殊开门人员集合</param>
        /// <param name="m_PersonnelNumber">特殊开门人员数量</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000028Handler(List<DevToPersonnelRecord> personnelList, Int32 m_PersonnelNumber, Action<Int32, YKTResultCode, bool> resultAction)
        {
            Action<DevToPersonnelRecord, Action<YKTResultCode>> setPrivilegeAction = null;
            {
                if (IsConnect)
                {
                    if (personnelList != null && personnelList.Count > 0)
                    {
                        setPrivilegeAction = new Action<DevToPersonnelRecord, Action<YKTResultCode>>((record, callback) =>
                        {
                            // Each person's privilege is changed through FK_ModifyPrivilege with 0
                            // and m_PersonnelNumber as the last two arguments, and the mapped code
                            // becomes that person's result.
                            var result = F392SDK.FK_ModifyPrivilege(AnHandleIndex, record.PersonnelID, 0, m_PersonnelNumber);
                            var er = (ErrorCode)result;
                            callback(ResultCodeConverter.ToYKTResultCode(er));
                        });
                        Msg0x00000001Handler();
                        CommFunction.AsynForeachList<DevToPersonnelRecord>(personnelList, (record, nextAction) =>
                        {
                            YKTResultCode resultCode2 = YKTResultCode.OK;
                            setPrivilegeAction(record, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    resultCode2 = resultCode;
                                }
                                // Per-person callbacks (completed = false) come before the next
                                // person; the final one (ID 0, completed = true) follows
                                // re-enabling.
                                resultAction(record.PersonnelID, resultCode2, false);
                                nextAction();
                            });
                        }, () =>
                        {
                            Msg0x00000002Handler();
                            resultAction(0, YKTResultCode.OK, true);
                        });
                    }
                    else
                    {
                        resultAction(0, YKTResultCode.ParamsError, true);
                    }
                }
                else
                {
                    resultAction(0, YKTResultCode.DeviceOffline, true);
                }
            }
        }

        /// <summary>
        /// 导入通行记录文件；
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="resultAction">回调方法</param>
        public override void Msg0x00000029Handler(string path, Action<YKTResultCode, List<SwingRecord>> resultAction)
        {
            int dwEnrollNumber = 0;
            int dwVerifyMode = 0;
            int dwInOutMode = 0;
            DateTime dtTime = DateTime.MinValue;
            int result = 0;
            var swingRecordList = new List<SwingRecord>();
            // The log file is loaded first; its result is checked only after the machine number
            // has been parsed from the file name.
            result = F392SDK.FK_USBLoadGeneralLogDataFromFile(AnHandleIndex, path);
            // The machine number is the text between the last underscore and the last dot of path,
            // so a path ending in "_12.dat" gives 12; a name that does not parse reports
            // INVALID_PARAM with an empty list.
            var fileName = path.Substring(path.LastIndexOf("_") + 1);
            var tmpStr = fileName.Substring(0, fileName.LastIndexOf("."));
            int machineNumber;
            if (int.TryParse(tmpStr, out machineNumber))
            {
                var er = (ErrorCode)result;
                if (er != ErrorCode.OK)
                {
                    Log.WriteLog(string.Format("导入通行记录文件失败 原因：{0}", LanguageManager.GetString(er)));
                }
                else
                {
                    // Rows are read until a return other than 1; the code finally reported is er
                    // from the load, not the result of the last read.
                    while (true)
                    {
                        result = F392SDK.FK_GetGeneralLogData(AnHandleIndex, ref dwEnrollNumber, ref dwVerifyMode, ref dwInOutMode, ref dtTime);
                        if (result != 1)
                        {
                            if (result == (int)ErrorCode.DATAARRAY_END)
                            {
                                result = (int)ErrorCode.OK;
                            }
                            break;
                        }
                        SwingRecord item = new SwingRecord();
                        // Every record gets the machine number taken from the file name, not
                        // MachineNum.
                        item.MachineID = machineNumber;
                        item.PersonnelID = dwEnrollNumber;
                        // Verify modes are cast directly, without the folding Msg0x00000010Handler
                        // applies.
                        item.Mode = (VerifyMode)dwVerifyMode;
                        item.DTime = dtTime;
                        swingRecordList.Add(item);
                    }
                }
                resultAction(ResultCodeConverter.ToYKTResultCode(er), swingRecordList);
            }
            else
            {
                resultAction(ResultCodeConverter.ToYKTResultCode(ErrorCode.INVALID_PARAM), swingRecordList);
            }
        }

        /// <summary>
        /// 执行JSON命令；
        /// </summary>
        /// <param name="json">json命令，不需要"cmd"做标识符</param>
        /// <param name="resultAction">回调方法</param>
        public void Msg0x0000002AHandler(string json, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // The StringBuilder gets a capacity of 102400 and is passed by ref; only the
                // status code is returned, and any reply text is discarded.
                Int32 maxBufferSize = 102400;
                var sendStr = new StringBuilder(maxBufferSize);
                sendStr.Append(json);
                var resultShot = ResultCodeConverter.ToYKTResultCode((ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sendStr));
                resultAction(resultShot);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 执行JSON命令；
        /// </summary>
        /// <param name="json">json命令，不需要"cmd"做标识符</param>
        /// <param name="resultAction">回调方法</param>
        public void Msg0x0000002BHandler(string json, Action<YKTResultCode, string> resultAction)
        {
            if (IsConnect)
            {
                Int32 maxBufferSize = 102400;
                var sendStr = new StringBuilder(maxBufferSize);
                sendStr.Append(json);
                var resultShot = ResultCodeConverter.ToYKTResultCode((ErrorCode)F392SDK.FK_HS_ExecJsonCmd(AnHandleIndex, ref sendStr));
                // The text left in sendStr after the call is returned as the reply; offline
                // returns an empty string.
                resultAction(resultShot, sendStr.ToString());
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, string.Empty);
            }
        }

        /// <summary>
        /// Copies a marshalable struct into aByteArray by allocating Marshal.SizeOf bytes of
        /// unmanaged memory, marshalling the struct there and copying the bytes out. A destination
        /// shorter than the struct leaves the array unchanged, and an exception is logged rather
        /// than thrown.
        /// </summary>
        public static void ConvertStructureToByteArray(object aStruct, byte[] aByteArray)
        {
            try
            {
                IntPtr ptr = IntPtr.Zero;

                int size = Marshal.SizeOf(aStruct);
                // Example: TIME_ZONE marshals to 32 bytes, so a 32-byte array is filled while a
                // 31-byte array is left as it was.
                if (aByteArray.Length < size) { return; }

                ptr = Marshal.AllocHGlobal(size);

                // fDeleteOld is false because the freshly allocated block holds no earlier
                // structure that would need releasing.
                Marshal.StructureToPtr(aStruct, ptr, false);

                Marshal.Copy(ptr, aByteArray, 0, size);

                Marshal.FreeHGlobal(ptr);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("ConvertStructureToByteArray异常 原因：{0}", ex.Message));
            }
        }
        #endregion
        #region 私有变量
        /// <summary>
        /// Shared between the calling thread and the connect task: Connect sets it before
        /// scheduling, and the task body clears it when done.
        /// </summary>
        private bool isConnectBusy = false;
        #endregion     
        #region 私有结构体
        /// <summary>
        /// 时间段
        /// </summary>
        private struct TIME_ZONE
        {
            /// <summary>
            /// 结构体大小
            /// </summary>
            public Int32 Size;  
            /// <summary>
            /// 时间段ID
            /// </summary>
            public Int32 TimeZoneId;
            /// <summary>
            /// 时间段表
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = TIME_SLOT_COUNT)]
            public TIME_SLOT[] TimeSlots;
            /// <summary>
            /// 初始化类的新实例
            /// </summary>
            public void Init(int timeZoneID)
            {
                // Init must run before marshalling: the six-element TimeSlots array matches the
                // ByValArray layout of TIME_SLOT_COUNT entries, and Size is the fixed 32, which is
                // 4 + 4 + 6 × 4.
                Size = SIZE_TIME_ZONE_STRUCT;
                TimeZoneId = timeZoneID;
                TimeSlots = new TIME_SLOT[6];
            }
        }
        /// <summary>
        /// Four single-byte fields per slot, start hour and minute and end hour and minute, so six
        /// slots take 24 of TIME_ZONE's 32 bytes.
        /// </summary>
        private struct TIME_SLOT
        {
            /// <summary>
            /// 开始时间钟头
            /// </summary>
            public byte StartHour;
            /// <summary>
            /// 开始时间分钟
            /// </summary>
            public byte StartMinute;
            /// <summary>
            /// 结束时间钟头
            /// </summary>
            public byte EndHour;
            /// <summary>
            /// 结束时间分钟
            /// </summary>
            public byte EndMinute;
        };
        #endregion

        #region Json类
        /// <summary>
        /// Json格式发送对象
        /// </summary>
        class JsonCMD
        {
            /// <summary>
            /// 命令名称
            /// </summary>
            public string cmd { get; set; }
            /// <summary>
            /// 命令参数
            /// </summary>
            public ServerInfo param { get; set; }
        }
        /// <summary>
        /// 连接服务器信息对象
        /// </summary>
        class ServerInfo
        {
            /// <summary>
            /// Msg0x00000023Handler builds the request param with this constructor, and
            /// Msg0x00000022Handler reads the same type back from the device's reply JSON.
            /// </summary>
            public ServerInfo(string ip, Int32 port)
            {
                server_ip = ip;
                server_port = port;
            }
            /// <summary>
            /// 服务器IP地址
            /// </summary>
            public string server_ip { get; set; }
            /// <summary>
            /// 服务器端口
            /// </summary>
            public Int32 server_port { get; set; }
        }
        #endregion
    }
}
