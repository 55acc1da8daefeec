namespace Selnetix.Communication
{
    /// <summary>
    /// SSL通信的加密和安全通信模式
    /// </summary>
    public enum MsgBagSSLMode
    {
        /// <summary>
        /// 客户端加密, 服务器端防伪
        /// </summary>
        ClientEncryption = 0,

        /// <summary>
        /// 客户端防伪, 服务器端加密
        /// </summary>
        ServerEncryption = 1,

        /// <summary>
        /// 不加密, 不防伪
        /// </summary>
        NotEncryption = 2,

        /// <summary>
        /// 此枚举项无意义, 用于默认赋值
        /// </summary>
        NotSet = 3
    }

    /// <summary>
    /// 消息包接收事件原型
    /// </summary>
    /// <typeparam name="TMessageBagHead"></typeparam>
    /// <typeparam name="TMessageBag"></typeparam>
    /// <param name="sender"></param>
    /// <param name="messageBag"></param>
    public delegate void MessageBagHandler<TMessageBagHead, TMessageBag>(object sender, TMessageBag messageBag)
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>;

    /// <summary>
    /// 消息回调函数
    /// </summary>
    /// <param name="communicator"></param>
    /// <param name="msgResponse"></param>
    /// <param name="msgRequest"></param>
    /// <param name="isTimeout"></param>
    public delegate void MessageBagResponseCallback<TMessageBagHead, TMessageBag>(Communicator<TMessageBagHead, TMessageBag> communicator, TMessageBag msgResponse, TMessageBag msgRequest, bool isTimeout, object userData)
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new();

    /// <summary>
    /// 发送请求成功后的回调函数, 异常捕获后的回调函数为SendBagErrorCallback
    /// </summary>
    /// <param name="communication"></param>
    /// <param name="responsedBag"></param>
    /// <param name="sendedBag"></param>
    public delegate void SendBagCallback<T, TMessageBagHead, TMessageBag>(T communication, TMessageBag responsedBag, TMessageBag sendedBag)
        where T : Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new();

    /// <summary>
    /// 发送请求失败后的回调函数
    /// </summary>
    /// <param name="communication"></param>
    /// <param name="responsebag"></param>
    /// <param name="sendedBag"></param>
    /// <param name="ex"></param>
    public delegate void SendBagErrorCallback<T, TMessageBagHead, TMessageBag>(T communication, TMessageBag responsebag, TMessageBag sendedBag, System.Exception ex)
        where T : Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new();

    /// <summary>
    /// 异步的调用方式, 调用(同步或异步)
    /// </summary>
    /// <param name="method"></param>
    /// <param name="args"></param>
    public delegate void AsyncProcessCommCallBack(System.Delegate method, params object[] args);

    /// <summary>
    /// 校验码的存放位置, 在报文前或在报文后
    /// </summary>
    public enum CheckCodePosition
    {
        /// <summary>
        /// 在报文的前面
        /// </summary>
        Begin = 0,
        /// <summary>
        /// 在报文的后面
        /// </summary>
        End = 1
    }
}
