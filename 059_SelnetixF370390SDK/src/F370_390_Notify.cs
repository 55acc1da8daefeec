/*
 * Receives real-time attendance and door-open records that fingerprint terminals push over TCP
 * through a hosted ActiveX listener, and passes attendance records to subscribers as
 * MonitoringNotifyEventArgs. One shared instance is reached through Single. Init must run first:
 * it hosts the control in the given WindowsFormsHost, wires the three receive callbacks and opens
 * the listening port. Release closes that same port. Attendance records are checked against
 * LastDevice and LastTime before NotifyHandler is raised, while the door-open and image callbacks
 * only parse their JSON payload and raise no event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.DataStructure;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Forms;
using Selnetix.Config;
using Selnetix.YKT.Comm;
using System.Windows.Forms.Integration;
using Selnetix.Comm;
using AxRealSvrOcxTcpLib;
using Selnetix.Language;
using Newtonsoft.Json.Linq;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 指纹机通知类
    /// </summary>
    public class F370_390_Notify
    {
        /// <summary>
        /// Created on the first read of Single and then returned to every later caller.
        /// </summary>
        private static F370_390_Notify m_Single = null;

        /// <summary>
        /// 获取对象
        /// </summary>
        public static F370_390_Notify Single { 
            get
            {
                if (m_Single == null)
                {
                    m_Single = new F370_390_Notify();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Private, so instances come only from Single; Port is read from configuration once here,
        /// so a later change to FingerListenPort is not seen unless Port is set again before Init.
        /// </summary>
        private F370_390_Notify()
        {
            Port = SystemSettingConfig.Single.FingerListenPort;
        }

        /// <summary>
        /// 实时监控控件对象
        /// </summary>
        public AxRealSvrOcxTcp AxRealSvrOcxObj { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 最后一次的数据的设备
        /// </summary>
        public int LastDevice { get; set; }

        /// <summary>
        /// 最后一次的通知的时间
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(WindowsFormsHost m_WindowsFormsHost)
        {
            try
            {
                // Each call to Init creates a new control and replaces the one held before.
                AxRealSvrOcxObj = new AxRealSvrOcxTcp();

                m_WindowsFormsHost.Child = AxRealSvrOcxObj;

                // The control is parented to the host first, and its handlers are attached between
                // BeginInit and EndInit, so it is fully initialised before OpenNetwork starts
                // listening.
                AxRealSvrOcxObj.BeginInit();

                AxRealSvrOcxObj.OnReceiveGLogDataExtend += new AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEventHandler(AxRealSvrOcxObj_OnReceiveGLogDataExtend);

                AxRealSvrOcxObj.OnReceiveGLogTextAndImage += new AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEventHandler(AxRealSvrOcxObj_OnReceiveGLogTextAndImage);

                AxRealSvrOcxObj.OnReceiveGLogTextOnDoorOpen += new AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEventHandler(AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen);

                AxRealSvrOcxObj.EndInit();

                // OpenNetwork returns 1 on success; any other value is cast to ErrorCode and
                // translated for the log.
                int nErrCode = AxRealSvrOcxObj.OpenNetwork(Port);

                if (nErrCode == 1)
                {
                    Log.WriteLog("初始化指纹机通知成功", LogLevel.Debug);
                }
                else
                {
                    Log.WriteLog("初始化指纹机通知错误 原因：" + LanguageManager.GetString((ErrorCode)nErrCode), LogLevel.Debug);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers get no exception, and AxRealSvrOcxObj may
                // already be set even though listening never started.
                Log.WriteLog("初始化指纹机通知异常 原因：" + ex.Message, LogLevel.Debug);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // Does nothing if Init never created the control; it closes the Port that Init opened,
            // so Port should stay the same in between.
            if (AxRealSvrOcxObj != null)
            {
                int nErrCode = AxRealSvrOcxObj.CloseNetwork(Port);
                
                if (nErrCode == 1)
                {
                    Log.WriteLog("释放指纹机通知成功", LogLevel.Debug);
                }
                else
                {
                    Log.WriteLog("释放指纹机通知错误 原因：" + LanguageManager.GetString((ErrorCode)nErrCode), LogLevel.Debug);
                }
            }
        }

        /// <summary>
        /// Raises NotifyHandler unless the record comes from the same device as the previous record
        /// with a log time no later than LastTime, which drops repeated uploads.
        /// </summary>
        private void AxRealSvrOcxObj_OnReceiveGLogDataExtend(object sender, AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent e)
        {
            MonitoringNotifyEventArgs ea = new MonitoringNotifyEventArgs(e.anDeviceID, e.anDevicePort, e.anInOutMode, e.anLogDate, e.anSEnrollNumber, e.anVerifyMode, e.astrDeviceIP, e.astrRootIP, e.astrSerialNo);

            // On the first record LastDevice is still 0, so it takes this device's ID and only the
            // time check decides.
            if (LastDevice == 0)
            {
                LastDevice = e.anDeviceID;
            }

            // Example: device 5 at 10:00 right after start (LastTime is DateTime.MinValue) is
            // raised; device 5 again at 10:00 is dropped; device 6 at 10:00 is raised because the
            // device differs.
            if (LastTime < e.anLogDate || LastDevice != e.anDeviceID)
            {
                OnNotifyHandler(ea);
            }
            else if (LastDevice != e.anDeviceID)
            {
                OnNotifyHandler(ea);
            }

            // Both fields are overwritten for every record, raised or not, so a record with an
            // older time moves LastTime back.
            LastTime = e.anLogDate;//记录本次通知的时间

            LastDevice = e.anDeviceID;
        }

        /// <summary>
        /// 开锁时自动上传开锁记录
        /// </summary>
        private void AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen(object sender, AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent e)
        {
            // 解析实时数据
            JObject Log_GLogRecord = JObject.Parse(e.astrLogText);

            // 如下代码解析实时数据：
            string devicog_id = Log_GLogRecord["log_id"].ToString();  // 记录流水号
            // Parse throws on malformed JSON, and a missing key makes the indexer return null so
            // ToString throws; neither is caught in this handler.
            string dev_user_id = Log_GLogRecord["user_id"].ToString();  // 用户在设备上的编号。
            string device_id = Log_GLogRecord["fk_device_id"].ToString();  // 设备ID
            string verify_mode = Log_GLogRecord["verify_mode"].ToString();  // 验证方式
            string io_mode = Log_GLogRecord["io_mode"].ToString();  // 进出模式。0表示进门、1表示出门，255表示未定义
            string io_time = Log_GLogRecord["io_time"].ToString();  // 通行时间
            // io_time must have at least 14 characters laid out as year(4), month, day, hour,
            // minute, second, and becomes "yyyy-MM-dd HH:mm:ss"; a shorter string throws
            // ArgumentOutOfRangeException.
            string sIOTime = io_time.Substring(0, 4) + "-" + io_time.Substring(4, 2) + "-"
                + io_time.Substring(6, 2) + " " + io_time.Substring(8, 2) + ":"
                + io_time.Substring(10, 2) + ":" + io_time.Substring(12, 2);
        }

        /// <summary>
        /// 刷卡开门时自动上传开锁记录（带图片）
        /// </summary>
        private void AxRealSvrOcxObj_OnReceiveGLogTextAndImage(object sender, AxRealSvrOcxTcpLib._DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent e)
        {
            // 解析实时数据
            JObject Log_GLogRecord = JObject.Parse(e.astrLogText);

            // 如下代码解析实时数据：
            string devicog_id = Log_GLogRecord["log_id"].ToString();  // 记录流水号
            string dev_user_id = Log_GLogRecord["user_id"].ToString();  // 用户在设备上的编号。
            string device_id = Log_GLogRecord["fk_device_id"].ToString();  // 设备ID
            string verify_mode = Log_GLogRecord["verify_mode"].ToString();  // 验证方式
            string io_mode = Log_GLogRecord["io_mode"].ToString();  // 进出模式。0表示进门、1表示出门，255表示未定义
            string io_time = Log_GLogRecord["io_time"].ToString();  // 通行时间
            // Uses the same 14-character time layout as the door-open handler; the image part of
            // the event is not read here.
            string sIOTime = io_time.Substring(0, 4) + "-" + io_time.Substring(4, 2) + "-"
                + io_time.Substring(6, 2) + " " + io_time.Substring(8, 2) + ":"
                + io_time.Substring(10, 2) + ":" + io_time.Substring(12, 2);
        }

        #region 事件
        /// <summary>
        /// Backing delegate shared by the event accessors and OnNotifyHandler.
        /// </summary>
        MonitoringNotifyHandler NotifyHandler_m;

        /// <summary>
        /// 安防实时监控现场通知事件
        /// </summary>
        public event MonitoringNotifyHandler NotifyHandler
        {
            add
            {
                MonitoringNotifyHandler preHandler;
                MonitoringNotifyHandler newHandler;
                do
                {
                    // Compare-and-swap loop: the combined delegate is stored only if the field
                    // still holds the snapshot read here, otherwise the loop retries, so
                    // concurrent subscriptions are not lost.
                    preHandler = this.NotifyHandler_m;
                    newHandler = (MonitoringNotifyHandler)Delegate.Combine(preHandler, value);
                } while (System.Threading.Interlocked.CompareExchange<MonitoringNotifyHandler>(                  ref this.NotifyHandler_m, newHandler, preHandler) != preHandler);
            }
            remove
            {
                MonitoringNotifyHandler preHandler;
                MonitoringNotifyHandler newHandler;
                do
                {
                    // Same retry loop for removal; removing a handler that was never added leaves
                    // the delegate unchanged.
                    preHandler = this.NotifyHandler_m;
                    newHandler = (MonitoringNotifyHandler)Delegate.Remove(preHandler, value);
                } while (System.Threading.Interlocked.CompareExchange<MonitoringNotifyHandler>(                  ref this.NotifyHandler_m, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="e"></param>
        private void OnNotifyHandler(MonitoringNotifyEventArgs e)
        {
            // Subscribers run synchronously, in subscription order, on the thread that delivered
            // the control's callback.
            if (this.NotifyHandler_m != null)
                this.NotifyHandler_m(e);
        }
        #endregion
    }
}
