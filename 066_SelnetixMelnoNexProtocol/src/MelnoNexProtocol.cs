using System;
using Selnetix.Communication;
using Selnetix.MelnoNex.Cmd;

namespace Selnetix.MelnoNex.Protocol
{
    #region DHCommunication相关委托

    /// <summary>
    /// 消息包发送回调函数, 主体程序的回调函数具体实现
    /// </summary>
    /// <param name="communication"></param>
    /// <param name="responsedBag"></param>
    /// <param name="sendedBag"></param>
    public delegate void SendBagCallback(DHCommunication communication, DHMessageBag responsedBag, DHMessageBag sendedBag);

    /// <summary>
    /// 消息包发送异常回调函数
    /// </summary>
    /// <param name="communication"></param>
    /// <param name="responsebag"></param>
    /// <param name="sendedBag"></param>
    /// <param name="errorType"></param>
    /// <param name="ex"></param>
    public delegate void SendBagErrorCallback(DHCommunication communication,DHMessageBag responsebag,DHMessageBag sendedBag, ErrorType errorType, Exception ex);
    #endregion

    #region DH
    /// <summary>
    /// 错误类型
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 超时
        /// </summary>
        Timeout,
        /// <summary>
        /// 异常
        /// </summary>
        Exception,
        /// <summary>
        /// 大华结果码错误
        /// </summary>
        DHResultCode
    }
    /// <summary>
    /// 通信状态
    /// </summary>
    public enum CommunicationState
    {
        /// <summary>
        /// 断开
        /// </summary>
        Disconnect = 0,

        /// <summary>
        /// 连接中
        /// </summary>
        Connecting = 1,
        /// <summary>
        /// 未登陆
        /// </summary>
        UnLogin = 2,
        /// <summary>
        /// 未初始化数据
        /// </summary>
        UnInitDataLoad = 3,
        /// <summary>
        /// 初始化数据完成
        /// </summary>
        InitDataLoaded = 4
    }
    #endregion DH
    /// <summary>
    /// 异步处理通讯包
    /// </summary>
    /// <param name="method"></param>
    /// <param name="args"></param>
    public delegate void AsyncProcessCommCallBack(Delegate method, params object[] args);
}
