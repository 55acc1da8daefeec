namespace Selnetix.Cloud.Protocol
{
    /// <summary>
    /// 发送一个回应型的消息包回调方法
    /// </summary>
    /// <param name="communication">云协议容器对象</param>
    /// <param name="responsedBag">响应的消息包</param>
    /// <param name="sendedBag">发送的消息包</param>
    public delegate void SendBagCallback(CloudCommunication communication, CloudMessageBag responsedBag, CloudMessageBag sendedBag);
}
