using System;

namespace Selnetix.Cloud.Protocol
{
    /// <summary>
    /// 发送一个回应型的消息包回调方法(可获取错误信息)
    /// </summary>
    /// <param name="communication">云协议容器对象</param>
    /// <param name="responsebag">响应的消息包</param>
    /// <param name="sendedBag">发送的消息包</param>
    /// <param name="errorType">The errorType.</param>
    /// <param name="ex">引起这个错误的异常(没有则为null)</param>
    public delegate void SendBagErrorCallback(CloudCommunication communication, CloudMessageBag responsebag, CloudMessageBag sendedBag, ErrorType errorType,Exception ex);
}
