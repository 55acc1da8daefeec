namespace Selnetix.YKT.Protocol
{
    /// <summary>
    /// 发送一个回应型的消息包回调方法
    /// </summary>
    /// <param name="communication">一卡通通讯对象</param>
    /// <param name="responsedBag">响应的消息包</param>
    /// <param name="sendedBag">发送的消息包</param>
    public delegate void SendBagCallback(YKTCommunication communication, YKTMessageBag responsedBag, YKTMessageBag sendedBag);
}
