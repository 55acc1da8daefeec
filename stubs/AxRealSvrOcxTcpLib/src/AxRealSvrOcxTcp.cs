// Stand-in for AxInterop.RealSvrOcxTcpLib, the Windows Forms wrapper (made by aximp) of the
// RealSvrOcxTcp ActiveX control, which listens on a TCP port for the real-time log records that
// the F370/F390 fingerprint terminals push. The COM control exists only when registered on
// Windows and no registry serves it, so this holds only what the callers (059_SelnetixF370390SDK)
// use. It has no control behind it: OpenNetwork and CloseNetwork answer 0 (operation not
// supported; the control answers 1 on success), nothing is listened on, and no event is ever
// raised.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxRealSvrOcxTcpLib
{
    /// <summary>
    /// 实时记录监听控件（替身）：没有 ActiveX 控件，不打开端口，不触发事件
    /// </summary>
    public class AxRealSvrOcxTcp : Control, ISupportInitialize
    {
        /// <summary>收到扩展考勤记录</summary>
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEventHandler OnReceiveGLogDataExtend;

        /// <summary>收到带图片的记录（JSON 文本）</summary>
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEventHandler OnReceiveGLogTextAndImage;

        /// <summary>开门时收到的记录（JSON 文本）</summary>
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEventHandler OnReceiveGLogTextOnDoorOpen;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// 打开监听端口；没有控件，返回 0（不支持此操作）
        /// </summary>
        public int OpenNetwork(int anNetworkPort)
        {
            return 0;
        }

        /// <summary>
        /// 关闭监听端口；没有控件，返回 0（不支持此操作）
        /// </summary>
        public int CloseNetwork(int anNetworkPort)
        {
            return 0;
        }
    }

    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent e);

    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent e);

    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent e);

    /// <summary>
    /// 扩展考勤记录
    /// </summary>
    public class _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent
    {
        public string astrRootIP;
        public int anSEnrollNumber;
        public int anVerifyMode;
        public int anInOutMode;
        public DateTime anLogDate;
        public string astrDeviceIP;
        public int anDevicePort;
        public int anDeviceID;
        public string astrSerialNo;
    }

    /// <summary>
    /// 带图片的记录
    /// </summary>
    public class _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent
    {
        public string astrLogText;
    }

    /// <summary>
    /// 开门记录
    /// </summary>
    public class _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent
    {
        public string astrLogText;
    }
}
